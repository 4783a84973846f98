using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BriteLor;
using MivoZa;

namespace UniStdAssist
{
    /// <summary>
    /// Shown when the TRF licence check of a standard fails. It shows the account saved for the
    /// standard's TRF product and the product's price list, and offers Login, Buy and Reset. It
    /// closes with OK only after a login has made the licence check (assStandard.CheckoutTRFLicense)
    /// pass; it grants nothing by itself.
    /// </summary>
    public partial class TRFLicenseDlg : Form
    {
        #region CMD Command
        CmdCenter.CMD_GENERIC[] WRAPs = null;

        /// <summary>
        /// argus[0] is the PARAM_DIALOG_RESULT argument registered for this command.
        /// </summary>
        void WRAP_EVT_TRFLicenseDlg_FormClosed(object[] argus)
        {
            EVT_TRFLicenseDlg_FormClosed((DialogResult)argus[0]);
        }

        void CmdCenter_registerCommands()
        {
            if (WRAPs == null)
            {
                WRAPs = new CmdCenter.CMD_GENERIC[1];
                WRAPs[0] = new CmdCenter.CMD_GENERIC(WRAP_EVT_TRFLicenseDlg_FormClosed);
            }

            CmdCenter.RegCmd("EVT_TRFLicenseDlg_FormClosed", WRAPs[0], new CmdCenter.PARAM_TYPE[] { CmdCenter.PARAM_TYPE.PARAM_DIALOG_RESULT });
        }

        void CmdCenter_unregisterCommands()
        {
            CmdCenter.UnregCmd("EVT_TRFLicenseDlg_FormClosed");
        }

        void CmdCenter_init()
        {
            Shown += new EventHandler(CmdCenter_Shown);
            FormClosed += new FormClosedEventHandler(CmdCenter_FormClosed);
        }

        void CmdCenter_Shown(object sender, EventArgs e)
        {
            CmdCenter_registerCommands();
            CmdCenter.ShowDialog();
        }

        void CmdCenter_FormClosed(object sender, EventArgs e)
        {
            CmdCenter_unregisterCommands();
            CmdCenter.LogEvt("EVT_TRFLicenseDlg_FormClosed", DialogResult);
        }
        #endregion

        void EVT_TRFLicenseDlg_FormClosed(DialogResult result)
        {
            // A replayed OK is not taken on trust: it stands only if the licence check passes now.
            string failedReason;
            if (result == DialogResult.OK && !CheckoutLicense(out failedReason))
                result = DialogResult.Cancel;
            DialogResult = result;
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(() => { Close(); }));
            }
            else
            {
                Close();
            }
            CmdCenter.CloseDialog();
        }

        assStandard _standard;
        string _prodName;

        public TRFLicenseDlg(assStandard standard)
        {
            _standard = standard;
            _prodName = LicenseManager.StdNameToTRFProd(_standard.Name);
            InitializeComponent();

            Text = Text + " - " + _prodName;
            label_Info.Text = "Generating the TRF of \"" + _standard.Name + "\" needs a " + _prodName +
                " license.\nLogin with a licensed account, or buy a license for the account.";
            textBox_Account.Text = ServerLoginForm.GetAccount(_prodName);

            Shown += new EventHandler(TRFLicenseDlg_Shown);
            CmdCenter_init();
        }

        void TRFLicenseDlg_Shown(object sender, EventArgs e)
        {
            // QueryProdInfo shows the server's message itself when the query fails.
            List<KeyValuePair<string, string>> infoList = null;
            try
            {
                if (!ServerLoginForm.QueryProdInfo(_prodName, ref infoList) || infoList == null)
                    return;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Query Product Info Failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            foreach (KeyValuePair<string, string> info in infoList)
            {
                listView_Price.Items.Add(new ListViewItem(new string[] { info.Key, info.Value }));
            }
        }

        bool CheckoutLicense(out string failedReason)
        {
            int remainDay;
            return _standard.CheckoutTRFLicense(out failedReason, out remainDay);
        }

        private void button_Login_Click(object sender, EventArgs e)
        {
            // Login shows the login form, which reports the server's or the connection's error.
            bool loggedIn;
            try
            {
                loggedIn = ServerLoginForm.Login(_prodName, textBox_Account.Text.Trim());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Login Failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            textBox_Account.Text = ServerLoginForm.GetAccount(_prodName);
            if (!loggedIn)
                return;

            string failedReason;
            if (CheckoutLicense(out failedReason))
            {
                DialogResult = DialogResult.OK;
                return;
            }
            // The check reads the saved password, so a login without "Save password" fails here
            // without a reason.
            if (String.IsNullOrEmpty(failedReason))
                failedReason = "The license check did not pass after login.\nPlease login with \"Save password\" checked.";
            MessageBox.Show(failedReason, "Checkout License Failed");
        }

        private void button_Buy_Click(object sender, EventArgs e)
        {
            if (ServerLoginForm.PayPalBuyTRF(_prodName, textBox_Account.Text.Trim(), (int)numericUpDown_Month.Value))
            {
                MessageBox.Show("Please login after the payment has completed.\n\nThank You!", "Redirect to PayPal Transation Succeed");
            }
        }

        private void button_Reset_Click(object sender, EventArgs e)
        {
            using (ServerLoginForm form = new ServerLoginForm(_prodName))
            {
                form.ResetAccount();
            }
            textBox_Account.Text = ServerLoginForm.GetAccount(_prodName);
        }

        private void textBox_Account_TextChanged(object sender, EventArgs e)
        {
            // PayPalBuyTRF needs an account to credit the payment to.
            button_Buy.Enabled = (textBox_Account.Text.Trim().Length > 0);
        }
    }
}
