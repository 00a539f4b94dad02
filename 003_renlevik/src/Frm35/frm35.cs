/*
 * Collects an income-tax appeal from a tabbed form, checks its required fields and writes each
 * section to storage through its own repository. Saving has two phases: every field's validation
 * handler sets or clears an ErrorProvider message, then check_validations reads those messages in
 * tab order and shows the first tab that still has an error. Only after that do the Set methods
 * copy control values into the form's entity fields and write them, one Save per step, in a fixed
 * order. Grid rows for tax payments, section 195 deposits, grounds and fees are kept in lists and
 * upserted by Id, while the grid CellClick and delete handlers share _rowid and _id to remove
 * single rows. SaveAndAutomate reloads the appeal by _oid and hands it to a background automation
 * task.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using renlevik.Form35DAL;

namespace renlevik.Frm35
{
    public partial class Frm35 : Form
    {
        /// <summary>
        /// Copies the tax-paid answers into _detailsOfTaxPaid and writes it. It then matches the
        /// rows in _taxpaymntList to the ddPoint9 answer: on "Y" every listed row is upserted, and
        /// on any other answer every listed row is hard-deleted.
        /// </summary>
        private void SetDetailsOfTaxPaid()
        {
            try
            {
                // Stamps the parent OrderId on every save, so the record stays tied to the appeal
                // held in _appealInformation.
                _detailsOfTaxPaid.OrderId = _appealInformation.OrderId;
                _detailsOfTaxPaid.WhetherReturnFiled = ddPoint8.SelectedValue.ToString();
                // Acknowledgement number, filing date and total tax are copied only when a return
                // was filed. For any other answer these fields keep whatever values they already
                // held.
                if (_detailsOfTaxPaid.WhetherReturnFiled == "Y")
                {
                    _detailsOfTaxPaid.AckNo = txtAckNoPoint8.Text;
                    _detailsOfTaxPaid.DateOfFiling = txtDatePoint8b.Text;
                    _detailsOfTaxPaid.TotalTaxPaid = txtTotalTaxPoint8c.Text;
                }
                // WhetherNoReturnFiled is always copied, and it alone decides below whether the
                // payment rows are kept or deleted.
                _detailsOfTaxPaid.WhetherNoReturnFiled = ddPoint9.SelectedValue.ToString();
                // Id 0 marks a record that has never been stored, so it is inserted; any other Id
                // is treated as an existing row and updated.
                if (_detailsOfTaxPaid.Id == 0)
                {
                    _detailsOfTaxPaidContext.Insert(_detailsOfTaxPaid);
                }
                else
                {
                    _detailsOfTaxPaidContext.Update(_detailsOfTaxPaid);
                }
                // The parent record is saved before the payment rows, and each goes through its
                // own repository.
                _detailsOfTaxPaidContext.Save();
                if (_detailsOfTaxPaid.WhetherNoReturnFiled == "Y")
                {
                    // Rows are written only while the grid shows at least one row. When the grid
                    // is empty nothing is written and RefreshGridPoint9 is not called.
                    if (gvPoint9.RowCount > 0)
                    {
                        foreach (var tp in _taxpaymntList)
                        {
                            TaxPayment entry = tp;
                            // A row whose Id converts to 1 or more is already stored and is
                            // updated. Id 0 means a row that was added in the grid and has not
                            // been stored yet.
                            if (Convert.ToInt32(entry.Id) > 0)
                            {
                                // Count is cleared to 0 before every write, for updated and
                                // inserted rows alike.
                                entry.Count = 0;
                                _taxPaymentContext.Update(entry);
                            }
                            else
                            {
                                entry.Count = 0;
                                // New rows get the appeal's OrderId only here, at insert time;
                                // updated rows keep the OrderId they were stored with.
                                entry.OrderId = _appealInformation.OrderId;
                                _taxPaymentContext.Insert(entry);
                                
                            }
                            // Save runs once per row inside the loop, so each row is written
                            // before the next one is handled.
                            _taxPaymentContext.Save();
                        }
                        RefreshGridPoint9();
                    } 
                }
                else
                {
                    // For any answer other than "Y", every row in the list is passed to HardDelete
                    // by its Id, including rows the grid still shows.
                    if (_taxpaymntList.Count > 0)
                    {
                         foreach (var tp in _taxpaymntList)
                        {
                            TaxPayment entry = tp;
                            _taxPaymentContext.HardDelete(entry.Id);
                         }
                        _taxPaymentContext.Save();
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Keeps or clears the section 195 deposit rows in _taxUnder195List according to ddSection.
        /// When its value is "195", every listed row is upserted by Id with the appeal's OrderId;
        /// otherwise every listed row is hard-deleted. Unlike SetDetailsOfTaxPaid, there is no
        /// parent record to save first.
        /// </summary>
        private void SetTaxDepositedUnder195()
        {
            try
            {
                
                // The test compares the combo's SelectedValue text, so only the exact value "195"
                // keeps the rows. Any other section value, such as "194", falls through to the
                // delete branch.
                if (ddSection.SelectedValue.ToString() == "195")
                {
                    // Rows are written only while the grid shows at least one row.
                    if (gvPoint10.RowCount > 0)
                    {
                        foreach (var tp in _taxUnder195List)
                        {
                            TaxDepositedUnder195 entry = tp;
                            // This follows the same upsert rule as the tax-payment rows: Id above
                            // 0 updates, Id 0 inserts with the appeal's OrderId, and Count is
                            // zeroed in both cases.
                            if (Convert.ToInt32(entry.Id) > 0)
                            {
                                entry.Count = 0;
                                _taxDepositedUnder195Context.Update(entry);
                            }
                            else
                            {
                                entry.Count = 0;
                                entry.OrderId = _appealInformation.OrderId;
                                _taxDepositedUnder195Context.Insert(entry);

                            }
                            _taxDepositedUnder195Context.Save();
                        }
                        RefreshGridPoint10();
                    }
                }
                else
                {
                    // Any section other than 195 removes every listed deposit row from storage by
                    // Id.
                    if (_taxUnder195List.Count > 0)
                    {
                        foreach (var tp in _taxUnder195List)
                        {
                            TaxDepositedUnder195 entry = tp;
                            _taxDepositedUnder195Context.HardDelete(entry.Id);
                        }
                        _taxDepositedUnder195Context.Save();
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Saves the statement of facts first and the grounds of appeal second. The facts record is
        /// inserted or updated by its Id before any grounds are written. The grounds in _groundList
        /// are upserted one by one whenever the grid has rows, whatever the ddPoint12 answer is.
        /// </summary>
        private void SetStatementOfFacts()
        {
            try
            {
                _stf.OrderId = _appealInformation.OrderId;
                _stf.FactsInBrief = txtFactsofTheCase.Text;
                _stf.ListOfDocumentryEvidence = txtListOfDocumentary.Text;
                _stf.WhetherAnyOtherDocEvidence = ddPoint12.SelectedValue.ToString();
                // The other-evidence list is kept only for a "Y" answer. Any other answer stores
                // an empty string, so text typed earlier is not saved alongside a different
                // answer.
                if (_stf.WhetherAnyOtherDocEvidence == "Y")
                {
                    _stf.OtherDocEvidenceList = txtIfReplyPoint12.Text;
                }
                else
                {
                    _stf.OtherDocEvidenceList = "";
                }
              
                // Id 0 inserts and any other Id updates, the same rule as the tax-paid record.
                if (_stf.Id == 0)
                {
                    _statementOfFactsContext.Insert(_stf);
                }
                else
                {
                    _statementOfFactsContext.Update(_stf);
                }
                _statementOfFactsContext.Save();

                // Unlike the tax-payment and section 195 rows, grounds are never deleted here; an
                // empty grid leaves stored grounds untouched.
                if (gvPoint13.RowCount > 0)
                    {
                        foreach (var tp in _groundList)
                        {
                            GroundsOfAppeal entry = tp;
                            // Rows with Id above 0 are updated and rows with Id 0 are inserted
                            // with the appeal's OrderId. Count is zeroed before each write.
                            if (Convert.ToInt32(entry.Id) > 0)
                            {
                                entry.Count = 0;
                                _groundsOfAppealContext.Update(entry);
                            }
                            else
                            {
                                entry.Count = 0;
                                entry.OrderId = _appealInformation.OrderId;
                                _groundsOfAppealContext.Insert(entry);

                            }
                            _groundsOfAppealContext.Save();
                        }
                        RefreshGridPoint13();
                    }
                
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Saves the appeal-fee rows and the filing details with the second address. The fee rows
        /// in _detailsOfAppealFeeList are upserted and saved first. The address and contact fields
        /// are then copied into _appealFDetail, and that record is saved last.
        /// </summary>
        private void SetAppealFilingDetails()
        {
            try
            {
                _appealFDetail.OrderId = _appealInformation.OrderId;
                _appealFDetail.WhetherDelayFilingAppeal = ddPoint14.SelectedValue.ToString();
                // Grounds for condonation are kept only when ddPoint14 is "Y" and are blanked
                // otherwise, the same pattern as the other-evidence list.
                if(_appealFDetail.WhetherDelayFilingAppeal == "Y")
                    _appealFDetail.GroundsOfCondonationDelay = txtPoint15.Text;
                else
                     _appealFDetail.GroundsOfCondonationDelay ="";
                // Fee rows are written whenever the grid has rows. There is no yes/no gate and no
                // delete branch.
                if (gvPoint16.RowCount > 0)
                {
                    foreach (var tp in _detailsOfAppealFeeList)
                    {
                        DetailsOfAppealFee entry = tp;
                        // Same upsert rule as the other grids: Id above 0 updates, Id 0 inserts
                        // with the appeal's OrderId, and Count is zeroed first.
                        if (Convert.ToInt32(entry.Id) > 0)
                        {
                            entry.Count = 0;
                            _detailsOfAppealFeeContext.Update(entry);
                        }
                        else
                        {
                            entry.Count = 0;
                            entry.OrderId = _appealInformation.OrderId;
                            _detailsOfAppealFeeContext.Insert(entry);

                        }
                        _detailsOfAppealFeeContext.Save();
                    }
                    RefreshGridPoint16();
                }
                // Address fields are copied as raw text with no trimming or format check here. Any
                // required-field check on them comes from the TxtEmpty handlers that SaveOnly
                // runs.
                _appealFDetail.FlatNo = txtAddress2Add1.Text;
                _appealFDetail.NameOfPremises = txtAddress2Add2.Text;
                _appealFDetail.Road = txtAddress2Add3.Text;
                _appealFDetail.Area = txtAddress2Add4.Text;
                _appealFDetail.City = txtAddress2City.Text;
                // State and country come from combo SelectedValue, so the stored value is the
                // combo's value member rather than its display text.
                _appealFDetail.State = ddAddress2State.SelectedValue.ToString();
                _appealFDetail.Country = txtAddress2Country.SelectedValue.ToString();
                _appealFDetail.Pincode = txtAddress2Pin.Text;
                _appealFDetail.MobileNo = txtAddress2Mobile.Text;
                _appealFDetail.Email = txtAddress2Email.Text;
                // Unlike the other records, insert or update is chosen by the form-level _existing
                // flag instead of by Id. That flag must match whether a filing-details row is
                // already stored; whenever it is false this path inserts.
                if (!_existing)
                {
                    _appealFilingDetailContext.Insert(_appealFDetail);
                }
                else
                {
                    _appealFilingDetailContext.Update(_appealFDetail);
                }
                _appealFilingDetailContext.Save();
                
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Sets or clears the required-field error on a text box. Text that is empty or only
        /// whitespace gets the message, and anything else clears it. The error text left on
        /// errorProvider1 is what check_validations reads later.
        /// </summary>
        private void TxtEmpty(TextBox txt)
        {
            this.errorProvider1.SetError(txt, (txt.Text.Trim() == string.Empty) ? "This field must contain text" : "");
        }

        /// <summary>
        /// Masked boxes show literal characters and prompt characters even when nothing is typed,
        /// so spaces, underscores and slashes are trimmed before the empty test. A blank date mask
        /// such as "__/__/____" trims to "" and is flagged, while "05/__/____" trims to "05" and
        /// passes.
        /// </summary>
        private void TxtEmpty(MaskedTextBox txt)
        {
            if (txt.Text.Trim(' ', '_', '/') == string.Empty)
            {
                this.errorProvider1.SetError(txt, "This field must contain text");
            }
            else
            {
                this.errorProvider1.SetError(txt, "");
            }
        }

        /// <summary>
        /// A combo box counts as empty when its SelectedValue reads "-1", which this check treats
        /// as no selection. Any other value clears the error.
        /// </summary>
        private void TxtEmpty(ComboBox txt)
        {
            this.errorProvider1.SetError(txt, (txt.SelectedValue.ToString() == "-1") ? "This field must contain text" : "");
        }

        /// <summary>
        /// Each _Validated handler below runs one TxtEmpty check for one control. They fire when
        /// focus leaves the control, and SaveOnly also calls them directly with null event args.
        /// That way every required field gets its error state even if the user never visited it.
        /// </summary>
        private void txtlastName_Validated(object sender, EventArgs e)
        {
            TxtEmpty(this.txtlastName);

        }

        private void txtPan_Validated(object sender, EventArgs e)
        {
            TxtEmpty(this.txtPan);
        }

        private void txtAdd1_Validated(object sender, EventArgs e)
        {
            TxtEmpty(this.txtAdd1);
        }

        private void txtCity_Validated(object sender, EventArgs e)
        {
            TxtEmpty(this.txtCity);
        }

        private void txtPincode_Validated(object sender, EventArgs e)
        {
            TxtEmpty(this.txtPincode);
        }

        private void txtMobile_Validated(object sender, EventArgs e)
        {
            TxtEmpty(this.txtMobile);
        }

        private void txtEmail_Validated(object sender, EventArgs e)
        {
            TxtEmpty(this.txtEmail);
        }

        private void txtAdd4_Validated(object sender, EventArgs e)
        {
            TxtEmpty(this.txtAdd4);
        }

        private void ddWhetherNotices_Validated(object sender, EventArgs e)
        {
            TxtEmpty(this.ddWhetherNotices);
        }

        private void txtDateOfOrder_Validated(object sender, EventArgs e)
        {
            TxtEmpty(this.txtDateOfOrder);
        }

        private void txtDateOfService_Validated(object sender, EventArgs e)
        {
            TxtEmpty(this.txtDateOfService);
        }

        private void ddSection_Validated(object sender, EventArgs e)
        {
            TxtEmpty(this.ddSection);
        }

        private void txtIncomeTaxAuthority_Validated_1(object sender, EventArgs e)
        {
            TxtEmpty(this.txtIncomeTaxAuthority);
        }

        private void txtCommissionerAppeal_Validated(object sender, EventArgs e)
        {
            TxtEmpty(this.txtCommissionerAppeal);
        }

        /// <summary>
        /// ddWhetherAppealPoint4 decides whether the Point4 fields count. Their handlers still set
        /// errors on focus loss, but SaveOnly and check_validations consult those fields only when
        /// the value is "Y".
        /// </summary>
        private void ddWhetherAppealPoint4_Validated(object sender, EventArgs e)
        {
            TxtEmpty(this.ddWhetherAppealPoint4);
        }

        private void txtDateOfFilingAppeal_Validated(object sender, EventArgs e)
        {
            TxtEmpty(this.txtDateOfFilingAppeal);
        }

        private void ddYear_Validated(object sender, EventArgs e)
        {
            TxtEmpty(this.ddYear);
        }

        private void txtIncomeTaxAuthPoint4_Validated(object sender, EventArgs e)
        {
            TxtEmpty(this.txtIncomeTaxAuthPoint4);
        }

        private void ddSectionPoint4_Validated(object sender, EventArgs e)
        {
            TxtEmpty(this.ddSectionPoint4);
        }

        private void txtDateOfOrderPoint4_Validated(object sender, EventArgs e)
        {
            TxtEmpty(this.txtDateOfOrderPoint4);
        }

        private void txtAppealNo_Validated(object sender, EventArgs e)
        {
            TxtEmpty(this.txtAppealNo);
        }

        private void ddAsstYearOrFinanYear_Validated(object sender, EventArgs e)
        {
            TxtEmpty(this.ddAsstYearOrFinanYear);
        }

        private void ddPoint6_Validated(object sender, EventArgs e)
        {
            TxtEmpty(this.ddPoint6);
        }

        private void ddPoint7_Validated(object sender, EventArgs e)
        {
            TxtEmpty(this.ddPoint7);
        }

        private void ddPoint8_Validated(object sender, EventArgs e)
        {
            TxtEmpty(this.ddPoint8);
        }

        private void ddPoint9_Validated(object sender, EventArgs e)
        {
            TxtEmpty(this.ddPoint9);
        }

        private void txtFactsofTheCase_Validated(object sender, EventArgs e)
        {
            TxtEmpty(this.txtFactsofTheCase);
        }

        private void ddPoint12_Validated(object sender, EventArgs e)
        {
            TxtEmpty(this.ddPoint12);
        }

        private void ddPoint14_Validated(object sender, EventArgs e)
        {
            TxtEmpty(this.ddPoint14);
        }

        private void txtAddress2Add1_Validated(object sender, EventArgs e)
        {
            TxtEmpty(this.txtAddress2Add1);
        }

        private void txtAddress2Add4_Validated(object sender, EventArgs e)
        {
            TxtEmpty(this.txtAddress2Add4);
        }

        private void txtAddress2City_Validated(object sender, EventArgs e)
        {
            TxtEmpty(this.txtAddress2City);
        }

        private void txtAddress2Pin_Validated(object sender, EventArgs e)
        {
            TxtEmpty(this.txtAddress2Pin);
        }

        private void txtAddress2Mobile_Validated(object sender, EventArgs e)
        {
            TxtEmpty(this.txtAddress2Mobile);
        }

        private void txtAddress2Email_Validated(object sender, EventArgs e)
        {
            TxtEmpty(this.txtAddress2Email);
        }

        private void txtPlace_Validated(object sender, EventArgs e)
        {
            TxtEmpty(this.txtPlace);
        }

        private void txtAppellantName_Validated(object sender, EventArgs e)
        {
            TxtEmpty(this.txtAppellantName);
        }

        /// <summary>
        /// Reads back the error text left by the TxtEmpty calls, tab by tab. At the first control
        /// that still has an error, it switches tabControl1 to that control's page and returns
        /// false, so the user lands on the earliest failing tab. It returns true only when no
        /// checked control has error text. _errLoc is updated as each tab is entered, so a failure
        /// is labelled with the tab being checked.
        /// </summary>
        private bool check_validations()
        {
            _errLoc ="Tab2 Check Validation:";
            if (errorProvider1.GetError(this.txtlastName) != "")
            {
                // Page index 0 holds the appellant fields. The checks run in page order, so the
                // earliest page with a problem is the one shown.
                this.tabControl1.SelectedIndex = 0;
                return false;
            }
            else if (errorProvider1.GetError(this.txtPan) != "")
            {
                this.tabControl1.SelectedIndex = 0;
                return false;
            }
            else if (errorProvider1.GetError(this.txtCity) != "")
            {
                this.tabControl1.SelectedIndex = 0;
                return false;
            }
            else if (errorProvider1.GetError(this.txtPincode) != "")
            {
                this.tabControl1.SelectedIndex = 0;
                return false;
            }
            else if (errorProvider1.GetError(this.txtAdd1) != "")
            {
                this.tabControl1.SelectedIndex = 0;
                return false;
            }
            else if (errorProvider1.GetError(this.txtAdd4) != "")
            {
                this.tabControl1.SelectedIndex = 0;
                return false;
            }
            else if (errorProvider1.GetError(this.txtMobile) != "")
            {
                this.tabControl1.SelectedIndex = 0;
                return false;
            }
            else if (errorProvider1.GetError(this.txtEmail) != "")
            {
                this.tabControl1.SelectedIndex = 0;
                return false;
            }
            else if (errorProvider1.GetError(this.ddWhetherNotices) != "")
            {
                this.tabControl1.SelectedIndex = 0;
                return false;
            }
            else
            {
                _errLoc ="Tab3 Check Validation:";
                if (errorProvider1.GetError(this.ddSection) != "")
                {
                    this.tabControl1.SelectedIndex = 1;
                    return false;
                }
                else if (errorProvider1.GetError(this.txtDateOfOrder) != "")
                {
                    this.tabControl1.SelectedIndex = 1;
                    return false;
                }
                else if (errorProvider1.GetError(this.txtDateOfService) != "")
                {
                    this.tabControl1.SelectedIndex = 1;
                    return false;
                }
                else if (errorProvider1.GetError(this.txtIncomeTaxAuthority) != "")
                {
                    this.tabControl1.SelectedIndex = 1;
                    return false;
                }
                else if (errorProvider1.GetError(this.ddWhetherAppealPoint4) != "")
                {
                    this.tabControl1.SelectedIndex = 1;
                    return false;
                }
                else
                {
                    // The Point4 fields are checked only when ddWhetherAppealPoint4 is "Y". With
                    // any other value, errors left on them are ignored and checking moves on.
                    if (ddWhetherAppealPoint4.SelectedValue.ToString() == "Y")
                    {
                        if (errorProvider1.GetError(this.txtCommissionerAppeal) != "")
                        {
                            this.tabControl1.SelectedIndex = 1;
                            return false;
                        }
                        else if (errorProvider1.GetError(this.txtAppealNo) != "")
                        {
                            this.tabControl1.SelectedIndex = 1;
                            return false;
                        }
                        else if (errorProvider1.GetError(this.txtDateOfFilingAppeal) != "")
                        {
                            this.tabControl1.SelectedIndex = 1;
                            return false;
                        }
                        else if (errorProvider1.GetError(this.ddAsstYearOrFinanYear) != "")
                        {
                            this.tabControl1.SelectedIndex = 1;
                            return false;
                        }
                        else if (errorProvider1.GetError(this.ddYear) != "")
                        {
                            this.tabControl1.SelectedIndex = 1;
                            return false;
                        }
                        else if (errorProvider1.GetError(this.txtIncomeTaxAuthPoint4) != "")
                        {
                            this.tabControl1.SelectedIndex = 1;
                            return false;
                        }
                        else if (errorProvider1.GetError(this.ddSectionPoint4) != "")
                        {
                            this.tabControl1.SelectedIndex = 1;
                            return false;
                        }
                        else if (errorProvider1.GetError(this.txtDateOfOrderPoint4) != "")
                        {
                            this.tabControl1.SelectedIndex = 1;
                            return false;
                        }
                        
                    }
                    // This point is reached both after a clean Point4 block and when Point4 is not
                    // "Y", so the later pages are checked either way.
                    _errLoc ="Tab4 Check Validation:";
                    if (errorProvider1.GetError(this.ddPoint6) != "")
                    {
                        this.tabControl1.SelectedIndex = 2;
                        return false;
                    }
                    else if (errorProvider1.GetError(this.ddPoint7) != "")
                    {
                        this.tabControl1.SelectedIndex = 2;
                        return false;
                    }
                    else
                    {
                        _errLoc = "Tab5 Check Validation:";
                        if (errorProvider1.GetError(this.ddPoint8) != "")
                        {
                            this.tabControl1.SelectedIndex = 3;
                            return false;
                        }
                        else if (errorProvider1.GetError(this.ddPoint9) != "")
                        {
                            this.tabControl1.SelectedIndex = 3;
                            return false;
                        }
                        else
                        {
                            _errLoc = "Tab6 Check Validation:";
                            if (errorProvider1.GetError(this.txtFactsofTheCase) != "")
                            {
                                this.tabControl1.SelectedIndex = 4;
                                return false;
                            }
                            else if (errorProvider1.GetError(this.ddPoint12) != "")
                            {
                                this.tabControl1.SelectedIndex = 4;
                                return false;
                            }
                            else
                            {
                                _errLoc = "Tab7 Check Validation:";
                                if (errorProvider1.GetError(this.ddPoint14) != "")
                                {
                                    this.tabControl1.SelectedIndex = 5;
                                    return false;
                                }
                                else if (errorProvider1.GetError(this.txtAddress2Add1) != "")
                                {
                                    this.tabControl1.SelectedIndex = 5;
                                    return false;
                                }
                                else if (errorProvider1.GetError(this.txtAddress2Add4) != "")
                                {
                                    this.tabControl1.SelectedIndex = 5;
                                    return false;
                                }
                                else if (errorProvider1.GetError(this.txtAddress2City) != "")
                                {
                                    this.tabControl1.SelectedIndex = 5;
                                    return false;
                                }
                                else if (errorProvider1.GetError(this.txtAddress2Pin) != "")
                                {
                                    this.tabControl1.SelectedIndex = 5;
                                    return false;
                                }
                                else if (errorProvider1.GetError(this.txtAddress2Mobile) != "")
                                {
                                    this.tabControl1.SelectedIndex = 5;
                                    return false;
                                }
                                else if (errorProvider1.GetError(this.txtAddress2Email) != "")
                                {
                                    this.tabControl1.SelectedIndex = 5;
                                    return false;
                                }
                                else
                                {
                                    // The last branch spans two pages: txtPlace and
                                    // txtAppellantName select index 6, while ddLoginState selects
                                    // index 7.
                                    _errLoc = "Tab8 Check Validation:";
                                    if (errorProvider1.GetError(this.txtPlace) != "")
                                    {
                                        this.tabControl1.SelectedIndex = 6;
                                        return false;
                                    }
                                    else if (errorProvider1.GetError(this.txtAppellantName) != "")
                                    {
                                        this.tabControl1.SelectedIndex = 6;
                                        return false;
                                    }

                                    else if (errorProvider1.GetError(this.ddLoginState) != "")
                                    {
                                        this.tabControl1.SelectedIndex = 7;
                                        return false;
                                    }
                                    else
                                        return true;
                                }

                                

                            }

                        }
                    }

                }
            }
        }
        /// <summary>
        /// Runs the full save and, only when it succeeds, reloads the appeal and starts automation.
        /// The automation runs on a Task so the form stays responsive. This method returns right
        /// away and does not wait for the task.
        /// </summary>
        private void SaveAndAutomate()
        {
            if (SaveOnly())
            {
                // Replaces _appealInformation with the row read by _oid from a newly created
                // repository, and that is the entity Automate receives.
                SetFrm35Object();
                // The lambda reads the _appealInformation field through this when the task runs,
                // not a copy taken at the moment StartNew is called.
                Task.Factory.StartNew(() => new Form35Automation().Automate(_appealInformation));
            }
        }
        /// <summary>
        /// Validates unless validate is false, then saves every section in a fixed order. It
        /// returns true after showing "Data Saved", or false when a required field failed. _errLoc
        /// names the current stage so an entity validation failure reports where it happened. Other
        /// exception types are not caught here and pass to the caller.
        /// </summary>
        private bool SaveOnly(bool validate = true)
        {
            string err = "";
            try
            {

                bool valid = true;
                if (validate)
                {
                    // Every validation handler runs before any error is read, so all required
                    // fields show their errors at once rather than only the first one.
                    _errLoc = "Tab2 Validation:";
                    txtlastName_Validated(this, null);
                    txtPan_Validated(this, null);
                    txtAdd1_Validated(this, null);
                    txtCity_Validated(this, null);
                    txtPincode_Validated(this, null);
                    txtMobile_Validated(this, null);
                    txtEmail_Validated(this, null);
                    txtAdd4_Validated(this, null);
                    ddWhetherNotices_Validated(this, null);

                    _errLoc = "Tab3 Validation:";
                    ddSection_Validated(this, null);
                    txtDateOfOrder_Validated(this, null);
                    txtDateOfService_Validated(this, null);
                    txtIncomeTaxAuthority_Validated_1(this, null);
                    ddWhetherAppealPoint4_Validated(this, null);
                    // Point4 fields are validated only for a "Y" answer, matching the gate in
                    // check_validations.
                    if (ddWhetherAppealPoint4.SelectedValue.ToString() == "Y")
                    {
                        txtCommissionerAppeal_Validated(this, null);
                        txtAppealNo_Validated(this, null);
                        txtDateOfFilingAppeal_Validated(this, null);
                        ddAsstYearOrFinanYear_Validated(this, null);
                        ddYear_Validated(this, null);
                        txtIncomeTaxAuthPoint4_Validated(this, null);
                        ddSectionPoint4_Validated(this, null);
                        txtDateOfOrderPoint4_Validated(this, null);
                    }

                    _errLoc = "Tab4 Validation:";
                    ddPoint6_Validated(this, null);
                    ddPoint7_Validated(this, null);
                    _errLoc = "Tab5 Validation:";
                    ddPoint8_Validated(this, null);
                    ddPoint9_Validated(this, null);
                    _errLoc = "Tab6 Validation:";
                    txtFactsofTheCase_Validated(this, null);
                    ddPoint12_Validated(this, null);
                    _errLoc = "Tab7 Validation:";
                    ddPoint14_Validated(this, null);
                    txtAddress2Add1_Validated(this, null);
                    txtAddress2Add4_Validated(this, null);
                    txtAddress2City_Validated(this, null);
                    txtAddress2Pin_Validated(this, null);
                    txtAddress2Mobile_Validated(this, null);
                    txtAddress2Email_Validated(this, null);
                    txtPlace_Validated(this, null);
                    txtAppellantName_Validated(this, null);
                    ddLoginState_Validated(this, null);
                    _errLoc = "Checking Validation:";
                    // check_validations only reads the errors set above. With validate false this
                    // whole block is skipped and valid stays true, so the save runs without any
                    // required-field checks.
                    valid = check_validations();
                }
                if (valid)
                {
                    // The section setters shown here all copy _appealInformation.OrderId into
                    // their records, so they run after SetAppealInformation in this sequence.
                    _errLoc = "Master Insertion:";
                    SetMasterDetails();
                    _errLoc = "AppealInformation Insertion:";
                    SetAppealInformation();
                    _errLoc = "PendingAppeal Insertion:";
                    SetPendingAppeal();
                    _errLoc = "PendingAppealDetails Insertion:";
                    SetPendingAppealDetails();
                    _errLoc = "DetailsOfTaxPaid Insertion:";
                    SetDetailsOfTaxPaid();
                    _errLoc = "TaxDepositedUnder195 Insertion:";
                    SetTaxDepositedUnder195();
                    _errLoc = "StatementOfFacts Insertion:";
                    SetStatementOfFacts();
                    _errLoc = "AppealFilingDetails Insertion:";
                    SetAppealFilingDetails();
                    _errLoc = "VerificationAndAttachments Insertion:";
                    SetVerificationAndAttachments();
                    MessageBox.Show("Data Saved");
                    return true;
                }
                else
                    return false;
            }
            catch (System.Data.Entity.Validation.DbEntityValidationException ex)
            {
                // Flattens all property messages into one line prefixed with the stage. A failure
                // while saving the statement of facts, for example, gives "StatementOfFacts
                // Insertion::" followed by the messages joined with "; ". The doubled colon comes
                // from _errLoc's own trailing colon.
                err = this._errLoc + ":" + string.Join("; ", ex.EntityValidationErrors
                .SelectMany(x => x.ValidationErrors).Select(x => x.ErrorMessage));
                throw new System.Data.Entity.Validation.DbEntityValidationException(err);
            }
        }
        /// <summary>
        /// Copies the verification fields and the three attachment paths into
        /// _verificationAndAttachment. It inserts the record when its Id is 0 and updates it
        /// otherwise. The paths are the label texts that SelectFile writes, so an unchosen or
        /// oversized file is stored as "-".
        /// </summary>
        private void SetVerificationAndAttachments()
        {
            try
            {
                _verificationAndAttachment.OrderId = _appealInformation.OrderId;
                _verificationAndAttachment.AppellantName = txtAppellantName.Text;
                _verificationAndAttachment.Place = txtPlace.Text;
                _verificationAndAttachment.OrderAppealedFilePath = lblFile1.Text;
                _verificationAndAttachment.NoticeDemandFilePath = lblFile2.Text;
                _verificationAndAttachment.OtherAttachmentFilePath = lblFile3.Text;
                if (_verificationAndAttachment.Id == 0)
                    _verificationAndAttachmentContext.Insert(_verificationAndAttachment);
                else
                    _verificationAndAttachmentContext.Update(_verificationAndAttachment);
                _verificationAndAttachmentContext.Save();
            }
            catch(System.Exception ex)
            {
                throw ex;
            }
        }

        private void btnSelectFile_Click(object sender, EventArgs e)
        {

        }



        /// <summary>
        /// Records which row of the tax-payment grid the delete button will act on. Header clicks
        /// (RowIndex -1) are ignored. Clicking the blank new-row entry only disables the delete
        /// button, since that row holds nothing to delete.
        /// </summary>
        private void gvPoint9_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0)
                return;
            if (gvPoint9.Rows[e.RowIndex].IsNewRow)
            {
                btnDeletePoint9.Enabled = false;
            }
            else
            {
                if (gvPoint9.RowCount > 0 && e.RowIndex >= 0)
                {
                    DataGridViewRow row = this.gvPoint9.Rows[e.RowIndex];
                    // _rowid and _id are shared by all four grids, so they always describe the
                    // last row clicked in whichever grid was clicked last.
                    _rowid = e.RowIndex;
                    _id = 0;
                    // The first cell holds the stored key. Convert.ToInt32 turns a null cell into
                    // 0, which the delete handler reads as a row not yet in the database.
                    _id = Convert.ToInt32(row.Cells[0].Value);
                    btnDeletePoint9.Enabled = true;
                    btnDeletePoint10.Enabled = false;
                    btnDeletePoint13.Enabled = false;
                    btnDeletePoint16.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Deletes the selected tax-payment row. A stored row (_id above 0) is hard-deleted and
        /// saved, then the grid row is removed. Row index 0 is never removed from the grid;
        /// deleting it shows a message instead, so the grid keeps its first row.
        /// </summary>
        private void btnDeletePoint9_Click(object sender, EventArgs e)
        {
            // Only rows with a stored key touch the database. A row added in the grid but never
            // saved has _id 0 and is removed from the grid only.
            if (_id > 0 && _rowid >= 1)
            {
                _taxPaymentContext.HardDelete(_id);
                _taxPaymentContext.Save();
                btnDeletePoint9.Enabled = false;
            }
            // With three rows, for example, selecting the second sets _rowid 1 and removes it,
            // while selecting the first leaves _rowid 0 and only shows the message.
            if (_rowid >= 1)
            {
                gvPoint9.Rows.RemoveAt(_rowid);
                btnDeletePoint9.Enabled = false;
            }
            else
            {
                MessageBox.Show("Gridview must contain 1 Row");
            }
        }

        private void gvPoint9_MouseClick(object sender, MouseEventArgs e)
        {
            

        }

        /// <summary>
        /// Same selection logic as gvPoint9_CellClick, applied to the section 195 grid and its
        /// delete button.
        /// </summary>
        private void gvPoint10_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0)
                return;
            if (gvPoint10.Rows[e.RowIndex].IsNewRow)
            {
                btnDeletePoint10.Enabled = false;
            }
            else
            {
                if (gvPoint10.RowCount > 0 && e.RowIndex >= 0)
                {
                    DataGridViewRow row = this.gvPoint10.Rows[e.RowIndex];
                    _rowid = e.RowIndex;
                    _id = 0;
                    _id = Convert.ToInt32(row.Cells[0].Value);
                    btnDeletePoint10.Enabled = true;
                    btnDeletePoint13.Enabled = false;
                    btnDeletePoint16.Enabled = false;
                    btnDeletePoint9.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Same delete rule as btnDeletePoint9_Click, using the section 195 repository. Stored rows
        /// are removed from storage first, and index 0 stays in the grid.
        /// </summary>
        private void btnDeletePoint10_Click(object sender, EventArgs e)
        {
            if (_id > 0 && _rowid >= 1)
            {
                _taxDepositedUnder195Context.HardDelete(_id);
                _taxDepositedUnder195Context.Save();
                btnDeletePoint10.Enabled = false;
            }
            if (_rowid >= 1)
            {
                gvPoint10.Rows.RemoveAt(_rowid);
                btnDeletePoint10.Enabled = false;
            }
            else
            {
                MessageBox.Show("Gridview must contain 1 Row");
            }
        }

        /// <summary>
        /// Same selection logic as the other grids, applied to the grounds-of-appeal grid.
        /// </summary>
        private void gvPoint13_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0)
                return;
            if (gvPoint13.Rows[e.RowIndex].IsNewRow)
            {
                btnDeletePoint13.Enabled = false;
            }
            else
            {
                if (gvPoint13.RowCount > 0 && e.RowIndex >= 0)
                {
                    DataGridViewRow row = this.gvPoint13.Rows[e.RowIndex];
                    _rowid = e.RowIndex;
                    _id = 0;
                    _id = Convert.ToInt32(row.Cells[0].Value);
                    btnDeletePoint13.Enabled = true;
                    btnDeletePoint10.Enabled = false;
                    btnDeletePoint16.Enabled = false;
                    btnDeletePoint9.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Same delete rule as the other grids, using the grounds repository. A stored ground is
        /// hard-deleted and saved, and the first grid row is never removed.
        /// </summary>
        private void btnDeletePoint13_Click(object sender, EventArgs e)
        {

            if (_id > 0 && _rowid >= 1)
            {
                _groundsOfAppealContext.HardDelete(_id);
                _groundsOfAppealContext.Save();
                btnDeletePoint13.Enabled = false;
            }
            if (_rowid >= 1)
            {
                gvPoint13.Rows.RemoveAt(_rowid);
                btnDeletePoint13.Enabled = false;
            }
            else
            {
                MessageBox.Show("Gridview must contain 1 Row");
            }
        }

        /// <summary>
        /// Same selection logic as the other grids, applied to the appeal-fee grid.
        /// </summary>
        private void gvPoint16_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0)
                return;
            if (gvPoint16.Rows[e.RowIndex].IsNewRow)
            {
                btnDeletePoint16.Enabled = false;
            }
            else
            {
                if (gvPoint16.RowCount > 0 && e.RowIndex >= 0)
                {
                    DataGridViewRow row = this.gvPoint16.Rows[e.RowIndex];
                    _rowid = e.RowIndex;
                    _id = 0;
                    _id = Convert.ToInt32(row.Cells[0].Value);
                    btnDeletePoint16.Enabled = true;
                    btnDeletePoint10.Enabled = false;
                    btnDeletePoint13.Enabled = false;
                    btnDeletePoint9.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Same delete rule as the other grids, using the appeal-fee repository; row index 0 stays
        /// in the grid.
        /// </summary>
        private void btnDeletePoint16_Click(object sender, EventArgs e)
        {
            if (_id > 0 && _rowid >= 1)
            {
                _detailsOfAppealFeeContext.HardDelete(_id);
                _detailsOfAppealFeeContext.Save();
                btnDeletePoint16.Enabled = false;
            }
            if (_rowid >= 1)
            {
                gvPoint16.Rows.RemoveAt(_rowid);
                btnDeletePoint16.Enabled = false;
            }
            else
            {
                MessageBox.Show("Gridview must contain 1 Row");
            }
        }

        /// <summary>
        /// Inserts an AppealInformation, saves it and returns the same object that was passed in.
        /// On an entity validation failure it rebuilds the message with one header line per failing
        /// entity, naming its type and state, followed by one line per property error. It then
        /// rethrows with the original exception as the inner exception.
        /// </summary>
        public AppealInformation InsertAndGetId(AppealInformation obj, bool save = true)
        {
            try
            {
                _appealInformationContext.Insert(obj);
                _appealInformationContext.Save();
                return obj;
            }
            catch (System.Data.Entity.Validation.DbEntityValidationException ex)
            {
                StringBuilder sb = new StringBuilder();
                foreach (var eve in ex.EntityValidationErrors)
                {
                    // For example, an AppealInformation being added with one invalid field yields
                    // a header naming AppealInformation in state Added, followed by a single "-
                    // Property:" line for that field.
                    sb.AppendLine(string.Format("Entity of type \"{0}\" in state \"{1}\" has the following validation errors:", eve.Entry.Entity.GetType().Name, eve.Entry.State));
                    foreach (var ve in eve.ValidationErrors)
                    {
                        sb.AppendLine(string.Format("- Property: \"{0}\", Error: \"{1}\"", ve.PropertyName, ve.ErrorMessage));
                    }
                }
                throw new System.Data.Entity.Validation.DbEntityValidationException(sb.ToString(), ex);
            }
        }
        /// <summary>
        /// Runs a validated save and ignores the true or false result. SaveOnly already shows "Data
        /// Saved" on success and moves to the failing tab otherwise.
        /// </summary>
        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.SaveOnly();
        }
        private void saveAutomateToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.SaveAndAutomate();
        }

        /// <summary>
        /// Recreates the appeal repository and loads the appeal whose OrderId equals _oid,
        /// replacing _appealInformation.
        /// </summary>
        private void SetFrm35Object()
        {
            this._appealInformationContext = new Teldelix35Repository<AppealInformation>();
            this._appealInformation = this._appealInformationContext.FirstOrDefault(d => d.OrderId == _oid);
        }

        /// <summary>
        /// Closing this form ends the whole process with exit code 0, which also stops any
        /// automation task still running in it.
        /// </summary>
        private void Frm35_FormClosed(object sender, FormClosedEventArgs e)
        {
            Environment.Exit(0);
        }

        /// <summary>
        /// Lets the user pick a PDF or ZIP file and writes its full path into lbl. The label gets
        /// "-" instead when the dialog is cancelled or the file is too large. The label text is
        /// what SetVerificationAndAttachments stores.
        /// </summary>
        private void SelectFile(Label lbl)
        {
            // Two filter entries, each accepting lower-case and upper-case extensions.
            openFileDialog1.Filter = "Pdf (*.pdf)|*.pdf;*.PDF|Zip (*.zip)|*.zip;*.ZIP";
            openFileDialog1.CheckFileExists = true;
            DialogResult result = openFileDialog1.ShowDialog();
            if (result == DialogResult.OK)
            {
                long filesize = new FileInfo(openFileDialog1.FileName).Length;
                // Size is converted to whole kilobytes by integer division and compared with 5120,
                // which is 5 MB. A file of 5,243,903 bytes gives 5120 and is accepted, while
                // 5,243,904 bytes gives 5121 and is rejected.
                long fsize = filesize / 1024;
                if (fsize <= 5120)
                    lbl.Text = openFileDialog1.FileName;
                else
                {
                    // "-" is the placeholder for no file. It also replaces any path chosen earlier
                    // for this label.
                    lbl.Text = "-";
                    MessageBox.Show("File should not exceed 5 Mb");
                }
            }
            else
                lbl.Text = "-";

        }

        /// <summary>
        /// Fills lblFile1, whose text is saved as the path of the order being appealed.
        /// </summary>
        private void btnSelFile1_Click(object sender, EventArgs e)
        {
            SelectFile(lblFile1);
        }
    }
}
