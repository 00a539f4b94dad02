/*
 * Drives the annual audit report screen. Yes/no combo boxes show or hide the detail text boxes and
 * grids that belong to them, and leaving a required field or report date records or clears an
 * error on errorProvider1. check_validations reads those recorded errors back to find the first
 * tab that needs attention. A right-click on a grid row stores that grid and row in the gvname and
 * rowid fields, which the Delete Row menu handler then uses. Saving builds the report object,
 * serializes it to JSON without nulls, compresses it and passes it to insertintodb, either from
 * the save button or from the prompts shown on closing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Data.Sql;
using System.Data.SqlClient;
using renlevik.WebApi;
using System.Drawing;
using Newtonsoft.Json;
using System.ComponentModel;
using System.Text.RegularExpressions;
namespace renlevik.Frm10B
{
    public partial class Frm10B_2021 : Form
    {

        /// <summary>
        /// Hands the edited cell to CheckNullInGv with 2 as its third argument, as the next two
        /// grid handlers also do.
        /// </summary>
        private void gv_ShareSecrtyBhalf_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {

            CheckNullInGv(gv_ShareSecrtyBhalf, e, 2);

        }

        private void gv_IncomePrprtyDivrt_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            CheckNullInGv(gv_IncomePrprtyDivrt, e, 2);
        }

        private void gv_IncomePrprty_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            CheckNullInGv(gv_IncomePrprty, e, 2);
        }

        private void gv_InvstmtHeld_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // The first validating event after _flagInvstmtHeldFirstTime is set is skipped, and
            // the flag is cleared so later events are checked.
            if (this._flagInvstmtHeldFirstTime)
            {
                this._flagInvstmtHeldFirstTime = false;
                return;
            }
            // Column 1 of the investment grid is never passed to CheckNullInGv. Other columns are
            // passed with 5 instead of the 2 used by the smaller grids.
            if (e.ColumnIndex != 1)
            {
                this.CheckNullInGv(this.gv_InvstmtHeld, e, 5);
            }
        }
        #region Common methodsEnableDisableTxtBox
        /// <summary>
        /// Shows the masked box only when the combo's trimmed text is exactly "YES", which is
        /// case-sensitive. Hiding it also empties it, so a hidden answer is not kept.
        /// </summary>
        private void enabledisabletxt(ComboBox cmb, MaskedTextBox txt)
        {
            txt.Visible = (cmb.Text.Trim() == "YES");
            if (!(txt.Visible)) txt.Text = "";
        }
        /// <summary>
        /// Every box is shown or hidden together with the label, and hidden boxes are emptied. For
        /// example, choosing "NO" blanks both the amount and the detail box, so their old values
        /// are not saved.
        /// </summary>
        private void enabledisabletxt(ComboBox cmb, TextBoxBase[] txtBoxes, Label lbl)
        {
            // An empty array skips the loop, leaving only the label to toggle. Passing null for
            // the label skips the label step.
            if (txtBoxes.Length > 0)
            {
                for (int i = 0; i <= txtBoxes.Length - 1; i++)
                {
                    txtBoxes[i].Visible = (cmb.Text.Trim() == "YES");
                    txtBoxes[i].Text = (cmb.Text.Trim() == "YES") ? txtBoxes[i].Text : "";
                }
            }
            if (lbl != null) lbl.Visible = (cmb.Text.Trim() == "YES");
        }

        /// <summary>
        /// Unlike enabledisabletxt, this only changes visibility. Rows already in the grid and text
        /// already in the boxes stay there when the answer changes to anything other than "YES".
        /// </summary>
        private void enabledisablegv(ComboBox cmb, DataGridView gv, TextBoxBase[] txtBoxes, Button btn)
        {
            gv.Visible = (cmb.Text.Trim() == "YES");
            if (txtBoxes.Length > 0)
            {
                for (int i = 0; i <= txtBoxes.Length - 1; i++)
                {
                    txtBoxes[i].Visible = (cmb.Text.Trim() == "YES");
                }
            }
            if (btn != null) btn.Visible = (cmb.Text.Trim() == "YES");
        }

        #endregion

        #region ComboBoxValueChanged
        private void cmbsection11_1_SelectedIndexChanged(object sender, EventArgs e)
        {
            enabledisabletxt(cmbsection11_1, txtsection11_1dtl);
        }

        /// <summary>
        /// Left empty, so txtincmacuumulateddtl is never hidden or cleared by its combo.
        /// check_validations checks its error without looking at a combo.
        /// </summary>
        private void cmbincmacuumulated_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void cmbsection11_c_SelectedIndexChanged(object sender, EventArgs e)
        {
            enabledisablegv(cmbsection11_c, gv_Section11_cdtl, new TextBoxBase[] { txtAnx1_4Details, txtAnx1_4Amt }, btnAnx1_4Add);
        }

        private void cmbincm11_2_b_SelectedIndexChanged(object sender, EventArgs e)
        {
            enabledisabletxt(cmbincm11_2_b, new TextBoxBase[] { txtincm11_2_b_dtl }, null);
        }

        private void cmbsection11_1_b_SelectedIndexChanged(object sender, EventArgs e)
        {
            enabledisabletxt(cmbsection11_1_b, new TextBoxBase[] { txtsection11_1_b_amt, txtsection11_1_b_dtl }, lblsection11_1_b_amt);
        }

        private void cmbotherthancharity_SelectedIndexChanged(object sender, EventArgs e)
        {
            enabledisabletxt(cmbotherthancharity, new TextBoxBase[] { txtotherthancharityAmt, txtotherthancharityDtl }, lblotherthancharityAmt);
        }

        private void cmbremaininvstd_SelectedIndexChanged(object sender, EventArgs e)
        {
            enabledisabletxt(cmbremaininvstd, new TextBoxBase[] { txtremaininvstdAmt, txtremaininvstdDtl }, lblremaininvstdAmt);
        }

        private void cmbnotUtilized_SelectedIndexChanged(object sender, EventArgs e)
        {
            enabledisabletxt(cmbnotUtilized, new TextBoxBase[] { txtnotUtilizedDtl, txtnotUtilizedAmt }, lblnotUtilizedAmt);
        }
        private void cmbPropertyLent_SelectedIndexChanged(object sender, EventArgs e)
        {
            enabledisablegv(cmbPropertyLent, gv_propertyLentDtl, new TextBoxBase[] { txtAnx2_1Details, txtAnx2_1Amt, txtAnx2_1Rate, txtAnx2_1Nature }, btnAnx2_1Add);
        }
        private void cmbPropertyMade_SelectedIndexChanged(object sender, EventArgs e)
        {
            enabledisablegv(cmbPropertyMade, gv_propertyMadeDtls, new TextBoxBase[] { txtAnx2_2Details, txtAnx2_2Amt }, btnAnx2_2Add);
        }

        private void cmbPaymentMade_SelectedIndexChanged(object sender, EventArgs e)
        {
            enabledisablegv(cmbPaymentMade, gv_paymentMadeDtl, new TextBoxBase[] { txtAnx2_3Details, txtAnx2_3Amt }, btnAnx2_3Add);
        }
        private void cmbServiceTrust_SelectedIndexChanged(object sender, EventArgs e)
        {
            enabledisablegv(cmbServiceTrust, gv_ServiceTrustDtls, new TextBoxBase[] { txtAnx2_4PerName, txtAnx2_4Details, txtAnx2_4Amt }, btnAnx2_4Add);
        }

        private void cmbShareSecrty_SelectedIndexChanged(object sender, EventArgs e)
        {
            enabledisablegv(cmbShareSecrty, gv_ShareSecrty, new TextBoxBase[] { txtAnx2_5PerName, txtAnx2_5Details, txtAnx2_5Amt }, btnAnx2_5Add);
        }

        private void cmbShareSecrtyBhalf_SelectedIndexChanged(object sender, EventArgs e)
        {
            enabledisablegv(cmbShareSecrtyBhalf, gv_ShareSecrtyBhalf, new TextBoxBase[] { txtAnx2_6PerName, txtAnx2_6Details, txtAnx2_6Amt }, btnAnx2_6Add);
        }

        private void cmbIncomePrprtyDivrt_SelectedIndexChanged(object sender, EventArgs e)
        {
            enabledisablegv(cmbIncomePrprtyDivrt, gv_IncomePrprtyDivrt, new TextBoxBase[] { txtAnx2_7PerName, txtAnx2_7Details, txtAnx2_7Amt }, btnAnx2_7Add);
        }

        private void cmbIncomePrprty_SelectedIndexChanged(object sender, EventArgs e)
        {
            enabledisablegv(cmbIncomePrprty, gv_IncomePrprty, new TextBoxBase[] { txtAnx2_8PerName, txtAnx2_8Details, txtAnx2_8Amt }, btnAnx2_8Add);
        }
        private void cmbAnx3ConcernCompFlag_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The class-of-shares combo is not a TextBoxBase, so it is toggled separately using
            // the same "YES" test.
            enabledisablegv(cmbAnx3ConcernCompFlag, gvAnx3SharesInfo, new TextBoxBase[] { txtAnx3NoOfShares }, btnAnx3Add);
            cmbAnx3ClassShares.Visible = (cmbAnx3ConcernCompFlag.Text.Trim() == "YES");
        }

        #endregion

        #region Bkp_TxtBoxColorChange
        /// <summary>
        /// Highlights the control that has focus. allowkeypreview is switched off while a multiline
        /// TextBox has focus, and txt_Leave switches it back on.
        /// </summary>
        private void txt_Enter(object sender, EventArgs e)
        {
            if (sender is TextBox)
            {
                ((TextBox)sender).BackColor = Color.LightBlue;
                if (((TextBox)sender).Multiline)
                {
                    allowkeypreview = false;
                }

            }
            if (sender is MaskedTextBox)
            {
                ((MaskedTextBox)sender).BackColor = Color.LightBlue;
            }
        }
        private void txt_Leave(object sender, EventArgs e)
        {
            if (sender is TextBox)
            {
                ((TextBox)sender).BackColor = Color.White;
                if (((TextBox)sender).Multiline)
                {
                    allowkeypreview = true;
                }
            }
            if (sender is MaskedTextBox)
            {
                ((MaskedTextBox)sender).BackColor = Color.White;
            }
        }
        #endregion

        #region Validation
        /// <summary>
        /// Reads back the errors that txtEmpty stored on errorProvider1, without running any checks
        /// itself. The first field with a non-empty error wins: its tab is selected and false is
        /// returned. Fields on tab 0 are checked before tab 1, and tab 1 before tab 2, so the
        /// earliest problem is shown first.
        /// </summary>
        private bool check_validations()
        {
            if (errorProvider1.GetError(txtexamine) != "")
            {
                tabControl1.SelectedIndex = 0;
                return false;
            }
            else if (errorProvider1.GetError(txttname) != "")
            {
                tabControl1.SelectedIndex = 0; return false;
            }
            else if (errorProvider1.GetError(txtpan) != "")
            {
                tabControl1.SelectedIndex = 0; return false;
            }
            else if (errorProvider1.GetError(txtbalancesheet) != "")
            {
                tabControl1.SelectedIndex = 0; return false;
            }
            else if (errorProvider1.GetError(txtprofitloss) != "")
            {
                tabControl1.SelectedIndex = 0; return false;
            }
            else if (errorProvider1.GetError(txtplace) != "")
            {
                tabControl1.SelectedIndex = 0; return false;
            }
            else if (errorProvider1.GetError(txtsign) != "")
            {
                tabControl1.SelectedIndex = 0; return false;
            }
            else if (errorProvider1.GetError(txtcaname) != "")
            {
                tabControl1.SelectedIndex = 0; return false;
            }
            else if (errorProvider1.GetError(txtmemno) != "")
            {
                tabControl1.SelectedIndex = 0; return false;
            }
            else if (errorProvider1.GetError(txtcaaddr) != "")
            {
                tabControl1.SelectedIndex = 0; return false;
            }
            else if (errorProvider1.GetError(txtincomeprvs) != "")
            {
                tabControl1.SelectedIndex = 1; return false;
            }
            else if (errorProvider1.GetError(txtsection11_1dtl) != "" && cmbsection11_1.Text == "YES")
            {
                tabControl1.SelectedIndex = 1; return false;
            }

            else if (errorProvider1.GetError(txtincmacuumulateddtl) != "")
            {
                tabControl1.SelectedIndex = 1; return false;
            }
            else if (errorProvider1.GetError(txtincm11_2) != "")
            {
                tabControl1.SelectedIndex = 1; return false;
            }
            else if (errorProvider1.GetError(txtincm11_2_b_dtl) != "" && cmbincm11_2_b.Text == "YES")
            {
                tabControl1.SelectedIndex = 1; return false;

            }
            else if (errorProvider1.GetError(txtsection11_1_b_dtl) != "" && cmbsection11_1_b.Text == "YES")
            {
                tabControl1.SelectedIndex = 2; return false;
            }
            else if (errorProvider1.GetError(txtotherthancharityDtl) != "" && cmbotherthancharity.Text == "YES")
            {
                tabControl1.SelectedIndex = 2; return false;
            }
            else if (errorProvider1.GetError(txtremaininvstdDtl) != "" && cmbremaininvstd.Text == "YES")
            {
                tabControl1.SelectedIndex = 2; return false;
            }
            else if (errorProvider1.GetError(txtnotUtilizedDtl) != "" && cmbnotUtilized.Text == "YES")
            {
                tabControl1.SelectedIndex = 2; return false;
            }
            return true;
        }
        #endregion

        #region Validation_TxtBox_Empty
        /// <summary>
        /// Returns true when the text is empty or only whitespace, and records the error message on
        /// the box. Otherwise it clears the box's error to "" so that check_validations treats it
        /// as filled.
        /// </summary>
        private bool txtEmpty(TextBox txt)
        {
            if (txt.Text.Trim() == string.Empty)
            {
                errorProvider1.SetError(txt, "This field must contain text");
                return true;
            }
            else
            {
                errorProvider1.SetError(txt, "");
                return false;
            }

        }
        /// <summary>
        /// Spaces, underscores and slashes are trimmed before the test, so an untouched date mask
        /// such as "__/__/____" counts as empty. A partly typed "12/__/____" does not.
        /// </summary>
        private bool txtEmpty(MaskedTextBox txt)
        {
            if (txt.Text.Trim(new char[] { ' ', '_', '/' }) == string.Empty)
            {
                errorProvider1.SetError(txt, "This field must contain text");
                return true;
            }
            else
            {
                errorProvider1.SetError(txt, "");
                return false;
            }

        }
        /// <summary>
        /// Each Validated handler below refreshes the error state of one field. These are the
        /// states that check_validations reads later.
        /// </summary>
        private void txtexamine_Validated(object sender, EventArgs e)
        {
            txtEmpty(txtexamine);
        }

        private void txttname_Validated(object sender, EventArgs e)
        {
            txtEmpty(txttname);

        }

        private void txtpan_Validated(object sender, EventArgs e)
        {
            txtEmpty(txtpan);

        }

        private void txtbalancesheet_Validated(object sender, EventArgs e)
        {
            txtEmpty(txtbalancesheet);

        }

        private void txtprofitloss_Validated(object sender, EventArgs e)
        {
            txtEmpty(txtprofitloss);

        }

        private void txtplace_Validated(object sender, EventArgs e)
        {
            txtEmpty(txtplace);

        }

        private void txtsign_Validated(object sender, EventArgs e)
        {
            txtEmpty(txtsign);

        }

        private void txtcaname_Validated(object sender, EventArgs e)
        {
            txtEmpty(txtcaname);

        }

        private void txtmemno_Validated(object sender, EventArgs e)
        {
            txtEmpty(txtmemno);
        }

        private void txtcaaddr_Validated(object sender, EventArgs e)
        {
            txtEmpty(txtcaaddr);

        }

        private void txtincomeprvs_Validated(object sender, EventArgs e)
        {
            txtEmpty(txtincomeprvs);

        }

        private void txtsection11_1dtl_Validated(object sender, EventArgs e)
        {
            txtEmpty(txtsection11_1dtl);

        }

        private void txtincmacuumulateddtl_Validated(object sender, EventArgs e)
        {
            txtEmpty(txtincmacuumulateddtl);

        }

        private void txtincm11_2_Validated(object sender, EventArgs e)
        {
            txtEmpty(txtincm11_2);

        }

        private void txtincm11_2_b_dtl_Validated(object sender, EventArgs e)
        {
            txtEmpty(txtincm11_2_b_dtl);

        }

        private void txtsection11_1_b_dtl_Validated(object sender, EventArgs e)
        {
            txtEmpty(txtsection11_1_b_dtl);

        }

        private void txtotherthancharityDtl_Validated(object sender, EventArgs e)
        {
            txtEmpty(txtotherthancharityDtl);

        }

        private void txtremaininvstdDtl_Validated(object sender, EventArgs e)
        {
            txtEmpty(txtremaininvstdDtl);

        }

        private void txtnotUtilizedDtl_Validated(object sender, EventArgs e)
        {
            txtEmpty(txtnotUtilizedDtl);
        }

        #endregion

        #region Date_Validation
        /// <summary>
        /// Rejects text that is not dd/MM/yyyy, and rejects dates before 1 April of the year before
        /// the assessment year. For example, if txtAssttYr starts with "2021", par_date is
        /// "01/04/2020". 31/03/2020 is refused, while 01/04/2020 itself is accepted because Compare
        /// returns 0.
        /// </summary>
        private void txtexamine_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                DateTime dt = new DateTime();
                // Only the first four characters of the assessment year are read. Text shorter
                // than four characters, or not numeric, throws and ends up in the catch block.
                string par_date = "01/04/" + (Convert.ToInt32(txtAssttYr.Text.Substring(0,4))-1);
                System.Globalization.CultureInfo provider = new System.Globalization.CultureInfo("en-IE");
                // Setting e.Cancel keeps focus in the box until the user enters an acceptable
                // value.
                if (!DateTime.TryParseExact(txtexamine.Text, "dd/MM/yyyy", provider, System.Globalization.DateTimeStyles.None, out dt))
                {
                    MessageBox.Show("Invalid date format.Input data in (dd/mm/yyyy) format");
                    e.Cancel = true;
                }
                // Compare returns below zero only when the entered date is earlier than par_date.
                int result = DateTime.Compare(DateTime.ParseExact(txtexamine.Text.Trim(), "dd/MM/yyyy", null), DateTime.ParseExact(par_date, "dd/MM/yyyy", null));
                if (result < 0)
                {
                    MessageBox.Show("Date should be greater than 01/04/" +( Convert.ToInt32(txtAssttYr.Text.Substring(0, 4)) - 1));
                    e.Cancel = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Examined Date ERROR!!!" + ex.Message);
            }
        }

        /// <summary>
        /// Uses the same rule as txtexamine_Validating: dd/MM/yyyy, no earlier than 1 April of the
        /// assessment year's first four digits minus one.
        /// </summary>
        private void txtbalancesheet_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                DateTime dt = new DateTime();
                string par_date = "01/04/" + (Convert.ToInt32(txtAssttYr.Text.Substring(0, 4)) - 1);
                System.Globalization.CultureInfo provider = new System.Globalization.CultureInfo("en-IE");
                if (!DateTime.TryParseExact(txtbalancesheet.Text, "dd/MM/yyyy", provider, System.Globalization.DateTimeStyles.None, out dt))
                {
                    MessageBox.Show("Invalid date format.Input data in (dd/mm/yyyy) format");
                    e.Cancel = true;
                }
                int result = DateTime.Compare(DateTime.ParseExact(txtbalancesheet.Text.Trim(), "dd/MM/yyyy", null), DateTime.ParseExact(par_date, "dd/MM/yyyy", null));
                if (result < 0)
                {
                    MessageBox.Show("Date should be greater than 01/04/" + (Convert.ToInt32(txtAssttYr.Text.Substring(0, 4)) - 1));
                    e.Cancel = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("BalanceSheet Date ERROR!!!" + ex.Message);
            }
        }
        /// <summary>
        /// Uses the same date rule as the examine and balance sheet dates.
        /// </summary>
        private void txtprofitloss_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                DateTime dt = new DateTime();
                string par_date = "01/04/" + (Convert.ToInt32(txtAssttYr.Text.Substring(0, 4)) - 1);
                System.Globalization.CultureInfo provider = new System.Globalization.CultureInfo("en-IE");
                if (!DateTime.TryParseExact(txtprofitloss.Text, "dd/MM/yyyy", provider, System.Globalization.DateTimeStyles.None, out dt))
                {
                    MessageBox.Show("Invalid date format.Input data in (dd/mm/yyyy) format");
                    e.Cancel = true;
                }
                int result = DateTime.Compare(DateTime.ParseExact(txtprofitloss.Text.Trim(), "dd/MM/yyyy", null), DateTime.ParseExact(par_date, "dd/MM/yyyy", null));
                if (result < 0)
                {
                    MessageBox.Show("Date should be greater than 01/04/" + (Convert.ToInt32(txtAssttYr.Text.Substring(0, 4)) - 1));
                    e.Cancel = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("P/L Account Date ERROR!!!" + ex.Message);
            }
        }
        /// <summary>
        /// Uses the same date rule as the other three report dates.
        /// </summary>
        private void txtsign_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                DateTime dt = new DateTime();
                string par_date = "01/04/" + (Convert.ToInt32(txtAssttYr.Text.Substring(0, 4)) - 1);
                System.Globalization.CultureInfo provider = new System.Globalization.CultureInfo("en-IE");
                if (!DateTime.TryParseExact(txtsign.Text, "dd/MM/yyyy", provider, System.Globalization.DateTimeStyles.None, out dt))
                {
                    MessageBox.Show("Invalid date format.Input data in (dd/mm/yyyy) format");
                    e.Cancel = true;
                }
                int result = DateTime.Compare(DateTime.ParseExact(txtsign.Text.Trim(), "dd/MM/yyyy", null), DateTime.ParseExact(par_date, "dd/MM/yyyy", null));
                if (result < 0)
                {
                    MessageBox.Show("Date should be greater than 01/04/" + (Convert.ToInt32(txtAssttYr.Text.Substring(0, 4)) - 1));
                    e.Cancel = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Signing Date ERROR!!!" + ex.Message);
            }
        }
        #endregion
        /// <summary>
        /// Refreshes the empty-field errors of the four report dates first, since focus may never
        /// have left them. Then it saves.
        /// </summary>
        private void button7_Click(object sender, EventArgs e)
        {
            txtexamine_Validated(this, e);
            txtbalancesheet_Validated(this, e);
            txtprofitloss_Validated(this, e);
            txtsign_Validated(this, e);

            try
            {

                // GetFinalObject collects the screen into a Form10B2021. NullValueHandling.Ignore
                // leaves unset properties out of the JSON.
                Form10B2021 frm = GetFinalObject();
                var generalSetting = new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore
                };
                string jsoncus = JsonConvert.SerializeObject(frm, generalSetting);
                // A trailing ".0" on a number value in the JSON text is removed before compression.
                jsoncus = Regex.Replace(jsoncus, @"(?<=[:\[,]-?\d+)\.0+(?=[,}\]])", "");
                jsoncus = jsoncus.Compress();

                // insertintodb receives the compressed string. A confirmation appears only when it
                // returns true, worded by whether status is "insert".
                bool okresult = insertintodb(jsoncus);
                if (okresult)
                {
                    if (this.status == "insert")
                        MessageBox.Show("Data Added Successfully");
                    else
                        MessageBox.Show("Data Updated Successfully");
                    // The row now exists, so a further save updates it rather than adding another.
                    this.status = "update";
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        #region GridViewSelect
        /// <summary>
        /// Acts only on right-clicks over a data row. HitTest gives -1 for headers and empty space,
        /// so those are ignored. The grid and row are kept in gvname and rowid because the menu
        /// handler receives only the menu item.
        /// </summary>
        private void get_contextMenu(MouseEventArgs e, DataGridView dataGridView1)
        {
            if (e.Button == MouseButtons.Right)
            {
                var hitTestInfo = dataGridView1.HitTest(e.X, e.Y);
                int row = hitTestInfo.RowIndex;
                if (row >= 0)
                {
                    // A new menu is built on each click, so the stored gvname and rowid always
                    // belong to the most recent right-click.
                    ContextMenuStrip contextMenu = new ContextMenuStrip();
                    contextMenu.Closed += (s, a) => BeginInvoke(new Action(contextMenu.Dispose));
                    gvname = dataGridView1;
                    rowid = row;
                    contextMenu.Items.Add("Delete Row", null, rightclickbtn);
                    contextMenu.Show(dataGridView1, new Point(e.X, e.Y));
                }
            }

        }
        private void rightclickbtn(object sender, EventArgs e)
        {
            // The sender is the clicked menu item, and its ToString gives the item text "Delete
            // Row".
            if (sender.ToString().Trim() == "Delete Row")
            {
                if (gvname.Rows.Count > 0)
                {
                    // Removes the row recorded by the last get_contextMenu call from the grid it
                    // came from.
                    gvname.Rows.RemoveAt(rowid);
                }
                else
                {
                    MessageBox.Show("Gridview must contain 1 Row");
                }
                return;
            }
        }
        private void gv_Section11_cdtl_MouseClick(object sender, MouseEventArgs e)
        {
            get_contextMenu(e, this.gv_Section11_cdtl);
        }
        private void gv_propertyLentDtl_MouseClick(object sender, MouseEventArgs e)
        {
            get_contextMenu(e, this.gv_propertyLentDtl);
        }
        private void gv_propertyMadeDtls_MouseClick(object sender, MouseEventArgs e)
        {
            get_contextMenu(e, this.gv_propertyMadeDtls);
        }
        private void gv_paymentMadeDtl_MouseClick(object sender, MouseEventArgs e)
        {
            get_contextMenu(e, this.gv_paymentMadeDtl);
        }

        private void gv_ServiceTrustDtls_MouseClick(object sender, MouseEventArgs e)
        {
            get_contextMenu(e, this.gv_ServiceTrustDtls);
        }

        private void gv_ShareSecrty_MouseClick(object sender, MouseEventArgs e)
        {
            get_contextMenu(e, this.gv_ShareSecrty);
        }

        private void gv_ShareSecrtyBhalf_MouseClick(object sender, MouseEventArgs e)
        {
            get_contextMenu(e, this.gv_ShareSecrtyBhalf);
        }

        private void gv_IncomePrprtyDivrt_MouseClick(object sender, MouseEventArgs e)
        {
            get_contextMenu(e, this.gv_IncomePrprtyDivrt);
        }

        private void gv_IncomePrprty_MouseClick(object sender, MouseEventArgs e)
        {
            get_contextMenu(e, this.gv_IncomePrprty);
        }

        /// <summary>
        /// A left-click on an investment row loads that holding into the Annexure III form for
        /// editing. Right-clicks do nothing on this grid.
        /// </summary>
        private void gv_InvstmtHeld_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                var hitTestInfo = gv_InvstmtHeld.HitTest(e.X, e.Y);
                int row = hitTestInfo.RowIndex;
                if (row >= 0)
                {
                    //Get concern name for selected investment holding
                    string concernName = gv_InvstmtHeld.Rows[row].Cells[0].Value.ToString().Trim();
                    // _selectedConcern keeps the clicked concern name for the form's other
                    // handlers.
                    _selectedConcern = concernName;


                    // An empty list is used when the grid is not bound to this list type, so no
                    // holding is found and the form is left as it was.
                    var invstmtHeldList = gv_InvstmtHeld.DataSource as List<Form10BInvestmentDetails10B>
                        ?? new List<Form10BInvestmentDetails10B>();

                    // Matching ignores case and surrounding spaces in the stored name. For
                    // example, a stored " Acme Ltd" matches a clicked "ACME LTD", because both
                    // become "acme ltd". Only the first match is used.
                    var invstmtHeldObj = invstmtHeldList
                        .FirstOrDefault(x => x.ConcernName.Trim().ToLower()
                            .Equals(concernName.ToLower()));
                    
                    if (invstmtHeldObj != null)
                    {
                        // The order matters: clear the form, switch the buttons to edit mode, then
                        // fill the form from the chosen holding.
                        ClearAnx3Form();
                        SetAllAnx3Btns("grid");
                        SetAnx3Form(invstmtHeldObj);
                    }
                }
                return;
            }
        }
        private void gvAnx3SharesInfo_MouseClick(object sender, MouseEventArgs e)
        {
            get_contextMenu(e, this.gvAnx3SharesInfo);
        }
        #endregion
        private void Frm10B_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The FormClosed flag is set only by button23_Click, which has already asked about
            // saving. Closing through that button therefore skips this prompt.
            if (!this.FormClosed)
            {
                DialogResult res = MessageBox.Show("Do you want to save changes before exiting?", "Alert!!!",
                    MessageBoxButtons.YesNoCancel);

                if (res == DialogResult.Yes)
                {
                    try
                    {
                        // The save runs, and closing goes ahead even if the save reported an
                        // error, because button7_Click handles its own exceptions.
                        button7_Click(sender, e);
                        e.Cancel = false;
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                }
                else if (res == DialogResult.No)
                {
                    e.Cancel = false;
                }

                else
                {
                    // Cancel sets e.Cancel, which keeps the form open with its data.
                    e.Cancel = true;
                }


            }

        }
        /// <summary>
        /// Asks about saving, then closes. FormClosed is set before Close, so Frm10B_FormClosing
        /// does not ask a second time.
        /// </summary>
        private void button23_Click(object sender, EventArgs e)
        {
            DialogResult res = MessageBox.Show("Do You want to save the form before closing?", "Alert!!!",
                MessageBoxButtons.YesNo);
            if (res == DialogResult.Yes)
            {
                try
                {
                    button7_Click(sender, e);
                    FormClosed = true;
                    this.Close();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }

            }
            else
            {
                FormClosed = true;
                this.Close();
            }

        }
        private void General_Click(object sender, EventArgs e)
        {

        }
        private void AnnexureIII_Click(object sender, EventArgs e)
        {

        }

        private void btnPrint_Click(object sender, EventArgs e)
        {

        }

        private void btnViewReport_Click(object sender, EventArgs e)
        {
            MessageBox.Show("This feature is not available at the moment.");
        }

        /// <summary>
        /// Puts the Annexure III buttons into one mode. All five buttons are hidden first, then the
        /// mode's set is shown. "crud" shows only Add New and locks the form. "grid" shows Revert,
        /// Update and Delete for editing an existing holding. "add" shows Save and Revert for a new
        /// one. Any other string leaves every button hidden and the group box unchanged.
        /// </summary>
        private void SetAllAnx3Btns(string btnPressed)
        {
            Button[] btns = { btnAnx3AddNew, btnSaveInvestmentDetails, btnRevert, btnAnx3Update, btnAnx3Delete };

            foreach (var t in btns)
            {
                t.Visible = false;
            }

            if (btnPressed.Equals("crud"))
            {
                btnAnx3AddNew.Visible = true;
                this.gpAnnexure3Form.Enabled = false;
            }
            else if (btnPressed.Equals("grid"))
            {
                btnRevert.Visible = true;
                // Making Revert the form's CancelButton means pressing Esc clicks it while
                // editing.
                this.CancelButton = btnRevert;

                btnAnx3Update.Visible = true;
                btnAnx3Delete.Visible = true;

                this.gpAnnexure3Form.Enabled = true;
            }
            else if (btnPressed.Equals("add"))
            {
                btnSaveInvestmentDetails.Visible = true;
                btnRevert.Visible = true;
                this.CancelButton = btnRevert;

                this.gpAnnexure3Form.Enabled = true;
            }
        }

        /// <summary>
        /// Resets the Annexure III inputs to their blank state and sets the country combo's
        /// SelectedValue to 91.
        /// </summary>
        private void ClearAnx3Form()
        {
            txtAmx3ConcernName.Text = "";
            cmbAnx3Country.SelectedValue = 91;
            txtAnx3Addr1.Text = "";
            txtAnx3Addr2.Text = "";
            txtAnx3Pincode.Text = "";

            // The four address lookups are unbound, leaving them empty until a new data source is
            // assigned.
            cmbAnx3PostOfc.DataSource = null;
            cmbAnx3Locality.DataSource = null;
            cmbAnx3District.DataSource = null;
            cmbAnx3State.DataSource = null;

            // The value and display member names are set again after the data sources are cleared,
            // so that a later binding uses these columns.
            cmbAnx3PostOfc.ValueMember = "post_office_cd";
            cmbAnx3PostOfc.DisplayMember = "post_office_name";


            cmbAnx3Locality.ValueMember = "locality_cd";
            cmbAnx3Locality.DisplayMember = "locality_name";

            cmbAnx3District.ValueMember = "district_cd";
            cmbAnx3District.DisplayMember = "district_desc";

            cmbAnx3State.ValueMember = "state_cd";
            cmbAnx3State.DisplayMember = "state_desc";


            txtAnx3IncomeInvstAmount.Text = "";
            txtAnx3InvstAmount.Text = "";
            // The shares flag is set to "No" and the shares grid is hidden here directly. Hiding
            // it does not depend on the combo's change handler firing.
            cmbAnx3PrevExcFlag.Text = "No";
            cmbAnx3ConcernCompFlag.Text = "No";
            gvAnx3SharesInfo.DataSource = null;
            gvAnx3SharesInfo.Visible = false;
        }
    }
}
