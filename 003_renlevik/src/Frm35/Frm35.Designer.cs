using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using renlevik.Form35DAL;

namespace renlevik.Frm35
{
    partial class Frm35 : Form
    {

        private void SetMasterIntoFormOnUpdate()
        {
                txtUserID.Text = _masterdetail.UserId;
                txtPassword.Text = _masterdetail.Password;
                txtDateOfBirth.Text = _masterdetail.Dob;
                txtlastName.Text = _masterdetail.NameOfEntity;
                txtPan.Text = _masterdetail.Pan;
                txtTan.Text = _masterdetail.Tan;
                txtAdd1.Text = _masterdetail.BlockNo;
                txtAdd2.Text = _masterdetail.NameOfPremises;
                txtAdd3.Text = _masterdetail.Road;
                txtAdd4.Text = _masterdetail.Area;
                txtCity.Text = _masterdetail.City;
                ddState.SelectedValue = Convert.ToInt32(_masterdetail.State);
                ddCountry.SelectedValue = Convert.ToInt32(_masterdetail.Country);
                txtPincode.Text = _masterdetail.Pincode;
                txtMobile.Text = _masterdetail.MobileNo;
                txtStdCode.Text = _masterdetail.StdCode;
                txtPhone.Text = _masterdetail.PhoneNo;
                txtEmail.Text = _masterdetail.Email;
        }

        private void SetAppealInformationIntoFormOnUpdate()
        {
                txtDateOfCreation.Text = _appealInformation.DateOfCreation;
                ddLoginState.SelectedValue = _appealInformation.State;
                ddLoginCity.SelectedValue = _appealInformation.City;
                ddLoginCita.SelectedValue = _appealInformation.Cita;
                ddWhetherNotices.SelectedValue = _appealInformation.WhetherNoticesSentOnEmail;
                ddAssessmentYear.SelectedValue = Convert.ToInt64(_appealInformation.AssesessmentYear);
                ddFinancialYear.SelectedValue = Convert.ToInt64(_appealInformation.FinancialYear);
                ddSection.SelectedValue = _appealInformation.SectionIncomeTaxAct;
                txtDateOfOrder.Text = _appealInformation.DateOfOrder;
                txtDateOfService.Text = _appealInformation.DateOfNoticeOfDemand;
                txtIncomeTaxAuthority.Text = _appealInformation.IncomeTaxAuthorityPassingAppealedAgainst;
        }

        private void SetPendingAppealOnUpdate()
        {
                ddWhetherAppealPoint4.SelectedValue = _pendingAppeal.WhetherAppeal;
                if (_pendingAppeal.WhetherAppeal == "Y")
                {
                    txtCommissionerAppeal.Text = _pendingAppeal.CommissionerName;
                    txtAppealNo.Text = _pendingAppeal.AppealNo;
                    txtDateOfFilingAppeal.Text = _pendingAppeal.DateOfAppealFiling;
                    ddAsstYearOrFinanYear.SelectedValue = _pendingAppeal.YearType;
                    ddYear.SelectedValue = Convert.ToInt64(_pendingAppeal.Year);
                    txtIncomeTaxAuthPoint4.Text = _pendingAppeal.IncomeTaxAuthority;
                    ddSectionPoint4.SelectedValue = _pendingAppeal.SectionAppealAgainst;
                    txtDateOfOrderPoint4.Text = _pendingAppeal.OrderDate;
                }
        }

        private void SetPendingAppealDetailsOnUpdate()
        {
                ddPoint6.SelectedValue = _pendingAppealDetails.IfAppealRelatesToAsmtYr;
                if (_pendingAppealDetails.IfAppealRelatesToAsmtYr == "Y")
                {
                    txtAmtIncPoint6a.Text = _pendingAppealDetails.AmtIncomeAssessed;
                    txtTotalAdditionPoint6b.Text = _pendingAppealDetails.TotalAdditionToIncome;
                    txtInCasePoint6c.Text = _pendingAppealDetails.TotalDisallowanceLoss;
                    txtAdditionalLoss.Text = _pendingAppealDetails.AdditionLoss;
                    txtAmtDisputedDemand.Text = _pendingAppealDetails.AmtDisputedDemand;
                }
                ddPoint7.SelectedValue = _pendingAppealDetails.IfAppealRelatesToPenalty;
                if (_pendingAppealDetails.IfAppealRelatesToPenalty== "Y")
                {
                    txtAmtPoint7a.Text = _pendingAppealDetails.PenaltyPerOrder;
                    txtAmtPoint7b.Text = _pendingAppealDetails.PeanltyDisputed;
                }
        }

        private void SetDetailsOfTaxPaidOnUpdate()
        {
                ddPoint8.SelectedValue = _detailsOfTaxPaid.WhetherReturnFiled;
                if (_detailsOfTaxPaid.WhetherReturnFiled == "Y")
                {
                    txtAckNoPoint8.Text = _detailsOfTaxPaid.AckNo;
                    txtDatePoint8b.Text = _detailsOfTaxPaid.DateOfFiling;
                    txtTotalTaxPoint8c.Text = _detailsOfTaxPaid.TotalTaxPaid;
                }
                ddPoint9.SelectedValue = _detailsOfTaxPaid.WhetherNoReturnFiled;
                RefreshGridPoint9();
        }

        private void RefreshGridPoint9()
        {
            _taxpaymntList = _taxPaymentContext.SelectAll()
                                                  .Where(d => d.OrderId == _oid)
                                                  .ToList();
            if (_taxpaymntList.Count > 0)
            {
                int k = 1;
                foreach (var d in _taxpaymntList)
                {
                    d.Count = k;
                    k++;
                }
            }
            var d1 = new BindingSource();
            d1.DataSource = _taxpaymntList;
            gvPoint9.DataSource = d1;
        }

        private void SetTaxDepositedUnder195OnUpdate()
        {
            RefreshGridPoint10();
        }
        private void RefreshGridPoint10()
        {
            _taxUnder195List = _taxDepositedUnder195Context.SelectAll()
                                                  .Where(d => d.OrderId == _oid)
                                                  .ToList();
            if (ddSection.SelectedValue.ToString() == "195")
            {
                if (_taxUnder195List.Count > 0)
                {
                    int k = 1;
                    foreach (var d in _taxUnder195List)
                    {
                        d.Count = k;
                        k++;
                    }
                }
            }   
            var d1 = new BindingSource();
            d1.DataSource = _taxUnder195List;
            gvPoint10.DataSource = d1;
        }

        private void SetStatementOfFactsOnUpdate()
        {
                txtFactsofTheCase.Text = _stf.FactsInBrief;
                txtListOfDocumentary.Text = _stf.ListOfDocumentryEvidence;
                ddPoint12.SelectedValue = _stf.WhetherAnyOtherDocEvidence;
                if (_stf.WhetherAnyOtherDocEvidence == "Y")
                {
                    txtIfReplyPoint12.Text = _stf.OtherDocEvidenceList;
                }
                RefreshGridPoint13();
        }

        private void RefreshGridPoint13()
        {
            _groundList = _groundsOfAppealContext.SelectAll()
                                    .Where(d => d.OrderId == _oid)
                                    .ToList();
            if (_groundList.Count > 0)
            {
                int k = 1;
                foreach (var d in _groundList)
                {
                    d.Count = k;
                    k++;
                }
            }
            var d1 = new BindingSource();
            d1.DataSource = _groundList;
            gvPoint13.DataSource = d1;
        }

        private void SetAppealFilingDetailsOnUpdate()
        {
            ddPoint14.SelectedValue = _appealFDetail.WhetherDelayFilingAppeal;
            if (_appealFDetail.WhetherDelayFilingAppeal == "Y")
            {
                txtPoint15.Text = _appealFDetail.GroundsOfCondonationDelay;
            }
            txtAddress2Add1.Text = _appealFDetail.FlatNo;
            txtAddress2Add2.Text = _appealFDetail.NameOfPremises;
            txtAddress2Add3.Text = _appealFDetail.Road;
            txtAddress2Add4.Text = _appealFDetail.Area;
            txtAddress2City.Text = _appealFDetail.City;
            ddAddress2State.SelectedValue = Convert.ToInt32(_appealFDetail.State);
            txtAddress2Country.SelectedValue = Convert.ToInt32(_appealFDetail.Country);
            txtAddress2Pin.Text = _appealFDetail.Pincode;
            txtAddress2Mobile.Text = _appealFDetail.MobileNo;
            txtAddress2Email.Text = _appealFDetail.Email;
            RefreshGridPoint16();
        }

        private void SetVerificationAndAttachmentOnUpdate()
        {
            txtAppellantName.Text = _verificationAndAttachment.AppellantName;
            txtPlace.Text = _verificationAndAttachment.Place;
            lblFile1.Text =(_verificationAndAttachment.OrderAppealedFilePath == "")?"-": _verificationAndAttachment.OrderAppealedFilePath;
            lblFile2.Text = (_verificationAndAttachment.NoticeDemandFilePath == "") ? "-" : _verificationAndAttachment.NoticeDemandFilePath;
            lblFile3.Text = (_verificationAndAttachment.OtherAttachmentFilePath == "") ? "-" : _verificationAndAttachment.OtherAttachmentFilePath;
        }

        private void RefreshGridPoint16()
        {
            _detailsOfAppealFeeList = _detailsOfAppealFeeContext.SelectAll()
                                         .Where(d => d.OrderId == _oid)
                                         .ToList();
            if (_detailsOfAppealFeeList.Count > 0)
            {
                int k = 1;
                foreach (var d in _detailsOfAppealFeeList)
                {
                    d.Count = k;
                    k++;
                }
            }
            var d1 = new BindingSource();
            d1.DataSource = _detailsOfAppealFeeList;
            gvPoint16.DataSource = d1;
        }

        private void SetYesNoCombo()
        {
            var dictionary = new Dictionary<string, string>
                                 {  { "Select", "-1" },
                                    { "Yes", "Y" },
                                    { "No", "N" } };
            ddWhetherNotices.DisplayMember = "Key";
            ddWhetherNotices.ValueMember = "Value";
            ddWhetherNotices.DataSource = new BindingSource(dictionary, null);

            ddWhetherAppealPoint4.DisplayMember = "Key";
            ddWhetherAppealPoint4.ValueMember = "Value";
            ddWhetherAppealPoint4.DataSource = new BindingSource(dictionary, null);

            ddPoint12.DisplayMember = "Key";
            ddPoint12.ValueMember = "Value";
            ddPoint12.DataSource = new BindingSource(dictionary, null);

            ddPoint14.DisplayMember = "Key";
            ddPoint14.ValueMember = "Value";
            ddPoint14.DataSource = new BindingSource(dictionary, null);
        }

        private void SetYesNoNotApplicableCombo()
        {
            var dictionary = new Dictionary<string, string>
                                 {  { "Select", "-1" },
                                    { "Yes", "Y" },
                                    { "No", "N" },
                                    { "Not Applicable", "NA" }};

            ddPoint6.DisplayMember = "Key";
            ddPoint6.ValueMember = "Value";
            ddPoint6.DataSource = new BindingSource(dictionary, null);

            ddPoint7.DisplayMember = "Key";
            ddPoint7.ValueMember = "Value";
            ddPoint7.DataSource = new BindingSource(dictionary, null);

            ddPoint8.DisplayMember = "Key";
            ddPoint8.ValueMember = "Value";
            ddPoint8.DataSource = new BindingSource(dictionary, null);

            ddPoint9.DisplayMember = "Key";
            ddPoint9.ValueMember = "Value";
            ddPoint9.DataSource = new BindingSource(dictionary, null);

        }


        private void SetAssYearFinYearCombo()
        {
            var dictionary = new Dictionary<string, string>
                                 {  { "Select", "-1" },
                                    { "Assessment Year", "A" },
                                    { "Financial Year", "F" } };
            ddAsstYearOrFinanYear.DisplayMember = "Key";
            ddAsstYearOrFinanYear.ValueMember = "Value";
            ddAsstYearOrFinanYear.DataSource = new BindingSource(dictionary, null);
        }

        private void GetStateList()
        {
            _stateList = new List<State>();
            _stateList = _stateContext.SelectAll().ToList();

            ddState.DisplayMember = "Name";
            ddState.ValueMember = "Id";
            ddState.DataSource = new BindingSource(_stateList, null);

            ddAddress2State.DisplayMember = "Name";
            ddAddress2State.ValueMember = "Id";
            ddAddress2State.DataSource = new BindingSource(_stateList, null);
        }

        private void GetCountryList()
        {
            _countryList = new List<Country>();
            _countryList = _countryContext.SelectAll().ToList();
            ddCountry.DisplayMember = "Name";
            ddCountry.ValueMember = "Id";
            ddCountry.DataSource = new BindingSource(_countryList, null);

            txtAddress2Country.DisplayMember = "Name";
            txtAddress2Country.ValueMember = "Id";
            txtAddress2Country.DataSource = new BindingSource(_countryList, null);
        }
        private void GetAsstYrList()
        {
            _asstYrList = new List<AssttYr>();
            _asstYrList2 = new List<AssttYr>();
            _asstYrList3 = new List<AssttYr>();
            _asstYrList = _asstYrContext.SelectAll().OrderByDescending(d=>d.Id).ToList();
            _asstYrList2 = _asstYrContext.SelectAll().OrderByDescending(d => d.Id).ToList();
            _asstYrList3 = _asstYrContext.SelectAll().OrderByDescending(d => d.Id).ToList();
            ddAssessmentYear.DisplayMember = "Name";
            ddAssessmentYear.ValueMember = "Id";
            ddAssessmentYear.DataSource = new BindingSource(_asstYrList, null);

            ddFinancialYear.DisplayMember = "Name";
            ddFinancialYear.ValueMember = "Id";
            ddFinancialYear.DataSource = new BindingSource(_asstYrList2, null);

            ddYear.DisplayMember = "Name";
            ddYear.ValueMember = "Id";
            ddYear.DataSource = new BindingSource(_asstYrList3, null);
        }

        private void GetSectionList()
        {
            _sectionList = new List<Section>();
            _sectionList = _sectionContext.SelectAll().ToList();

            ddSection.DisplayMember = "Name";
            ddSection.ValueMember = "Id";
            ddSection.DataSource = new BindingSource(_sectionList, null);

            ddSectionPoint4.DisplayMember = "Name";
            ddSectionPoint4.ValueMember = "Id";
            ddSectionPoint4.DataSource = new BindingSource(_sectionList, null);
        }
        private void GetLoginStateCity()
        {
            _statelistTableList = new List<StateList>();
            _citylistTableList = new List<CityList>();
            _citalistTableList = new List<CitaList>();

            _statelistTableList =_statelistTableContext.SelectAll().OrderBy(d=>d.StateKey).ToList();
            _citylistTableList = _citylistTableContext.SelectAll().ToList();
            _citalistTableList = _citalistTableContext.SelectAll().ToList();

            ddLoginState.DisplayMember = "Value";
            ddLoginState.ValueMember = "StateKey";
            ddLoginState.DataSource = new BindingSource(_statelistTableList, null);
        }


        private void ddLoginState_SelectedIndexChanged(object sender, EventArgs e)
        {
            List<CityList> slist = new List<CityList>();
            slist =_citylistTableList.Where(d => d.StateKey == ddLoginState.SelectedValue.ToString()).ToList();
            ddLoginCity.DisplayMember = "Value";
            ddLoginCity.ValueMember = "CityKey";
            ddLoginCity.DataSource = new BindingSource(slist, null);
            if (slist.Count > 0)
                ddLoginCity.SelectedIndex = 0;
            else
            {
                ddLoginCita.DataSource = null;
                ddLoginCita.Items.Clear();
            }
        }
        
        private void ddLoginCity_SelectedIndexChanged(object sender, EventArgs e)
        {
            List<CitaList> slist = new List<CitaList>();
            if (ddLoginCity.SelectedValue == null)
                return;
            slist = _citalistTableList.Where(d => d.CityKey == ddLoginCity.SelectedValue.ToString()).ToList();
            ddLoginCita.DisplayMember = "Value";
            ddLoginCita.ValueMember = "CitaKey";
            ddLoginCita.DataSource = new BindingSource(slist, null);
            if (slist.Count > 0)
                ddLoginCita.SelectedIndex = 0;
        }

        private void ddWhetherAppealPoint4_SelectedIndexChanged(object sender, EventArgs e)
        {
            panelPoint4.Visible = object.Equals(ddWhetherAppealPoint4.SelectedValue, "Y");
        }

        private void ddPoint6_SelectedIndexChanged_1(object sender, EventArgs e)
        {
            panelPoint6.Enabled = false;
            panelPoint7.Enabled = false;
            ddPoint7.Enabled = false;
            var whetherAppealPt6 = ddPoint6.SelectedValue.ToString();
            switch (whetherAppealPt6)
            {
                case "-1":
                case "N":
                case "NA":

                    ddPoint7.SelectedValue = "Y";
                    ddPoint7.Enabled = true;
                    panelPoint7.Enabled = true;
                    break;
                case "Y":
                    ddPoint7.SelectedValue = "NA";
                    ddPoint7.Enabled = false;
                    panelPoint6.Enabled = true;
                    break;

            }
        }

        private void ddPoint8_SelectedIndexChanged(object sender, EventArgs e)
        {
            panelPoint8.Visible = ddPoint8.SelectedValue.ToString() == "Y";
        }

        private void ddPoint9_SelectedIndexChanged(object sender, EventArgs e)
        {
            panelPoint9.Visible = ddPoint9.SelectedValue.ToString() == "Y";
        }
        private void ddPoint12_SelectedIndexChanged(object sender, EventArgs e)
        {
             txtIfReplyPoint12.Enabled = ddPoint12.SelectedValue.ToString() == "Y";
        }

        private void ddPoint14_SelectedIndexChanged(object sender, EventArgs e)
        {
             txtPoint15.Enabled = ddPoint14.SelectedValue.ToString() == "Y";
        }

        private void ddSection_SelectedIndexChanged(object sender, EventArgs e)
        {
            panelPoint10.Visible = false;
            ddPoint6.SelectedValue = "-1";
            ddPoint7.SelectedValue = "-1";
            string sectionId = ddSection.SelectedValue.ToString();
            switch (sectionId)
            {
                case "195":
                    panelPoint10.Visible = true;
                    ddPoint6.SelectedValue = "NA";
                    ddPoint7.SelectedValue = "NA";
                    break;
             
            }
        }

        private void SetMasterDetails()
        {
            try
            {
                if (_masterdetail == null)
                {
                    _masterdetail = new MasterDetail();
                    _masterdetail.Subcode = _subcode;
                    SetMasterValues();
                    _masterDetailContext.Insert(_masterdetail);
                }
                else
                {
                    SetMasterValues();
                    _masterDetailContext.Update(_masterdetail);
                }
                _masterDetailContext.Save();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        private void SetMasterValues()
        {
            _masterdetail.Subcode = _subcode;
            _masterdetail.UserId = txtUserID.Text;
            _masterdetail.Password = txtPassword.Text;
            _masterdetail.Dob = txtDateOfBirth.Text;
            _masterdetail.NameOfEntity = txtlastName.Text;
            _masterdetail.Pan = txtPan.Text;
            _masterdetail.Tan = txtTan.Text;
            _masterdetail.BlockNo = txtAdd1.Text;
            _masterdetail.NameOfPremises = txtAdd2.Text;
            _masterdetail.Road = txtAdd3.Text;
            _masterdetail.Area = txtAdd4.Text;
            _masterdetail.City = txtCity.Text;
            _masterdetail.State = ddState.SelectedValue.ToString();
            _masterdetail.Country = ddCountry.SelectedValue.ToString();
            _masterdetail.Pincode = txtPincode.Text;
            _masterdetail.MobileNo = txtMobile.Text;
            _masterdetail.StdCode = txtStdCode.Text;
            _masterdetail.PhoneNo = txtPhone.Text;
            _masterdetail.Email = txtEmail.Text;
        }

        private void SetAppealInformation()
        {
            try
            {
                _appealInformation.DateOfCreation = txtDateOfCreation.Text;
                _appealInformation.SignaturePath =lblSignaturePath.Text;
                _appealInformation.State = Convert.ToString(ddLoginState.SelectedValue);
                _appealInformation.City = Convert.ToString(ddLoginCity.SelectedValue);
                _appealInformation.Cita = Convert.ToString(ddLoginCita.SelectedValue);
                _appealInformation.WhetherNoticesSentOnEmail = ddWhetherNotices.SelectedValue.ToString();
                _appealInformation.AssesessmentYear = ddAssessmentYear.SelectedValue.ToString();
                _appealInformation.FinancialYear = ddFinancialYear.SelectedValue.ToString();
                _appealInformation.SectionIncomeTaxAct = ddSection.SelectedValue.ToString();
                _appealInformation.DateOfOrder = txtDateOfOrder.Text;
                _appealInformation.DateOfNoticeOfDemand = txtDateOfService.Text;
                _appealInformation.IncomeTaxAuthorityPassingAppealedAgainst = txtIncomeTaxAuthority.Text;
                if (_appealInformation.OrderId == 0)
                {
                    _appealInformation.Subcode = _subcode;
                    _appealInformation.Ayid = ddAssessmentYear.SelectedValue.ToString().Substring(2, 2);
                    _appealInformation.FormName = txtFormName.Text;
                    _appealInformation = InsertAndGetId(_appealInformation,true);
                    _oid = Convert.ToInt32(_appealInformation.OrderId);
                }
                else
                {
                    _appealInformationContext.Update(_appealInformation);
                    _appealInformationContext.Save();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private void SetPendingAppeal()
        {
            try
            {
                _pendingAppeal.OrderId = _appealInformation.OrderId;
                _pendingAppeal.WhetherAppeal = ddWhetherAppealPoint4.SelectedValue.ToString();
                if (_pendingAppeal.WhetherAppeal == "Y")
                {
                    _pendingAppeal.CommissionerName = txtCommissionerAppeal.Text;
                    _pendingAppeal.AppealNo = txtAppealNo.Text;
                    _pendingAppeal.DateOfAppealFiling = txtDateOfFilingAppeal.Text;
                    _pendingAppeal.YearType = ddAsstYearOrFinanYear.SelectedValue.ToString();
                    _pendingAppeal.Year = ddYear.SelectedValue.ToString();
                    _pendingAppeal.IncomeTaxAuthority = txtIncomeTaxAuthPoint4.Text;
                    _pendingAppeal.SectionAppealAgainst = ddSectionPoint4.SelectedValue.ToString();
                    _pendingAppeal.OrderDate = txtDateOfOrderPoint4.Text;
                }
                else
                {
                    _pendingAppeal.CommissionerName = "";
                    _pendingAppeal.AppealNo = "";
                    _pendingAppeal.DateOfAppealFiling = "";
                    _pendingAppeal.YearType = "-1";
                    _pendingAppeal.Year = "-1";
                    _pendingAppeal.IncomeTaxAuthority = "";
                    _pendingAppeal.SectionAppealAgainst = "";
                    _pendingAppeal.OrderDate = "";
                }
                if (_pendingAppeal.Id == 0)
                {
                    _pendingAppealContext.Insert(_pendingAppeal);
                }
                else
                {
                    _pendingAppealContext.Update(_pendingAppeal);
                }
                _pendingAppealContext.Save();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private void SetPendingAppealDetails()
        {
            try
            {
                _pendingAppealDetails.OrderId = _appealInformation.OrderId;
                _pendingAppealDetails.IfAppealRelatesToAsmtYr = ddPoint6.SelectedValue.ToString();
                if (_pendingAppealDetails.IfAppealRelatesToAsmtYr == "Y")
                {
                    _pendingAppealDetails.AmtIncomeAssessed = txtAmtIncPoint6a.Text;
                    _pendingAppealDetails.TotalAdditionToIncome = txtTotalAdditionPoint6b.Text;
                    _pendingAppealDetails.TotalDisallowanceLoss = txtInCasePoint6c.Text;
                    _pendingAppealDetails.AdditionLoss = txtAdditionalLoss.Text;
                    _pendingAppealDetails.AmtDisputedDemand = txtAmtDisputedDemand.Text;
                }
                else
                {
                    _pendingAppealDetails.AmtIncomeAssessed = "";
                    _pendingAppealDetails.TotalAdditionToIncome = "";
                    _pendingAppealDetails.TotalDisallowanceLoss = "";
                    _pendingAppealDetails.AdditionLoss = "";
                    _pendingAppealDetails.AmtDisputedDemand = "";

                }
                _pendingAppealDetails.IfAppealRelatesToPenalty = ddPoint7.SelectedValue.ToString();
                if (_pendingAppealDetails.IfAppealRelatesToPenalty == "Y")
                {
                    _pendingAppealDetails.PenaltyPerOrder = txtAmtPoint7a.Text;
                    _pendingAppealDetails.PeanltyDisputed = txtAmtPoint7b.Text;
                }
                else
                {
                    _pendingAppealDetails.PenaltyPerOrder = "";
                    _pendingAppealDetails.PeanltyDisputed = "";
                }
                if (_pendingAppealDetails.Id == 0)
                {
                    _pendingAppealDetailContext.Insert(_pendingAppealDetails);
                }
                else
                {
                    _pendingAppealDetailContext.Update(_pendingAppealDetails);
                }
                _pendingAppealDetailContext.Save();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
