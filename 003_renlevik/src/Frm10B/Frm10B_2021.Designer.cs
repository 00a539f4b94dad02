namespace renlevik.Frm10B
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Data.SqlServerCe;
    using Newtonsoft.Json;
    using renlevik.WebApi;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;

    public partial class Frm10B_2021 : Form
    {
        Form10BInvestmentDetails10B GetAnx3Obj()
        {
            Form10BInvestmentDetails10B obj = new Form10BInvestmentDetails10B();
            obj.ConcernName = txtAmx3ConcernName.Text.NullSafe();
            obj.ConcernCompFlag = cmbAnx3ConcernCompFlag.Text.Length > 0 ? cmbAnx3ConcernCompFlag.Text.Substring(0, 1) : null;
            obj.IncomeInvstAmount = txtAnx3IncomeInvstAmount.Text.DNullSafe();
            obj.InvstAmount = txtAnx3InvstAmount.Text.DNullSafe();
            obj.PrevExcFlag = cmbAnx3PrevExcFlag.Text.Length > 0 ? cmbAnx3PrevExcFlag.Text.Substring(0, 1) : null;
            obj.Form10BInvesteeAddressComponent = new Form10BInvesteeAddressComponent10B()
            {
                AddrLine1 = txtAnx3Addr1.Text.NullSafe(),
                AddrLine2 = txtAnx3Addr2.Text.NullSafe(),
                Country = cmbAnx3Country.SelectedValue.INullSafe(),
            };
            if (txtAnx3Pincode.Text.IsNotNull() && txtAnx3Pincode.Text.Length == 6)
            {
                obj.Form10BInvesteeAddressComponent.Pincode = txtAnx3Pincode.Text.INullSafe();
                obj.Form10BInvesteeAddressComponent.Locality = cmbAnx3Locality.SelectedValue.INullSafe();
                obj.Form10BInvesteeAddressComponent.PostOffice = cmbAnx3PostOfc.SelectedValue.INullSafe();
                obj.Form10BInvesteeAddressComponent.District = cmbAnx3District.SelectedValue.INullSafe();
                obj.Form10BInvesteeAddressComponent.State  = cmbAnx3State.SelectedValue.INullSafe();
            }

            obj.Form10BInvestmentCompanyDetails = new List<Form10BInvestmentCompanyDetails10B>();
            if(gvAnx3SharesInfo.RowCount>0)
            {
                incmproperty = true;
                int count = gvAnx3SharesInfo.RowCount;
                for (int i = 0; i < count; i++)
                {
                    Form10BInvestmentCompanyDetails10B item = new Form10BInvestmentCompanyDetails10B();
                    item.SharesNum = gvAnx3SharesInfo.Rows[i].Cells[0].Value.INullSafe() ;
                    item.SharesClass = gvAnx3SharesInfo.Rows[i].Cells[1].Value.INullSafe() ;
                    obj.Form10BInvestmentCompanyDetails.Add(item);
                }
            }

            if (obj.Form10BInvestmentCompanyDetails.Exists(d => d.SharesClass == 1))
                obj.TotalEquityShares = obj.Form10BInvestmentCompanyDetails.Where(d => d.SharesClass == 1).Sum(s => s.SharesNum);

            if (obj.Form10BInvestmentCompanyDetails.Exists(d => d.SharesClass == 2))
                obj.TotalPreferentialShares = obj.Form10BInvestmentCompanyDetails.Where(d => d.SharesClass == 2).Sum(s => s.SharesNum) ;

            if (obj.Form10BInvestmentCompanyDetails.Exists(d => d.SharesClass == 3))
                obj.TotalSweatEquityShares = obj.Form10BInvestmentCompanyDetails.Where(d => d.SharesClass == 3).Sum(s => s.SharesNum);

            return obj;
        }
        private void SetAnx3Form(Form10BInvestmentDetails10B obj)
        {
            txtAmx3ConcernName.Text = obj.ConcernName.NullSafe();
            cmbAnx3ConcernCompFlag.Text = obj.ConcernCompFlag=="Y"?"Yes":"No";
            txtAnx3IncomeInvstAmount.Text = obj.IncomeInvstAmount.ToString();
            txtAnx3InvstAmount.Text = obj.InvstAmount.ToString();
            cmbAnx3PrevExcFlag.Text = obj.PrevExcFlag=="Y"?"Yes":"No";

            if (obj.Form10BInvesteeAddressComponent != null)
            {
                txtAnx3Addr1.Text = obj.Form10BInvesteeAddressComponent.AddrLine1.NullSafe();
                txtAnx3Addr2.Text = obj.Form10BInvesteeAddressComponent.AddrLine2.NullSafe();
                cmbAnx3Country.SelectedValue = obj.Form10BInvesteeAddressComponent.Country;

                if(obj.Form10BInvesteeAddressComponent.Pincode.HasValue && obj.Form10BInvesteeAddressComponent.Pincode.NullSafe().Length==6)
                {
                    txtAnx3Pincode.Text =  obj.Form10BInvesteeAddressComponent.Pincode.ToString();
                    cmbAnx3Locality.SelectedValue = obj.Form10BInvesteeAddressComponent.Locality.INullSafe();
                    cmbAnx3PostOfc.SelectedValue = obj.Form10BInvesteeAddressComponent.PostOffice.INullSafe();
                    cmbAnx3District.SelectedValue = obj.Form10BInvesteeAddressComponent.District.INullSafe();
                    cmbAnx3State.SelectedValue = obj.Form10BInvesteeAddressComponent.State.INullSafe();
                }
            }
            if(obj.Form10BInvestmentCompanyDetails != null)
            {
                gvAnx3SharesInfo.DataSource = new BindingList<Form10BInvestmentCompanyDetails10B>(obj.Form10BInvestmentCompanyDetails);
            }
        }
        private void btnAnx3AddNew_Click(object sender, EventArgs e)
        {
            ClearAnx3Form();
            SetAllAnx3Btns("add");
        }

        private void btnSaveInvestmentDetails_Click(object sender, EventArgs e)
        {
            var obj = GetAnx3Obj();

            var inveList = gv_InvstmtHeld.DataSource as List<Form10BInvestmentDetails10B> ?? new List<Form10BInvestmentDetails10B>();

            if (inveList.Exists(d => d.ConcernName == obj.ConcernName))
            {
                MessageBox.Show("Same Name of the Concern already exists...");
                return;
            }

            inveList.Add(obj);

            gv_InvstmtHeld.DataSource = inveList.ToList();

            ClearAnx3Form();
            SetAllAnx3Btns("crud");
        }

        private void btnRevert_Click(object sender, EventArgs e)
        {
            ClearAnx3Form();
            SetAllAnx3Btns("crud");
        }

        private void btnAnx3Update_Click(object sender, EventArgs e)
        {
            var obj = GetAnx3Obj();
            var inveList = gv_InvstmtHeld.DataSource as List<Form10BInvestmentDetails10B> ?? new List<Form10BInvestmentDetails10B>();
            Form10BInvestmentDetails10B g = inveList.FirstOrDefault(d => d.ConcernName == this._selectedConcern);

            if(g != null)
            {
                var gi = inveList.IndexOf(g);
                inveList[gi] = obj;
            }
            gv_InvstmtHeld.DataSource = inveList.ToList();
            ClearAnx3Form();
            SetAllAnx3Btns("crud");
        }

        private void btnAnx3Delete_Click(object sender, EventArgs e)
        {
            var inveList = gv_InvstmtHeld.DataSource as List<Form10BInvestmentDetails10B> ?? new List<Form10BInvestmentDetails10B>();
            Form10BInvestmentDetails10B g = inveList.FirstOrDefault(d => d.ConcernName == this._selectedConcern);

            if (g != null)
            {
                inveList.Remove(g);
            }
            gv_InvstmtHeld.DataSource = inveList.ToList();
            ClearAnx3Form();
            SetAllAnx3Btns("crud");
        }

        private void btnAnx1_4Add_Click(object sender, EventArgs e)
        {
            BindingList<Form10BApplnIncmEligexmptincmDetails10B> li =  
                gv_Section11_cdtl.DataSource as BindingList<Form10BApplnIncmEligexmptincmDetails10B> ?? 
                new BindingList<Form10BApplnIncmEligexmptincmDetails10B>();
            
            li.Add(new Form10BApplnIncmEligexmptincmDetails10B()
            {
                IncomeDetails = txtAnx1_4Details.Text,
                IncomeAmount = txtAnx1_4Amt.Text.DNullSafe()
            });

            gv_Section11_cdtl.DataSource= li.ToBindingSource();

            txtAnx1_4Details.Text = txtAnx1_4Amt.Text = "";
        }

        private void btnAnx2_1Add_Click(object sender, EventArgs e)
        {
            BindingList<Form10BApplnIncmPrevlentDetails10B> li =
                gv_propertyLentDtl.DataSource as BindingList<Form10BApplnIncmPrevlentDetails10B> ??
                new BindingList<Form10BApplnIncmPrevlentDetails10B>();

            li.Add(new Form10BApplnIncmPrevlentDetails10B()
            {
                Remarks = txtAnx2_1Details.Text,
                IncomeAmount = txtAnx2_1Amt.Text.DNullSafe(),
                InterestRate = txtAnx2_1Rate.Text.DNullSafe(),
                NatureOfSecurity = txtAnx2_1Nature.Text,
                
            });

            gv_propertyLentDtl.DataSource = li.ToBindingSource();

            txtAnx2_1Details.Text = txtAnx2_1Amt.Text = txtAnx2_1Rate.Text = txtAnx2_1Nature.Text = "";

        }

        private void btnAnx2_2Add_Click(object sender, EventArgs e)
        {
    
            BindingList<Form10BApplnIncmCompchgDetails10B> li =
                gv_propertyMadeDtls.DataSource as BindingList<Form10BApplnIncmCompchgDetails10B> ??
                new BindingList<Form10BApplnIncmCompchgDetails10B>();

            li.Add(new Form10BApplnIncmCompchgDetails10B()
            {
                IncomeDetails = txtAnx2_2Details.Text,
                IncomeAmount = txtAnx2_2Amt.Text.DNullSafe()
            });

            gv_propertyMadeDtls.DataSource = li.ToBindingSource();

            txtAnx2_2Details.Text = txtAnx2_2Amt.Text = "";
        }

        private void btnAnx2_3Add_Click(object sender, EventArgs e)
        {
            BindingList<Form10BApplnIncmPymtDetails10B> li =
                gv_paymentMadeDtl.DataSource as BindingList<Form10BApplnIncmPymtDetails10B> ??
                new BindingList<Form10BApplnIncmPymtDetails10B>();

            li.Add(new Form10BApplnIncmPymtDetails10B()
            {
                IncomeDetails = txtAnx2_3Details.Text,
                IncomeAmount = txtAnx2_3Amt.Text.DNullSafe()
            });

            gv_paymentMadeDtl.DataSource = li.ToBindingSource();

            txtAnx2_3Details.Text = txtAnx2_3Amt.Text = "";
        }

        private void btnAnx2_4Add_Click(object sender, EventArgs e)
        {
            BindingList<Form10BApplnIncmRemcompDetails10B> li =
                gv_ServiceTrustDtls.DataSource as BindingList<Form10BApplnIncmRemcompDetails10B> ??
                new BindingList<Form10BApplnIncmRemcompDetails10B>();

            li.Add(new Form10BApplnIncmRemcompDetails10B()
            {
                PerName = txtAnx2_4PerName.Text,
                IncomeAmount = txtAnx2_4Amt.Text.DNullSafe(),
                Remarks = txtAnx2_4Details.Text
            });

            gv_ServiceTrustDtls.DataSource = li.ToBindingSource();

            txtAnx2_4Details.Text = txtAnx2_4Amt.Text = txtAnx2_4PerName.Text = "";
        }

        private void btnAnx2_5Add_Click(object sender, EventArgs e)
        {
            BindingList<Form10BApplnIncmConpaidDetails10B> li =
                gv_ShareSecrty.DataSource as BindingList<Form10BApplnIncmConpaidDetails10B> ??
                new BindingList<Form10BApplnIncmConpaidDetails10B>();

            li.Add(new Form10BApplnIncmConpaidDetails10B()
            {
                PerName = txtAnx2_5PerName.Text,
                IncomeAmount = txtAnx2_5Amt.Text.DNullSafe(),
                Remarks = txtAnx2_5Details.Text
            });

            gv_ShareSecrty.DataSource = li.ToBindingSource();

            txtAnx2_5Details.Text = txtAnx2_5Amt.Text = txtAnx2_5PerName.Text = "";
        }

        private void btnAnx2_6Add_Click(object sender, EventArgs e)
        {
            BindingList<Form10BApplnIncmConrecvDetails10B> li =
                gv_ShareSecrtyBhalf.DataSource as BindingList<Form10BApplnIncmConrecvDetails10B> ??
                new BindingList<Form10BApplnIncmConrecvDetails10B>();

            li.Add(new Form10BApplnIncmConrecvDetails10B()
            {
                PerName = txtAnx2_6PerName.Text,
                IncomeAmount = txtAnx2_6Amt.Text.DNullSafe(),
                Remarks = txtAnx2_6Details.Text
            });

            gv_ShareSecrtyBhalf.DataSource = li.ToBindingSource();

            txtAnx2_6Details.Text = txtAnx2_6Amt.Text = txtAnx2_6PerName.Text = "";
        }

        private void btnAnx2_7Add_Click(object sender, EventArgs e)
        {
            BindingList<Form10BApplnIncmDivDetails10B> li =
                gv_IncomePrprtyDivrt.DataSource as BindingList<Form10BApplnIncmDivDetails10B> ??
                new BindingList<Form10BApplnIncmDivDetails10B>();

            li.Add(new Form10BApplnIncmDivDetails10B()
            {
                PerName = txtAnx2_7PerName.Text,
                IncomeAmount = txtAnx2_7Amt.Text.DNullSafe(),
                Remarks = txtAnx2_7Details.Text
            });

            gv_IncomePrprtyDivrt.DataSource = li.ToBindingSource();

            txtAnx2_7Details.Text = txtAnx2_7Amt.Text = txtAnx2_7PerName.Text = "";
        }

        private void btnAnx2_8Add_Click(object sender, EventArgs e)
        {
            BindingList<Form10BApplnIncmIncmpropappDetails10B> li =
                gv_IncomePrprty.DataSource as BindingList<Form10BApplnIncmIncmpropappDetails10B> ??
                new BindingList<Form10BApplnIncmIncmpropappDetails10B>();

            li.Add(new Form10BApplnIncmIncmpropappDetails10B()
            {
                PerName = txtAnx2_8PerName.Text,
                IncomeAmount = txtAnx2_8Amt.Text.DNullSafe(),
                IncomeDetails = txtAnx2_8Details.Text
            });

            gv_IncomePrprty.DataSource = li.ToBindingSource();

            txtAnx2_8Details.Text = txtAnx2_8Amt.Text = txtAnx2_8PerName.Text = "";
        }

        private void btnAnx3Add_Click(object sender, EventArgs e)
        {
            BindingList<Form10BInvestmentCompanyDetails10B> li =
                gvAnx3SharesInfo.DataSource as BindingList<Form10BInvestmentCompanyDetails10B> ??
                new BindingList<Form10BInvestmentCompanyDetails10B>();

            li.Add(new Form10BInvestmentCompanyDetails10B()
            {
                SharesNum = txtAnx3NoOfShares.Text.DNullSafe(),
                SharesClass = cmbAnx3ClassShares.SelectedIndex+1
            });

            gvAnx3SharesInfo.DataSource = li.ToBindingSource();

            txtAnx3NoOfShares.Text = cmbAnx3ClassShares. Text = "";
        }

        private void btnGetPincodeData_Click(object sender, EventArgs e)
        {
            ProfileAddressMasterData obj = new ProfileMasterClass().GetProfileAddressMasterData(txtAnx3Pincode.Text);
            if (obj != null)
            {
                InsertUpdatePincodeData(txtAnx3Pincode.Text, obj);
                cmbAnx3PostOfc.DataSource = obj.postOfficeData;
                cmbAnx3Locality.DataSource = obj.localityData;
                cmbAnx3District.DataSource = obj.districtData;
                cmbAnx3State.DataSource = obj.stateData;
            }
        }

        private void InsertUpdatePincodeData(string pincode,ProfileAddressMasterData obj)
        {
            bool recordexists = false;
            string content = JsonConvert.SerializeObject(obj,new JsonSerializerSettings(){
                NullValueHandling = NullValueHandling.Ignore
            });

            content = content.Compress();

            string connStr = con.Connstr;
            var sc = new System.Data.SqlServerCe.SqlCeConnection(connStr);
            try
            {
                string sqlq = "select * from PincodeMasterData where pincode=@pincode";
                sc.Open();
                SqlCeCommand cmd = new SqlCeCommand(sqlq, sc);
                cmd.Parameters.AddWithValue("@pincode", pincode);
                System.Data.SqlServerCe.SqlCeDataReader rs = cmd.ExecuteReader();
                if (rs.Read())
                    recordexists = true;

                if (recordexists)
                {
                    sqlq = "update PincodeMasterData set val=@val " +
                              "where pincode=@pincode";
                    cmd = new SqlCeCommand(sqlq, sc);
                    cmd.Parameters.AddWithValue("@val", content);
                    cmd.Parameters.AddWithValue("@pincode", pincode);
                    cmd.ExecuteNonQuery();
                }
                else
                {
                    sqlq = "insert into PincodeMasterData(pincode,val) values (@pincode,@val)";
                    cmd = new SqlCeCommand(sqlq, sc);
                    cmd.Parameters.AddWithValue("@pincode", pincode);
                    cmd.Parameters.AddWithValue("@val", content);
                    cmd.ExecuteNonQuery();
                }
                sc.Close();
            }
            catch (System.Data.SqlServerCe.SqlCeException ex)
            {
                System.Windows.Forms.MessageBox.Show("Pincode saving ERROR:" + ex.Message);
                sc.Close();
                throw ex;
            }
        }

        private void txtAnx3Pincode_TextChanged(object sender, EventArgs e)
        {
            //get previousdata
             if (txtAnx3Pincode.Text.Length < 6)return;

            string connStr = con.Connstr;
            var sc = new System.Data.SqlServerCe.SqlCeConnection(connStr);
            try
            {
                string sqlq = "select * from PincodeMasterData where pincode=@pincode";
                sc.Open();
                System.Data.SqlServerCe.SqlCeCommand cmd = new SqlCeCommand(sqlq, sc);
                cmd.Parameters.AddWithValue("@pincode", txtAnx3Pincode.Text);
                System.Data.SqlServerCe.SqlCeDataReader rs = cmd.ExecuteReader();
                if (rs.Read())
                {
                    string content = rs["val"].NullSafe();
                    if(content.IsNotNull())
                    { 
                        content = content.Decompress();
                        var obj = JsonConvert.DeserializeObject<ProfileAddressMasterData>(content);
                        if(obj!=null)
                        {
                            cmbAnx3PostOfc.DataSource = obj.postOfficeData;
                            cmbAnx3Locality.DataSource = obj.localityData;
                            cmbAnx3District.DataSource = obj.districtData;
                            cmbAnx3State.DataSource = obj.stateData;
                        }
                    }
                }
                sc.Close();
            }
            catch (System.Data.SqlServerCe.SqlCeException ex)
            {
                System.Windows.Forms.MessageBox.Show("Previous data ERROR:" + ex.Message);
                sc.Close();
                throw ex;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

    }
}
