/*
 * Logs an account in to the licence server for one product and keeps its credentials in the
 * current user's registry. Each product has its own key holding the account, the encrypted
 * password and the save-password flag. Login stores the account and shows the dialog; the Login
 * button starts LoginThread on a worker thread, which posts the credentials with an MD5 password
 * hash and machine details. On success, PostLoginSuccess runs on the UI thread, saves the password
 * and closes the dialog with OK. Checkout repeats the login silently from stored values, and the
 * PayPal and product-info helpers call a fixed payment server.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Net.NetworkInformation;
using Microsoft.Win32;
using System.Threading;
using System.Security.Cryptography;
using System.Linq;
using LordeLio;
using MivoZa;

namespace MivoZa
{
    public class ServerLoginForm : Form
    {
        /// <summary>
        /// The product name is appended to form the per-product registry path under
        /// HKEY_CURRENT_USER.
        /// </summary>
        private const string c_sKeyNameHeader = @"Software\Mivoza\UniStdAssist\TRF_LicenseServer_";
        private const string c_sAccount = "Account";
        private const string c_sPassword = "Password";
        private const string c_sSavePassword = "SavePassword";
        private const string CONTACT_STR = "Please Contact support@licensing.example with Account:\n";
        /// <summary>
        /// Prefix that the payment server puts before the link in its "message" field; _PayPalBuy
        /// strips it.
        /// </summary>
        private static string _sPaymentLink = "payment link: ";

        /// <summary>
        /// Delegates used to re-run these methods on the UI thread when they are called from
        /// LoginThread.
        /// </summary>
        private delegate void EnableWaitCursorCallback(bool enable);
        private delegate string GetCtrlTextCallback();
        private delegate void PostLoginSuccessCallback();
        /// <summary>
        /// Filled once per process and shared by every instance and by the static Checkout.
        /// </summary>
        private static string machineName = null;
        private static string osVersion = null;
        private static string macAddress = null;
        private string productName;

        private IContainer components = null;
        private Label labelAccount;
        private TextBox textAccount;
        private Label labelPassword;
        private TextBox textPassword;
        private Button btnLogin;
        private Button btnCancel;
        private CheckBox checkSavePassword;

        /// <summary>
        /// Loads the product's saved account, password and flag into the controls, and adds " - "
        /// plus the product name to the title.
        /// </summary>
        public ServerLoginForm(string prodName)
        {
            InitializeComponent();
            productName = prodName;
            this.Text = this.Text + " - " + prodName;
            textAccount.Text = GetAccount(prodName);
            textPassword.Text = GetPassword(prodName);
            checkSavePassword.Checked = GetSavePassword(prodName);
        }

        /// <summary>
        /// CreateSubKey opens or creates the key; passing false makes DeleteValue ignore values
        /// that are already absent.
        /// </summary>
        public void ResetAccount()
        {
            string sKeyPath = c_sKeyNameHeader + productName;
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(sKeyPath))
            {
                key.DeleteValue(c_sAccount, false);
                key.DeleteValue(c_sPassword, false);
                key.DeleteValue(c_sSavePassword, false);
            }
        }

        /// <summary>
        /// Returns "" when nothing is stored. Because the key is opened with CreateSubKey, reading
        /// also creates it if missing.
        /// </summary>
        public static string GetAccount(string prodName)
        {
            string sAccount = "";
            string sKeyPath = c_sKeyNameHeader + prodName;
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(sKeyPath))
            {
                Object oAccount = key.GetValue(c_sAccount);
                if (oAccount != null) sAccount = oAccount.ToString();
            }
            return sAccount;
        }

        public static string GetPassword(string prodName)
        {
            string sPassword = "";
            string sKeyPath = c_sKeyNameHeader + prodName;
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(sKeyPath))
            {
                Object oPassword = key.GetValue(c_sPassword);
                if (oPassword != null) sPassword = oPassword.ToString();
            }
            return sPassword;
        }

        /// <summary>
        /// The flag is stored as bool.ToString text, "True" or "False", which bool.Parse reads
        /// back; any other text would throw.
        /// </summary>
        public static bool GetSavePassword(string prodName)
        {
            bool bSavePassword = false;
            string sKeyPath = c_sKeyNameHeader + prodName;
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(sKeyPath))
            {
                Object oSavePassword = key.GetValue(c_sSavePassword);
                if (oSavePassword != null) bSavePassword = bool.Parse(oSavePassword.ToString());
            }
            return bSavePassword;
        }

        /// <summary>
        /// expiredDate is in milliseconds since the Unix epoch, UTC. nExpireDays is the number of
        /// whole days left, truncated, so an expiry 36 hours ahead gives 1. A missing or unreadable
        /// date reads as 0 and returns false, which callers treat as expired, and nExpireDays stays
        /// -1.
        /// </summary>
        static bool _checkExpired(string resp, out int nExpireDays)
        {
            nExpireDays = -1;
            ServerResponse sr = new ServerResponse(resp);
            ulong uint64 = sr.GetTokenUInt64("expiredDate");
            if(uint64 == 0) return false;
            DateTime refDate = new DateTime(1970, 1, 1, 0, 0, 0, 0);
            TimeSpan ts = refDate.AddMilliseconds(uint64) - DateTime.UtcNow;
            nExpireDays = ts.Days;
            return (nExpireDays >= 0);
        }

        /// <summary>
        /// Logs in silently from stored credentials. An empty product name needs no licence and
        /// succeeds at once, while a missing account or password fails with sErrMsg left null.
        /// Otherwise the stored password is decrypted, hashed and posted as LoginThread does. A
        /// connection error, a server error or an expired licence each fail with sErrMsg set.
        /// </summary>
        public static bool Checkout(string prodName, out string sErrMsg, out int nExpireDays)
        {
            sErrMsg = null;
            nExpireDays = -1;

            if (string.IsNullOrEmpty(prodName)) return true;
            string sAccount = GetAccount(prodName);
            if (string.IsNullOrEmpty(sAccount)) return false;
            string sPassword = GetPassword(prodName);
            if (string.IsNullOrEmpty(sPassword)) return false;

            sPassword = StringEncrypt.Decrypt(sPassword);

            // The previous cursor is restored on both the failure and the success path.
            Cursor oldCsr = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            string post = string.Format("product={0}&account={1}&password={2}&computerName={3}&os={4}&macAddress={5}",
                prodName, sAccount, MD5Checksum(sPassword), MachineName, OSVersion, MACaddress);
            string response;
            try
            {
                response = Server.SendPostRequest(Server.APIUserLogin, post);
            }
            catch (Exception ex)
            {
                Cursor.Current = oldCsr;
                sErrMsg = ex.Message;
                return false;
            }
            Cursor.Current = oldCsr;
            if (Server.SolveErrorMessage(response, out sErrMsg)) return false;
            if (!_checkExpired(response, out nExpireDays))
            {
                sErrMsg = prodName + " - License Expired";
                return false;
            }
            return true;
        }

        /// <summary>
        /// A null feature is formatted as an empty value in the post body.
        /// </summary>
        public static bool PayPalBuyAssist(string prodName, string HWID, string feature = null)
        {
            if (string.IsNullOrEmpty(HWID) || string.IsNullOrEmpty(prodName)) return false;
            string post = string.Format("hwid={0}&product={1}&feature={2}", HWID, prodName, feature);
            return _PayPalBuy(Server.APIPayPalAssist, post);
        }

        /// <summary>
        /// Posts to the fixed payment server, whose "message" should be the payment-link prefix
        /// followed by the URL; the text after the prefix is opened in the browser. Example:
        /// "payment link: X" yields "X". A connection error, a server error, a message without the
        /// prefix or a failed browser launch each show a box and return false.
        /// </summary>
        private static bool _PayPalBuy(string command, string post)
        {
            Cursor oldCsr = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            string response;
            try
            {
                response = Server.SendPostRequest(command, post, "http://licensing.example:2596/");
            }
            catch (Exception ex)
            {
                Cursor.Current = oldCsr;
                MessageBox.Show(ex.Message, "Connect License Server Failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            Cursor.Current = oldCsr;

            if (Server.ShowErrorMessage(response)) return false;

            // server <--> PayPal verifying. server prepair payment proposal, return payment link
            ServerResponse sr = new ServerResponse(response);
            string sResult = sr.GetTokenString("message");
            string sPayLink = "";
            if(!string.IsNullOrEmpty(sResult) && sResult.StartsWith(_sPaymentLink))
            {
                sPayLink = sResult.Substring(_sPaymentLink.Length);
            }
            if (string.IsNullOrEmpty(sPayLink))
            {
                MessageBox.Show(response, "Can't solve PayPal link", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            try
            {
                // open default web browser for user to login to paypal & pay license fee
                System.Diagnostics.Process.Start(sPayLink);
            }
            catch (Exception ex)
            {
                Cursor.Current = oldCsr;
                MessageBox.Show(ex.Message, "Open PayPal Link Failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds the payment URL locally, without a server call. The product name goes in the
        /// path, followed by "?extendMonth=3&amp;account=a" for month 3 and account "a". The values
        /// are not URL-encoded.
        /// </summary>
        public static bool PayPalBuyTRF(string prodName, string account, int month)
        {
            if (string.IsNullOrEmpty(prodName) || string.IsNullOrEmpty(account)) return false;
            string post = string.Format("?extendMonth={0}&account={1}", month, account);
            string sPayLink = "http://licensing.example:2596/v1/paypal/software/create-payment/" + prodName + post;
            try
            {
                // open default web browser for user to login to paypal & pay license fee
                System.Diagnostics.Process.Start(sPayLink);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Open PayPal Link Failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the Base64 of the 16-byte MD5 digest of the UTF-8 text, which is always 24
        /// characters. Null or empty input gives "" without hashing.
        /// </summary>
        static string MD5Checksum(string text)
        {
            if (string.IsNullOrEmpty(text)) return "";
            using (MD5 md5 = MD5.Create())
            {
                return Convert.ToBase64String(md5.ComputeHash(Encoding.UTF8.GetBytes(text)).ToArray());
            }
        }

        /// <summary>
        /// Runs on a worker thread, so it reads the control text through AccountText and
        /// PasswordText, which marshal to the UI thread. The controls are disabled for the request
        /// and re-enabled before any message box appears.
        /// </summary>
        private void LoginThread()
        {
            EnableWaiting(true);

            string post = string.Format("product={0}&account={1}&password={2}&computerName={3}&os={4}&macAddress={5}",
                productName, AccountText(), MD5Checksum(PasswordText()), MachineName, OSVersion, MACaddress);
            string response;
            try
            {
                response = Server.SendPostRequest(Server.APIUserLogin, post);
            }
            catch (Exception ex)
            {
                EnableWaiting(false);
                MessageBox.Show("Error: connect server failed - " + ex.Message, "Server", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            EnableWaiting(false);

            // A server error clears the saved password settings in the application settings store,
            // and the form stays open for another try.
            if (Server.ShowErrorMessage(response))
            {
                UniStdAssist.Mivoza.ServerSettings.Default.ServerLoginPassword = "";
                UniStdAssist.Mivoza.ServerSettings.Default.ServerLoginSavePassword = false;
                UniStdAssist.Mivoza.ServerSettings.Default.Save();
                return;
            }

            ServerResponse sr = new ServerResponse(response);
            int nExpireDays;
            // An expired licence shows the support contact with the account read from the
            // registry, where onLoginClick has just written it; the form stays open.
            if (!_checkExpired(response, out nExpireDays))
            {
                string sMsg = CONTACT_STR + GetAccount(productName);
                string sCaption = productName + " - License Expired";
                MessageBox.Show(sMsg, sCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            PostLoginSuccess();
        }

        /// <summary>
        /// Calls itself through Invoke when off the UI thread. It toggles every control placed
        /// directly on the form, Cancel included, so no button works during a request.
        /// </summary>
        private void EnableWaiting(bool enable)
        {
            if (this.InvokeRequired)
            {
                EnableWaitCursorCallback d = new EnableWaitCursorCallback(EnableWaiting);
                this.Invoke(d, new object[] { enable });
            }
            else
            {
                this.UseWaitCursor = enable;
                this.Cursor = enable ? Cursors.WaitCursor : Cursors.Default;
                foreach (Control c in this.Controls)
                {
                    c.Enabled = !enable;
                }
            }
        }

        /// <summary>
        /// Must run on the UI thread because it touches controls and closes the form, hence the
        /// Invoke. When the box is ticked the password is encrypted before storage; otherwise an
        /// empty string replaces it. Setting DialogResult to OK before Close is what makes Login
        /// return true.
        /// </summary>
        private void PostLoginSuccess()
        {
            if (this.InvokeRequired)
            {
                PostLoginSuccessCallback d = new PostLoginSuccessCallback(PostLoginSuccess);
                this.Invoke(d);
            }
            else
            {
                string sKeyPath = c_sKeyNameHeader + productName;
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(sKeyPath))
                {
                    if (checkSavePassword.Checked)
                    {
                        string encPassword = StringEncrypt.Encrypt(textPassword.Text);
                        key.SetValue(c_sPassword, encPassword);
                    }
                    else
                    {
                        key.SetValue(c_sPassword, "");
                    }
                    key.SetValue(c_sSavePassword, checkSavePassword.Checked.ToString());
                }
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        /// <summary>
        /// When called from another thread, goes through Invoke and casts the boxed result back to
        /// string.
        /// </summary>
        private string AccountText()
        {
            if (this.InvokeRequired)
            {
                GetCtrlTextCallback d = new GetCtrlTextCallback(AccountText);
                return (string)this.Invoke(d);
            }
            else
            {
                return textAccount.Text;
            }
        }

        private string PasswordText()
        {
            if (this.InvokeRequired)
            {
                GetCtrlTextCallback d = new GetCtrlTextCallback(PasswordText);
                return (string)this.Invoke(d);
            }
            else
            {
                return textPassword.Text;
            }
        }

        static string MachineName
        {
            get
            {
                if (string.IsNullOrEmpty(machineName)) machineName = Environment.MachineName;
                return machineName;
            }
        }

        static string OSVersion
        {
            get
            {
                if (string.IsNullOrEmpty(osVersion)) osVersion = Environment.OSVersion.VersionString;
                return osVersion;
            }
        }

        /// <summary>
        /// Takes the first Ethernet adapter's address as hex digits without separators. If there is
        /// none, the field stays null, the search repeats on the next call, and null formats as
        /// empty in the post.
        /// </summary>
        static string MACaddress
        {
            get
            {
                if (string.IsNullOrEmpty(macAddress))
                {
                    foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
                    {
                        if (adapter.NetworkInterfaceType == NetworkInterfaceType.Ethernet)
                        {
                            macAddress = adapter.GetPhysicalAddress().ToString();
                            break;
                        }
                    }
                }
                return macAddress;
            }
        }

        private void onFormLoad(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The account is saved before the attempt, whatever its outcome. The new thread keeps the
        /// dialog responsive while the request runs.
        /// </summary>
        private void onLoginClick(object sender, EventArgs e)
        {
            string sKeyPath = c_sKeyNameHeader + productName;
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(sKeyPath))
            {
                key.SetValue(c_sAccount, textAccount.Text);
            }
            new Thread(LoginThread).Start();
        }

        /// <summary>
        /// Writing the account first lets the constructor load it into the text box. Returns true
        /// only when PostLoginSuccess closed the dialog with OK; Cancel or closing the window gives
        /// false.
        /// </summary>
        public static bool Login(string prodName, string sAccount)
        {
            string sKeyPath = c_sKeyNameHeader + prodName;
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(sKeyPath))
            {
                key.SetValue(c_sAccount, sAccount);
            }

            ServerLoginForm form = new ServerLoginForm(prodName);
            form.ShowDialog();

            return (form.DialogResult == DialogResult.OK);
        }

        /// <summary>
        /// Sends a GET to the fixed payment server and, on success, replaces infoList with the
        /// pairs under "price", which may be null. Connection failures and server errors are shown
        /// in a box and return false.
        /// </summary>
        public static bool QueryProdInfo(string prodName, ref List<KeyValuePair<string, string>> infoList)
        {
            if (string.IsNullOrEmpty(prodName)) return false;

            Cursor oldCsr = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            string query = "product=" + prodName;
            string response;
            try
            {
                response = Server.SendGetRequest(Server.APIProdInfo, query, "http://licensing.example:2596/");
            }
            catch (Exception ex)
            {
                Cursor.Current = oldCsr;
                MessageBox.Show(ex.Message, "Connect License Server Failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            Cursor.Current = oldCsr;

            if (Server.ShowErrorMessage(response)) return false;

            ServerResponse sr = new ServerResponse(response);
            infoList = sr.GetTokenPropertyList("price");
            return true;
        }

        /// <summary>
        /// Releases the designer component container together with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and lays out the controls. Cancel closes the modal dialog through its
        /// DialogResult without a handler; only Login has a click handler.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ServerLoginForm));
            this.labelAccount = new Label();
            this.textAccount = new TextBox();
            this.labelPassword = new Label();
            this.textPassword = new TextBox();
            this.btnLogin = new Button();
            this.btnCancel = new Button();
            this.checkSavePassword = new CheckBox();
            this.SuspendLayout();
            // 
            // labelAccount
            // 
            this.labelAccount.Location = new Point(48, 20);
            this.labelAccount.Name = "labelAccount";
            this.labelAccount.Size = new Size(113, 25);
            this.labelAccount.TabIndex = 0;
            this.labelAccount.Text = "Email address:";
            this.labelAccount.TextAlign = ContentAlignment.MiddleRight;
            // 
            // textAccount
            // 
            this.textAccount.Location = new Point(167, 21);
            this.textAccount.Name = "textAccount";
            this.textAccount.Size = new Size(182, 25);
            this.textAccount.TabIndex = 1;
            // 
            // labelPassword
            // 
            this.labelPassword.Location = new Point(48, 61);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Size = new Size(113, 25);
            this.labelPassword.TabIndex = 2;
            this.labelPassword.Text = "Password:";
            this.labelPassword.TextAlign = ContentAlignment.MiddleRight;
            // 
            // textPassword
            // 
            this.textPassword.Location = new Point(167, 61);
            this.textPassword.Name = "textPassword";
            this.textPassword.PasswordChar = '*';
            this.textPassword.Size = new Size(182, 25);
            this.textPassword.TabIndex = 2;
            // 
            // btnLogin
            // 
            this.btnLogin.FlatStyle = FlatStyle.Flat;
            this.btnLogin.Location = new Point(139, 132);
            this.btnLogin.Name = "btnLogin";
            this.btnLogin.Size = new Size(75, 27);
            this.btnLogin.TabIndex = 4;
            this.btnLogin.Text = "Login";
            this.btnLogin.UseVisualStyleBackColor = true;
            this.btnLogin.Click += new EventHandler(this.onLoginClick);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.FlatStyle = FlatStyle.Flat;
            this.btnCancel.Location = new Point(239, 132);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 27);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // checkSavePassword
            // 
            this.checkSavePassword.AutoSize = true;
            this.checkSavePassword.Location = new Point(167, 94);
            this.checkSavePassword.Name = "checkSavePassword";
            this.checkSavePassword.Size = new Size(115, 21);
            this.checkSavePassword.TabIndex = 3;
            this.checkSavePassword.Text = "Save password";
            this.checkSavePassword.UseVisualStyleBackColor = true;
            // 
            // ServerLoginForm
            // 
            this.AutoScaleDimensions = new SizeF(7F, 17F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(438, 168);
            this.Controls.Add(this.checkSavePassword);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnLogin);
            this.Controls.Add(this.textPassword);
            this.Controls.Add(this.labelPassword);
            this.Controls.Add(this.textAccount);
            this.Controls.Add(this.labelAccount);
            this.Font = new Font("Segoe UI", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.Name = "ServerLoginForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Authentication";
            this.Load += new EventHandler(this.onFormLoad);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
