/*
 * Part of a Windows Forms screen that turns the answers on several tabs into one filing and saves
 * it. populate_combos binds the option lists. GetFinalObject reads every combo box, text box and
 * grid into a fresh Form10B2021 held in _form10b. button8_Click serializes that object twice: a
 * compact compressed copy goes to the database through insertintodb, and an indented copy is
 * written to _jsonFilePath and checked against the schema that GetJsonSchema loads. The grid
 * validation helpers record problems in errorProvider1, and check_gv_validations reads those marks
 * back to choose which tab to show.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Diagnostics;
using renlevik.WebApi;
using System.Data.SqlServerCe;
using System.Data;
using Newtonsoft.Json.Schema;
using System.Text.RegularExpressions;

namespace renlevik.Frm10B
{
    public partial class Frm10B_2021 : Form
    {
        /// <summary>
        /// Binds the flag combos to id/name pairs, so SelectedValue gives a one-letter code and the
        /// box shows the full word. Each combo gets its own ToList() copy. Controls bound to the
        /// same list object share one currency manager, so choosing a value in one box would also
        /// change the others.
        /// </summary>
        void populate_combos()
        {
            List<Form10BFlags> s11_1b = new List<Form10BFlags>() {
                 new Form10BFlags { id = "Y", name = "YES" },
                 new Form10BFlags { id = "N", name = "NO" },
                 new Form10BFlags { id = "X", name = "NOT APPLICABLE" }
            };

            cmbsection11_1_b.ValueMember = "id";
            cmbsection11_1_b.DisplayMember = "name";
            cmbsection11_1_b.DataSource = s11_1b.ToList();

            cmbincm11_2_b.ValueMember = "id";
            cmbincm11_2_b.DisplayMember = "name";
            cmbincm11_2_b.DataSource = s11_1b.ToList();

            // Same YES/NO choices as above, except that "not applicable" has the code "I" instead
            // of "X". Only the three combos below use this list.
            List<Form10BFlags> s11_1b2 = new List<Form10BFlags>() {
                 new Form10BFlags { id = "Y", name = "YES" },
                 new Form10BFlags { id = "N", name = "NO" },
                 new Form10BFlags { id = "I", name = "NOT APPLICABLE" }
            };

            cmbremaininvstd.ValueMember = "id";
            cmbremaininvstd.DisplayMember = "name";
            cmbremaininvstd.DataSource = s11_1b2.ToList();


            cmbotherthancharity.ValueMember = "id";
            cmbotherthancharity.DisplayMember = "name";
            cmbotherthancharity.DataSource = s11_1b2.ToList();

            cmbnotUtilized.ValueMember = "id";
            cmbnotUtilized.DisplayMember = "name";
            cmbnotUtilized.DataSource = s11_1b2.ToList();

            // The country list holds only the single entry with id 91, so that is the only value
            // this combo can offer.
            cmbAnx3Country.ValueMember = "id";
            cmbAnx3Country.DisplayMember = "name";

            List<Form10BCountry> ct = new List<Form10BCountry>() { new Form10BCountry() { id = 91, name = "India" } };
            cmbAnx3Country.DataSource = ct;

            // These four address combos get only their value and display member names here. No
            // list is bound to them in this method, so they stay empty until a data source is
            // assigned.
            cmbAnx3PostOfc.ValueMember = "post_office_cd";
            cmbAnx3PostOfc.DisplayMember = "post_office_name";

            cmbAnx3Locality.ValueMember = "locality_cd";
            cmbAnx3Locality.DisplayMember = "locality_name";

            cmbAnx3District.ValueMember = "district_cd";
            cmbAnx3District.DisplayMember = "district_desc";

            cmbAnx3State.ValueMember = "state_cd";
            cmbAnx3State.DisplayMember = "state_desc";
        }


        #region Save



        /// <summary>
        /// Every call replaces _form10b with a new object built from the current control values.
        /// Most yes/no flags take the first letter of the combo text, so "Yes" becomes "Y". An
        /// empty combo text makes Substring throw, and the exception goes up to the caller. Each
        /// detail list is always created, but it is filled only when its flag is "Y" and its grid
        /// has rows. Some of those sections also set a shared boolean field to true.
        /// </summary>
        private Form10B2021 GetFinalObject()
        {
            try
            {
                _form10b = new Form10B2021();


                #region Info

                _form10b.CreationInfo = new CreationInfo10B();
                _form10b.CreationInfo.IntermediaryCity = "ASRPB";
                _form10b.CreationInfo.JsonCreatedBy = "SW-ID-PLACEHOLDER";
                _form10b.CreationInfo.JsonCreationDate = DateTime.Now.ToString("yyyy-MM-dd");
                _form10b.CreationInfo.SwCreatedBy = "SW-ID-PLACEHOLDER";
                _form10b.CreationInfo.SwVersionNo = "1.0";
                _form10b.FormDetails = new FormDetails10B();
                _form10b.FormDetails.FormVersion = "Ver1.0";
                _form10b.FormDetails.SchemaVersion = "Ver1.0";

                // The comparison ignores case, and any text other than "trust" gives "I".
                string str = cmborgtype.Text.Trim().Equals("trust", StringComparison.CurrentCultureIgnoreCase) ? "T" : "I";

                // All ten TrustInst flags always receive the same value.
                _form10b.TrustInst1Flag = _form10b.TrustInst2Flag = _form10b.TrustInst3Flag = _form10b.TrustInst4Flag = _form10b.TrustInst5Flag = _form10b.TrustInst6Flag = _form10b.TrustInst7Flag = _form10b.TrustInst8Flag = _form10b.TrustInst9Flag = _form10b.TrustInst10Flag = str;


                _form10b.PrevYrAmt = txtincomeprvs.Text.Trim().INullSafe();
                _form10b.ExpSecFlag = cmbsection11_1.Text.Substring(0, 1);

                _form10b.PrevDeemRegAmt = txtsection11_1dtl.Text.DNullSafe();
                // Only the exact text "Accumulated or set apart" gives 1, and anything else,
                // including an empty selection, gives 2. The "wholly" test on the next line works
                // the same way and is case-sensitive.
                _form10b.CharityType = cmbpropertytype.Text.Trim() == "Accumulated or set apart" ? 1 : 2;
                _form10b.CharitypartType = cmbaccmltdtype.Text.Trim() == "wholly" ? 1 : 2;
                _form10b.SetRegAmt = txtincmacuumulateddtl.Text.DNullSafe();

                _form10b.EligExmptIncmFlag = cmbsection11_c.Text.Substring(0, 1);
                _form10b.Form10BApplnIncmEligexmptincmDetails = new List<Form10BApplnIncmEligexmptincmDetails10B>();
                // The list stays empty when the flag is not "Y", even if the grid still holds rows
                // from an earlier answer.
                if (_form10b.EligExmptIncmFlag == "Y")
                {
                    if (gv_Section11_cdtl.RowCount > 0)
                    {
                        var size = gv_Section11_cdtl.RowCount;
                        Form10BApplnIncmEligexmptincmDetails10B row1;
                        for (var i = 0; i < size; i++)
                        {
                            row1 = new Form10BApplnIncmEligexmptincmDetails10B();
                            // Cell values are read with ToString(), so a cell whose Value is null
                            // throws here. That exception ends up in the caller's message box.
                            row1.IncomeDetails = gv_Section11_cdtl.Rows[i].Cells[0].Value.ToString().Trim();
                            // Trim('_') strips underscore padding from both ends of a masked
                            // amount, so "1500__" is read as "1500".
                            row1.IncomeAmount = gv_Section11_cdtl.Rows[i].Cells[1].Value.ToString().Trim('_').INullSafe();
                            _form10b.Form10BApplnIncmEligexmptincmDetails.Add(row1);
                        }

                    }
                }

                _form10b.AddnSetAmt = txtincm11_2.Text.DNullSafe();
                // These flags come from SelectedValue rather than the first letter of the text.
                // "NOT APPLICABLE" starts with "N", so the first letter would match NO, while the
                // bound id keeps it distinct ("X" or "I").
                _form10b.DepSecFlag = cmbincm11_2_b.SelectedValue.NullSafe();
                _form10b.DepSecTxt = txtincm11_2_b_dtl.Text.NullSafe();
                _form10b.DeemIncmFlag = cmbsection11_1_b.SelectedValue.NullSafe();
                // The amount and its text are assigned only for "Y". For other answers both keep
                // whatever the new object starts with.
                if (_form10b.DeemIncmFlag == "Y")
                    _form10b.DeemIncmAmt = txtsection11_1_b_amt.Text.DNullSafe();
                if (_form10b.DeemIncmFlag == "Y")
                    _form10b.DeemIncmTxt = txtsection11_1_b_dtl.Text.NullSafe();
                _form10b.NonCharRegFlag = cmbotherthancharity.SelectedValue.NullSafe();
                if (_form10b.NonCharRegFlag == "Y")
                    _form10b.NonCharRegAmt = txtotherthancharityAmt.Text.DNullSafe();
                // Unlike the amount, the explanation text is written whatever the flag says. The
                // same holds for the two sections that follow.
                _form10b.NonCharRegTxt = txtotherthancharityDtl.Text.NullSafe();
                _form10b.InvstDepFlag = cmbremaininvstd.SelectedValue.NullSafe();
                if (_form10b.InvstDepFlag == "Y")
                    _form10b.InvstDepAmt = txtremaininvstdAmt.Text.DNullSafe();
                _form10b.InvstDepTxt = txtremaininvstdDtl.Text.NullSafe();
                _form10b.NonUtlFlag = cmbnotUtilized.SelectedValue.NullSafe();
                if (_form10b.NonUtlFlag == "Y")
                    _form10b.NonUtlAmt = txtnotUtilizedAmt.Text.DNullSafe();
                _form10b.NonUtlTxt = txtnotUtilizedDtl.Text.NullSafe();


                _form10b.PrevLentFlag = cmbPropertyLent.Text.Substring(0, 1);
                _form10b.Form10BApplnIncmPrevlentDetails = new List<Form10BApplnIncmPrevlentDetails10B>();
                if (_form10b.PrevLentFlag == "Y")
                {
                    if (gv_propertyLentDtl.RowCount > 0)
                    {
                        // Set when at least one lent-property row is copied. The other sections
                        // below set their own booleans in the same way.
                        propertyLent = true;
                        var size = gv_propertyLentDtl.RowCount;
                        Form10BApplnIncmPrevlentDetails10B row;
                        for (var i = 0; i < size; i++)
                        {
                            row = new Form10BApplnIncmPrevlentDetails10B();
                            row.Remarks = gv_propertyLentDtl.Rows[i].Cells[0].Value.ToString().Trim();
                            row.IncomeAmount = gv_propertyLentDtl.Rows[i].Cells[1].Value.ToString().Trim('_').DNullSafe();
                            // The rate replaces underscores with zeros instead of trimming them,
                            // so "7.5_" becomes "7.50" and keeps its decimal part.
                            row.InterestRate = gv_propertyLentDtl.Rows[i].Cells[2].Value.ToString().Replace('_', '0').DNullSafe();
                            row.NatureOfSecurity = gv_propertyLentDtl.Rows[i].Cells[3].Value.ToString().Trim();
                            _form10b.Form10BApplnIncmPrevlentDetails.Add(row);
                        }

                    }
                }



                // Same pattern as above: the first letter of the combo text is the flag, and rows
                // are copied only for "Y".
                _form10b.CompChgFlag = cmbPropertyMade.Text.Substring(0, 1);
                _form10b.Form10BApplnIncmCompchgDetails = new List<Form10BApplnIncmCompchgDetails10B>();
                if (_form10b.CompChgFlag == "Y")
                {
                    if (gv_propertyMadeDtls.RowCount > 0)
                    {
                        var size = gv_propertyMadeDtls.RowCount;
                        Form10BApplnIncmCompchgDetails10B row;
                        for (var i = 0; i < size; i++)
                        {
                            row = new Form10BApplnIncmCompchgDetails10B();
                            row.IncomeDetails = gv_propertyMadeDtls.Rows[i].Cells[0].Value.ToString().Trim();
                            row.IncomeAmount = gv_propertyMadeDtls.Rows[i].Cells[1].Value.ToString().Trim('_').DNullSafe();
                            _form10b.Form10BApplnIncmCompchgDetails.Add(row);
                        }

                    }
                }

                _form10b.PymtFlag = cmbPaymentMade.Text.Substring(0, 1);
                _form10b.Form10BApplnIncmPymtDetails = new List<Form10BApplnIncmPymtDetails10B>();
                if (_form10b.PymtFlag == "Y")
                {
                    if (gv_paymentMadeDtl.RowCount > 0)
                    {
                        paymentMade = true;
                        var size = gv_paymentMadeDtl.RowCount;
                        Form10BApplnIncmPymtDetails10B row;
                        for (var i = 0; i < size; i++)
                        {
                            row = new Form10BApplnIncmPymtDetails10B();
                            row.IncomeDetails = gv_paymentMadeDtl.Rows[i].Cells[0].Value.ToString().Trim();
                            row.IncomeAmount = gv_paymentMadeDtl.Rows[i].Cells[1].Value.ToString().Trim('_').DNullSafe();
                            _form10b.Form10BApplnIncmPymtDetails.Add(row);
                        }

                    }
                }



                // The person-based sections read three columns per row: name, amount and remarks
                // (or details).
                _form10b.RemCompFlag = cmbServiceTrust.Text.Substring(0, 1);
                _form10b.Form10BApplnIncmRemcompDetails = new List<Form10BApplnIncmRemcompDetails10B>();
                if (_form10b.RemCompFlag == "Y")
                {
                    if (gv_ServiceTrustDtls.RowCount > 0)
                    {
                        servicetrust = true;
                        var size = gv_ServiceTrustDtls.RowCount;
                        Form10BApplnIncmRemcompDetails10B row;
                        for (var i = 0; i < size; i++)
                        {
                            row = new Form10BApplnIncmRemcompDetails10B();
                            row.PerName = gv_ServiceTrustDtls.Rows[i].Cells[0].Value.ToString().Trim();
                            row.IncomeAmount = gv_ServiceTrustDtls.Rows[i].Cells[1].Value.ToString().Trim('_').DNullSafe();
                            row.Remarks = Convert.ToString(gv_ServiceTrustDtls.Rows[i].Cells[2].Value).Trim();
                            _form10b.Form10BApplnIncmRemcompDetails.Add(row);
                        }

                    }

                }


                _form10b.ConPaidFlag = cmbShareSecrty.Text.Substring(0, 1);
                _form10b.Form10BApplnIncmConpaidDetails = new List<Form10BApplnIncmConpaidDetails10B>();
                if (_form10b.ConPaidFlag == "Y")
                {
                    if (gv_ShareSecrty.RowCount > 0)
                    {
                        sharesecrety = true;
                        var size = gv_ShareSecrty.RowCount;
                        Form10BApplnIncmConpaidDetails10B row;
                        for (var i = 0; i < size; i++)
                        {
                            row = new Form10BApplnIncmConpaidDetails10B();
                            row.PerName = gv_ShareSecrty.Rows[i].Cells[0].Value.ToString().Trim();
                            row.IncomeAmount = gv_ShareSecrty.Rows[i].Cells[1].Value.ToString().Trim('_').DNullSafe();
                            row.Remarks = Convert.ToString(gv_ShareSecrty.Rows[i].Cells[2].Value).Trim();
                            _form10b.Form10BApplnIncmConpaidDetails.Add(row);
                        }

                    }

                }

                _form10b.ConRecvFlag = cmbShareSecrtyBhalf.Text.Substring(0, 1);
                _form10b.Form10BApplnIncmConrecvDetails = new List<Form10BApplnIncmConrecvDetails10B>();
                if (_form10b.ConRecvFlag == "Y")
                {
                    if (gv_ShareSecrtyBhalf.RowCount > 0)
                    {
                        sharesecretybhalf = true;
                        var size = gv_ShareSecrtyBhalf.RowCount;
                        Form10BApplnIncmConrecvDetails10B row;
                        for (var i = 0; i < size; i++)
                        {
                            row = new Form10BApplnIncmConrecvDetails10B();
                            row.PerName = gv_ShareSecrtyBhalf.Rows[i].Cells[0].Value.ToString().Trim();
                            row.IncomeAmount = gv_ShareSecrtyBhalf.Rows[i].Cells[1].Value.ToString().Trim('_').DNullSafe();
                            row.Remarks = gv_ShareSecrtyBhalf.Rows[i].Cells[2].Value.ToString().Trim();
                            _form10b.Form10BApplnIncmConrecvDetails.Add(row);
                        }

                    }

                }


                _form10b.DivFlag = cmbIncomePrprtyDivrt.Text.Substring(0, 1);
                _form10b.Form10BApplnIncmDivDetails = new List<Form10BApplnIncmDivDetails10B>();
                if (_form10b.DivFlag == "Y")
                {
                    if (gv_IncomePrprtyDivrt.RowCount > 0)
                    {
                        incmpropertydivrt = true;
                        var size = gv_IncomePrprtyDivrt.RowCount;
                        Form10BApplnIncmDivDetails10B row;
                        for (var i = 0; i < size; i++)
                        {
                            row = new Form10BApplnIncmDivDetails10B();
                            row.PerName = gv_IncomePrprtyDivrt.Rows[i].Cells[0].Value.ToString().Trim();
                            row.IncomeAmount = gv_IncomePrprtyDivrt.Rows[i].Cells[1].Value.ToString().Trim('_').DNullSafe();
                            row.Remarks = gv_IncomePrprtyDivrt.Rows[i].Cells[2].Value.ToString().Trim();
                            _form10b.Form10BApplnIncmDivDetails.Add(row);
                        }

                    }
                }
                _form10b.IncmPropAppFlag = cmbIncomePrprty.Text.Substring(0, 1);
                _form10b.Form10BApplnIncmIncmpropappDetails = new List<Form10BApplnIncmIncmpropappDetails10B>();
                if (_form10b.IncmPropAppFlag == "Y")
                {
                    if (gv_IncomePrprty.RowCount > 0)
                    {
                        incmproperty = true;
                        var size = gv_IncomePrprty.RowCount;
                        Form10BApplnIncmIncmpropappDetails10B row;
                        for (var i = 0; i < size; i++)
                        {
                            row = new Form10BApplnIncmIncmpropappDetails10B();
                            row.PerName = gv_IncomePrprty.Rows[i].Cells[0].Value.ToString().Trim();
                            row.IncomeAmount = gv_IncomePrprty.Rows[i].Cells[1].Value.ToString().Trim('_').DNullSafe();
                            row.IncomeDetails = gv_IncomePrprty.Rows[i].Cells[2].Value.ToString().Trim();
                            _form10b.Form10BApplnIncmIncmpropappDetails.Add(row);
                        }
                    }
                }

                //CERTIFICATE



                string ctype_flag = "2";
                // Only a certificate type of exactly "I" gives the singular salutations (I, my,
                // me). Any other text gives We, our, us.
                if (cmbctype.Text.Trim() == "I")
                {
                    ctype_flag = "1";
                }


                _form10b.VerSalut1 = ctype_flag == "1" ? "I" : "We";
                _form10b.VerSalut2 = ctype_flag == "1" ? "my" : "our";
                _form10b.VerSalut3 = ctype_flag == "1" ? "me" : "us";
                _form10b.TrustName = txttname.Text.Trim();
                _form10b.TrustPan = txtpan.Text.Trim();
                // The acceptance date and verification date are both today's date in yyyy-MM-dd
                // form, not values typed on the screen.
                _form10b.AccDt = DateTime.Now.ToString("yyyy-MM-dd");
                _form10b.AccPlace = txtplace.Text.Trim();
                // The signing date must be typed as dd/MM/yyyy, so "31/03/2021" becomes
                // "2021-03-31". Any other layout throws FormatException.
                _form10b.AuditDt = DateTime.ParseExact(txtsign.Text.Trim(), "dd/MM/yyyy", null).ToString("yyyy-MM-dd");
                _form10b.Comments = txtcomments.Text.Trim();
                // Takes the first four characters of the assessment year, so "2021-22" gives
                // "2021". Text shorter than four characters throws.
                _form10b.PlaDt = txtAssttYr.Text.Substring(0, 4).INullSafe();
                _form10b.VerDt = DateTime.Now.ToString("yyyy-MM-dd");
                _form10b.VerFirmRegNum = txtregno.Text.Trim();
                _form10b.VerName = txtcaname.Text.Trim();
                _form10b.VerPlace = txtplace.Text.Trim();
                _form10b.VerRegNum = txtmemno.Text.Trim();
                _form10b.TotIncmInvstAmt = 0;
                _form10b.TotInvstAmt = 0;

                _form10b.Form10BInvestmentDetails = new List<Form10BInvestmentDetails10B>();
                // The grid's bound list is used directly, not copied, so the filing object and the
                // grid share the same list.
                var list = gv_InvstmtHeld.DataSource as List<Form10BInvestmentDetails10B>;
                if (list != null && list.Count > 0)
                    _form10b.Form10BInvestmentDetails = list;


                #endregion

                return _form10b;
            }
            catch (Exception e)
            {
                throw e;
            }



        }


        #endregion

        /// <summary>
        /// When allowkeypreview is set, a key-down message (0x100) carrying key code 13 (Enter)
        /// moves focus to the next control, as Tab does. The message is still passed to the base
        /// method afterwards, so normal key handling also runs.
        /// </summary>
        protected override bool ProcessKeyPreview(ref Message m)
        {
            if (allowkeypreview)
            {
                // Pressed a key
                if (m.Msg == 0x100 && (int)m.WParam == 13)
                {
                    ProcessTabKey(true);
                }
            }
            return base.ProcessKeyPreview(ref m);
        }
        /// <summary>
        /// Builds the filing, stores it, writes it to disk and validates it, in that order. Any
        /// exception along the way ends in the message box at the bottom.
        /// </summary>
        private void button8_Click(object sender, EventArgs e)
        {
            try
            {
                // The old file is deleted before the object is built. If a later step fails,
                // nothing is left at that path.
                string file_path = _jsonFilePath;
                if (File.Exists(file_path))
                    File.Delete(file_path);

                Form10B2021 classObject = GetFinalObject();
                // Properties that are null are left out of the JSON entirely.
                string json_str = JsonConvert.SerializeObject(classObject, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
                // Removes a zero fraction at the end of a number value, so 1500.0 becomes 1500.
                // Text such as "Ver1.0" is left alone, and the next line only restores a value that
                // is exactly "Ver1".
                json_str = Regex.Replace(json_str, @"(?<=[:\[,]\s*-?\d+)\.0+(?=\s*[,\}\]])", "");
                json_str = json_str.Replace("Ver1\"", "Ver1.0\"");
                // Only this compact, compressed string goes to the database. The file on disk gets
                // the uncompressed, indented form built below.
                json_str = json_str.Compress();
                bool ins = insertintodb(json_str);
                if (ins)
                {
                    // status was already used by insertintodb to pick INSERT or UPDATE, so the
                    // message matches the command that ran.
                    if (status == "insert")
 MessageBox.Show("Data Added Successfully"); else MessageBox.Show("Data Updated Successfully");
                    // The row now exists, so a further save updates it rather than adding another.
                    status = "update";
                }

                // Serialized a second time with indentation for the file. The same zero-fraction removal is
                // applied, but the version fix here matches "Ver1" followed by a closing quote, so
                // only values that are exactly "Ver1" are put back.
                json_str = JsonConvert.SerializeObject(classObject, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore, Formatting = Newtonsoft.Json.Formatting.Indented });
                json_str = Regex.Replace(json_str, @"(?<=[:\[,]\s*-?\d+)\.0+(?=\s*[,\}\]])", "");
                json_str = json_str.Replace("Ver1\"", "Ver1.0\"");

                File.WriteAllText(file_path, json_str);

                // When the schema file is missing, GetJsonSchema has already shown a message and
                // returns an empty string.
                string schema_str = GetJsonSchema();

                if (schema_str.IsNotNull())
                {
                    JSchema schema = JSchema.Parse(schema_str);

                    // The exact text written to the file is parsed again, so the check covers what
                    // was saved.
                    JObject user = JObject.Parse(json_str);

                    IList<string> messages;
                    // IsValid collects every schema error into messages instead of stopping at the
                    // first one.
                    bool valid = user.IsValid(schema, out messages);

                    if (!valid)
                    {
                        // The errors are separated by blank lines. They are written to
                        // errForm10BJson.txt, a relative path that resolves against the working
                        // directory, and they are also copied to the clipboard. Then the folder
                        // holding the filing is opened, and the method returns before the success
                        // message.
                        string input_str = string.Join("\n\n", messages);
                        File.WriteAllText("errForm10BJson.txt", input_str);
                        Clipboard.SetText(input_str);
                        MessageBox.Show("Error in JSON:\n" + input_str);

                        string dir = Path.GetDirectoryName(file_path);
                        // A folder is not a program outside Windows: there the desktop opener shows it.
                        if (dir != null) { if (Path.DirectorySeparatorChar == '/') Process.Start("xdg-open", "\"" + dir + "\""); else Process.Start(dir); }

                        return;
                    }

                    // On success the file path, not the JSON, is placed on the clipboard.
                    MessageBox.Show("JSON file validated successfully" + Environment.NewLine + "File saved at: " + file_path + Environment.NewLine + "Path copied to clipboard");

                    Clipboard.SetText(file_path);
                }
            }

            catch (Exception ec)
            {
                MessageBox.Show(ec.Message);
            }



        }
        /// <summary>
        /// Looks for Form10B_Schema_V1.0.json in the directory given by Imp's Dirvalue. When the
        /// file is missing it shows the path it tried and returns an empty string.
        /// </summary>
        private string GetJsonSchema()
        {
            string sch_file = new Imp().Dirvalue + "\\" + "Form10B_Schema_V1.0.json";
            if (File.Exists(sch_file))
            {
                return File.ReadAllText(sch_file);
            }

            MessageBox.Show("Schema file not available at path " + sch_file);
            return "";
        }

        /// <summary>
        /// Rows are keyed by subcode, assessment year and type, and type is always "Main". status
        /// chooses the command: "insert" adds a row that also records _originalRevised, and
        /// "update" replaces only val in the matching row.
        /// </summary>
        private bool insertintodb(string val)
        {
            string type = "Main";
            string constr = con.Connstr;
            var conn = new SqlCeConnection(constr);
            SqlCeCommand cmd = new SqlCeCommand();
            if (status == "insert")
            {
                cmd = new SqlCeCommand(@"INSERT into Form10B2021Data(subcode,assttyr,OriginalRevised,type,val)values(@subcode,@assttyr,@OriginalRevised,@type,@val)");
            }
            else if (status == "update")
            {
                cmd = new SqlCeCommand("Update Form10B2021Data set val=@val where subcode=@subcode and assttyr=@assttyr and type=@type");
            }
            cmd.Connection = conn;
            // Open throws when the database cannot be reached, and that exception reaches
            // button8_Click's handler.
            conn.Open();
            if (conn.State == ConnectionState.Open)
            {
                try
                {
                    // The parameters are added by name, so their order here does not have to
                    // follow the order in the SQL text.
                    if (status == "update")
                    {
                        cmd.Parameters.Add("@val", val);
                        cmd.Parameters.Add("@subcode", SqlDbType.Int).Value = _subcode;
                        cmd.Parameters.Add("@assttyr", SqlDbType.Int).Value = _ayid;
                        cmd.Parameters.Add("@type", type);
                    }
                    else
                    {
                        cmd.Parameters.Add("@subcode", SqlDbType.Int).Value = _subcode;
                        cmd.Parameters.Add("@assttyr", SqlDbType.Int).Value = _ayid;
                        cmd.Parameters.Add("@OriginalRevised", _originalRevised);
                        cmd.Parameters.Add("@type", type);
                        cmd.Parameters.Add("@val", val);

                    }

                    int i = cmd.ExecuteNonQuery();

                    conn.Close();

                }
                catch (SqlCeException ex)
                {
                    MessageBox.Show(ex.Message);
                    conn.Close();
                    throw ex;
                }

            }
            else
            {
                MessageBox.Show("Connection Failed");
            }
            // The caller shows its "Added" or "Updated" message whenever this returns true.
            return true;
        }







        /// <summary>
        /// Checks the grids in a fixed order. The first grid that has an error message switches the
        /// tab control to that grid's page (index 1, 3, 4, 5 or 6) and the method returns false.
        /// The investments grid is checked only when it has rows.
        /// </summary>
        bool check_gv_validations()
        {
            if (errorProvider1.GetError(gv_Section11_cdtl) != "") { tabControl1.SelectedIndex = 1; return false; }
            if (errorProvider1.GetError(gv_propertyLentDtl) != "") { tabControl1.SelectedIndex = 3; return false; }
            if (errorProvider1.GetError(gv_propertyMadeDtls) != "") { tabControl1.SelectedIndex = 3; return false; }
            if (errorProvider1.GetError(gv_paymentMadeDtl) != "") { tabControl1.SelectedIndex = 3; return false; }
            if (errorProvider1.GetError(gv_ServiceTrustDtls) != "") { tabControl1.SelectedIndex = 4; return false; }
            if (errorProvider1.GetError(gv_ShareSecrty) != "") { tabControl1.SelectedIndex = 4; return false; }
            if (errorProvider1.GetError(gv_ShareSecrtyBhalf) != "") { tabControl1.SelectedIndex = 4; return false; }
            if (errorProvider1.GetError(gv_IncomePrprtyDivrt) != "") { tabControl1.SelectedIndex = 5; return false; }
            if (errorProvider1.GetError(gv_IncomePrprty) != "") { tabControl1.SelectedIndex = 5; return false; }
            if (gv_InvstmtHeld.RowCount > 0 && errorProvider1.GetError(gv_InvstmtHeld) != "") { tabControl1.SelectedIndex = 6; return false; }
            return true;
        }


        /// <summary>
        /// A visible grid with no rows is marked "This field must contain Rows" and the method
        /// returns true. A hidden or non-empty grid has its mark cleared and the method returns
        /// false. The Validated handlers call it only to update errorProvider1.
        /// </summary>
        bool gv_cell_validating(DataGridView gv, EventArgs e)
        {
            if (gv.RowCount < 1 && gv.Visible)
            {
                errorProvider1.SetError(gv, "This field must contain Rows");
                return true;
            }
            errorProvider1.SetError(gv, "");
            return false;
        }

        /// <summary>
        /// Columns 0 to p-1 must be filled in. With p = 4, a blank in columns 0 to 3 sets the
        /// grid's error and cancels the edit, which keeps the user in that cell. Columns from p
        /// onward are never checked.
        /// </summary>
        void CheckNullInGv(DataGridView gv, DataGridViewCellValidatingEventArgs e, int p)
        {
            for (int i = 0; i < p; i++)
            {
                if (e.ColumnIndex == i)
                {
                    if (e.FormattedValue.ToString().Trim() == "")
                    {
                        errorProvider1.SetError(gv, "Fields must contain text");
                        e.Cancel = true;
                        return;
                    }
                    // Reached only when the edited cell is in a required column and is not blank,
                    // so the grid's error is cleared at that point.
                    errorProvider1.SetError(gv, "");
                }
            }
        }

        /// <summary>
        /// Each grid is checked for rows when focus leaves it. This keeps a stale "must contain
        /// Rows" mark from blocking check_gv_validations once rows are added.
        /// </summary>
        private void gv_Section11_cdtl_Validated(object sender, EventArgs e)
        {
            gv_cell_validating(gv_Section11_cdtl, e);
        }

        private void gv_propertyLentDtl_Validated(object sender, EventArgs e)
        {
            gv_cell_validating(gv_propertyLentDtl, e);
        }

        private void gv_propertyMadeDtls_Validated(object sender, EventArgs e)
        {
            gv_cell_validating(gv_propertyMadeDtls, e);
        }

        private void gv_paymentMadeDtl_Validated(object sender, EventArgs e)
        {
            gv_cell_validating(gv_paymentMadeDtl, e);
        }

        private void gv_ServiceTrustDtls_Validated(object sender, EventArgs e)
        {
            gv_cell_validating(gv_ServiceTrustDtls, e);
        }

        private void gv_ShareSecrty_Validated(object sender, EventArgs e)
        {
            gv_cell_validating(gv_ShareSecrty, e);
        }

        private void gv_ShareSecrtyBhalf_Validated(object sender, EventArgs e)
        {
            gv_cell_validating(gv_ShareSecrtyBhalf, e);
        }

        private void gv_IncomePrprtyDivrt_Validated(object sender, EventArgs e)
        {
            gv_cell_validating(gv_IncomePrprtyDivrt, e);
        }

        private void gv_IncomePrprty_Validated(object sender, EventArgs e)
        {
            gv_cell_validating(gv_IncomePrprty, e);
        }

        private void gv_InvstmtHeld_Validated(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Both columns (details and amount) are required in this grid.
        /// </summary>
        private void gv_Section11_cdtl_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            CheckNullInGv(gv_Section11_cdtl, e, 2);
        }
        /// <summary>
        /// All four lent-property columns are required: remarks, amount, rate and security.
        /// </summary>
        private void gv_propertyLentDtl_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            CheckNullInGv(gv_propertyLentDtl, e, 4);
        }
        private void gv_propertyMadeDtls_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            CheckNullInGv(gv_propertyMadeDtls, e, 2);
        }
        private void gv_paymentMadeDtl_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            CheckNullInGv(gv_paymentMadeDtl, e, 2);
        }
        private void gv_ServiceTrustDtls_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // Only the first two columns, name and amount, are required here, even though
            // GetFinalObject also reads a third column from this grid.
            CheckNullInGv(gv_ServiceTrustDtls, e, 2);
        }
        private void gv_ShareSecrty_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            CheckNullInGv(gv_ShareSecrty, e, 2);
        }
    }
}
