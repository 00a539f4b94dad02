/*
 * Event handlers for the form's input checks, its save buttons and its dropdown links. Text boxes
 * and grid rows are checked in Validating events: a failed check sets Cancel, which keeps focus on
 * the control, and most checks also show a message box. Some handlers link dropdowns to each
 * other: point 7 decides which of the point 6 and point 7 panels can be edited, and the assessment
 * year and financial year lists are kept one year apart. Saving goes through SaveOnly or
 * SaveAndAutomate. Closing the form asks first whether to save.
 */
using System;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Data.OleDb;
using Newtonsoft.Json;
using Chilkat;
using System.Security.Cryptography;
using System.Globalization;
using System.Text.RegularExpressions;

namespace renlevik.Frm35
{
    public partial class Frm35 : Form
    {
        private void btnSelFile2_Click(object sender, EventArgs e)
        {
            SelectFile(lblFile2);
        }

        private void btnSelFile3_Click(object sender, EventArgs e)
        {
            SelectFile(lblFile3);
        }

        private void btnCopyFromPerInfo_Click(object sender, EventArgs e)
        {
            // Copies each personal-info address field into the second address block. State and
            // country are copied by SelectedValue rather than by text.
            txtAddress2Add1.Text = txtAdd1.Text;
            txtAddress2Add2.Text = txtAdd2.Text;
            txtAddress2Add3.Text = txtAdd3.Text;
            txtAddress2Add4.Text = txtAdd4.Text;
            txtAddress2City.Text = txtCity.Text;
            ddAddress2State.SelectedValue = ddState.SelectedValue;
            txtAddress2Country.SelectedValue = ddCountry.SelectedValue;
            txtAddress2Pin.Text = txtPincode.Text;
            txtAddress2Mobile.Text = txtMobile.Text;
            txtAddress2Email.Text = txtEmail.Text;
        }

        /// <summary>
        /// Empty text passes, so these fields are optional; any other length must equal len
        /// exactly. For example, the pincode "56001" has 5 characters against len 6, so it fails,
        /// the message is shown and focus stays in the box.
        /// </summary>
        private void ValidateFixedLength(MaskedTextBox txtbox,int len, System.ComponentModel.CancelEventArgs e)
        {
            if (txtbox.Text.Length != len && txtbox.Text.Length != 0)
            {
                MessageBox.Show("Value length should be " + len + " Characters.");
                e.Cancel = true;
            }
        }

        private void ValidateDateFormat(MaskedTextBox txtBox, System.ComponentModel.CancelEventArgs e)
        {
            DateTime dateTime;
           
            // The format is exact and uses the invariant culture: "05/03/2021" reads as 5 March,
            // but "5/3/2021" fails because dd and MM need two digits. Empty text also fails, so
            // unlike the fixed-length check, a date box cannot be left blank.
            if (!(DateTime.TryParseExact(txtBox.Text, "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out dateTime)))
            {
                MessageBox.Show("Invalid date format.Input data in (dd/MM/yyyy) format");
                e.Cancel = true;
            }
        }

        private bool ValidateIsNumeric(string val)
        {
            // Null or empty counts as valid, so the field is optional. Otherwise only 1 to 14
            // plain digits pass, so "1,000", "12.5", "-5" and any 15-digit amount are rejected.
            if(string.IsNullOrEmpty(val)) 
                return true;

            return Regex.IsMatch(val, "^[0-9]{1,14}$");
        }

        private void txtPan_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ValidateFixedLength(sender as MaskedTextBox, 10, e);
        }

        private void txtTan_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ValidateFixedLength(sender as MaskedTextBox, 10, e);
        }

        private void txtPincode_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ValidateFixedLength(sender as MaskedTextBox, 6, e);
        }

        private void txtMobile_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ValidateFixedLength(sender as MaskedTextBox, 10, e);
        }

        private void txtDateOfOrder_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ValidateDateFormat(sender as MaskedTextBox, e);
        }

        private void txtDateOfService_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ValidateDateFormat(sender as MaskedTextBox, e);
        }

        private void txtDatePoint8b_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ValidateDateFormat(sender as MaskedTextBox, e);
        }

        private void gvPoint9_RowValidating(object sender, DataGridViewCellCancelEventArgs e)
        {
            // A row whose sno cell is empty counts as blank: its edit is cancelled and the row is
            // accepted without checking the other cells.
            if (string.IsNullOrEmpty(gvPoint9.Rows[e.RowIndex].Cells["sno"].EditedFormattedValue.ToString()))
            {
                gvPoint9.CancelEdit();
                return;
            }

            var bsrCode = gvPoint9.Rows[e.RowIndex].Cells["bsrcode"].EditedFormattedValue.ToString();
            
            // The BSR code must be exactly seven digits. The date is checked only after the code
            // passes, so one attempt shows at most one message.
            if (!Regex.IsMatch(bsrCode, "^[0-9]{7}$"))
            {
                MessageBox.Show("BsrCode is invalid.");
                e.Cancel = true;
            }
            else
            {
                var dopValue = gvPoint9.Rows[e.RowIndex].Cells["dop"].EditedFormattedValue.ToString();
                DateTime dateOfPay;

                if (!(DateTime.TryParseExact(dopValue, "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out dateOfPay)))
                {
                    MessageBox.Show("Invalid date format.Input data in (dd/MM/yyyy) format");
                    e.Cancel = true;
                }      
            }
        }

        private void gvPoint10_RowValidating(object sender, DataGridViewCellCancelEventArgs e)
        {
            // Same checks as point 9 but with no sno test, so every row that gets validated must
            // hold a seven-digit code and a dd/MM/yyyy date.
            var bsrCode = gvPoint10.Rows[e.RowIndex].Cells["bsrcodeP10"].EditedFormattedValue.ToString();

            if (!Regex.IsMatch(bsrCode, "^[0-9]{7}$"))
            {
                MessageBox.Show("BsrCode is invalid.");
                e.Cancel = true;
            }
            else
            {
                var dopValue = gvPoint10.Rows[e.RowIndex].Cells["dopP10"].EditedFormattedValue.ToString();
                DateTime dateOfPay;

                if (!(DateTime.TryParseExact(dopValue, "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out dateOfPay)))
                {
                    MessageBox.Show("Invalid date format.Input data in (dd/MM/yyyy) format");
                    e.Cancel = true;
                }
            }
        }

        private void gvPoint16_RowValidating(object sender, DataGridViewCellCancelEventArgs e)
        {
            // Same checks as point 10, on this grid's P16 columns.
            var bsrCode = gvPoint16.Rows[e.RowIndex].Cells["bsrcodeP16"].EditedFormattedValue.ToString();

            if (!Regex.IsMatch(bsrCode, "^[0-9]{7}$"))
            {
                MessageBox.Show("BsrCode is invalid.");
                e.Cancel = true;
            }
            else
            {
                var dopValue = gvPoint16.Rows[e.RowIndex].Cells["dopP16"].EditedFormattedValue.ToString();
                DateTime dateOfPay;

                if (!(DateTime.TryParseExact(dopValue, "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out dateOfPay)))
                {
                    MessageBox.Show("Invalid date format.Input data in (dd/MM/yyyy) format");
                    e.Cancel = true;
                }
            }
        }

        private void txtAmtIncPoint6a_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cancels focus change without showing any message when the text is not 1 to 14
            // digits.
            e.Cancel = !ValidateIsNumeric((sender as TextBox).Text);
        }

        private void txtTotalAdditionPoint6b_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = !ValidateIsNumeric((sender as TextBox).Text);
        }

        private void txtInCasePoint6c_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = !ValidateIsNumeric((sender as TextBox).Text);
        }

        private void txtAdditionalLoss_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = !ValidateIsNumeric((sender as TextBox).Text);
        }

        private void txtAmtDisputedDemand_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = !ValidateIsNumeric((sender as TextBox).Text);
        }

        private void txtAmtPoint7a_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = !ValidateIsNumeric((sender as TextBox).Text);
        }

        private void txtAmtPoint7b_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = !ValidateIsNumeric((sender as TextBox).Text);
        }

        private void btnSave_Click_1(object sender, EventArgs e)
        {
            // The Save button passes true to SaveOnly; the closing handler passes false.
            SaveOnly(true);
        }

        private void btnSaveAuto_Click(object sender, EventArgs e)
        {
            SaveAndAutomate();
        }

        private void Frm35_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancel keeps the form open. Yes saves first and keeps the form open with the error
            // text if SaveOnly throws. No closes without saving.
            var result = MessageBox.Show("Do you want to save changes before exiting?", "Alert!!!", MessageBoxButtons.YesNoCancel);

            if (result == DialogResult.Cancel)
            {
                e.Cancel = true;
                return;
            }
            else if (result == DialogResult.Yes)
            {
                try
                {
                    SaveOnly(false);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    e.Cancel = true;
                    return;
                }
            }

            // Reached on No, or on Yes when the save succeeded.
            e.Cancel = false;
        }

        private void ddPoint7_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Both panels are disabled first and then at most one is re-enabled. A value not in
            // the cases below leaves both disabled.
            panelPoint6.Enabled = false;
            panelPoint7.Enabled = false;

            var item = ddPoint7.SelectedValue.ToString();
            switch (item)
            {
                // When point 7 is unset (-1), N or NA, point 6 is forced to Y and stays editable,
                // and its panel opens.
                case "-1":
                case "N":
                case "NA":
                    ddPoint6.SelectedValue = "Y";
                    ddPoint6.Enabled = true;
                    panelPoint6.Enabled = true;
                    break;
                // When point 7 is Y, point 6 is set to NA and locked, and only the point 7 panel
                // opens.
                case "Y":
                    ddPoint6.SelectedValue = "NA";
                    ddPoint6.Enabled = false;
                    panelPoint7.Enabled = true;
                    break;
                default:
                    break;
            }
            
        }

        private void ddAssessmentYear_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The financial year is the assessment year minus one, so 2022 gives 2021. Setting the
            // other list raises its own handler, which sets this list back to the same value, so
            // the exchange ends there.
            ddFinancialYear.SelectedValue = Convert.ToInt64(ddAssessmentYear.SelectedValue) - Convert.ToInt64(1);
        }

        private void ddFinancialYear_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The assessment year is the financial year plus one, so 2021 gives 2022.
            ddAssessmentYear.SelectedValue = Convert.ToInt64(ddFinancialYear.SelectedValue) + Convert.ToInt64(1);
        }

        private void ddLoginState_Validated(object sender, EventArgs e)
        {
            // Shows an error icon while the list still shows its "Select State" placeholder, and
            // clears it with an empty string otherwise. It never cancels focus.
            errorProvider1.SetError(ddLoginState, ddLoginState.Text.Trim() == "Select State" ? "Select State" : "");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
