/*
 * Shows the license dialog for one standard. The constructor puts the SDK's hardware ID in the
 * read-only box and adds a checkbox for each standard the SDK reports: the standard passed in is
 * checked and editable, and the others are disabled and only show whether they hold a license.
 * Typing a key longer than six characters enables Activate, which sends the trimmed key to the SDK
 * and, if it is accepted, lists the licensed features and closes with OK. The PayPal button starts
 * a purchase for this SDK, device ID and standard.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace UniStdAssist
{
    public partial class AssistantLicenseDlg : Form
    {
        assStandard _standard;
        assDeviceSDK _SDK;

        public AssistantLicenseDlg(assStandard standard)
        {
            _standard = standard;
            _SDK = _standard.SDK;
            InitializeComponent();
            textBoxID.Text = _SDK.GetHardwareID();

            List<assStandard> stds = _SDK.GetStandards();
            // Checkboxes are stacked from the panel's display origin, indented by twice the
            // panel's left margin; each one moves the next down by its own height plus two top
            // margins.
            Point pt = panel1.DisplayRectangle.Location;
            pt.X += 2 * panel1.Margin.Left;
            pt.Y += panel1.Margin.Top;
            foreach (assStandard std in stds)
            {
                CheckBox ckBox = new CheckBox();
                ckBox.AutoSize = true;
                ckBox.Text = std.Name;
                // The object casts force a reference comparison, so only the exact instance passed
                // in counts as the current standard, not one that merely has the same name.
                if ((Object)std == (Object)_standard) {
                    ckBox.Checked = true;
                } else {
                    ckBox.Checked = _SDK.HasLicense(std);
                    ckBox.Enabled = false;
                }
                panel1.Controls.Add(ckBox);
                // Height is read after the AutoSize box is added, so the spacing follows each
                // checkbox's actual size.
                ckBox.Location = pt;
                pt.Y += ckBox.Height + 2 * panel1.Margin.Top;
            }
        }

        private void button_Active_Click(object sender, EventArgs e)
        {
            if (_SDK.ActiveLicense(textBoxKey.Text.Trim())) {
                string feats = "Below Standard Assistant Authorization has been grant!\n";
                List<string> features = _SDK.GetLicenseFeatures();
                if (features != null && features.Count > 0) {
                    foreach (string feature in features) {
                        feats += "\n\t" + feature;
                    }
                }
                MessageBox.Show(feats, "License Activation Succeed!");
                // Setting DialogResult closes the modal dialog; a rejected key leaves it open for
                // another try.
                DialogResult = DialogResult.OK;
            } else {
                MessageBox.Show("Wrong Activation Key!", "License Activation Failed!");
            }
        }

        private void textBoxKey_TextChanged(object sender, EventArgs e)
        {
            // This is only a length check; whether the key is valid is decided by the SDK on
            // click.
            button_Active.Enabled = (textBoxKey.Text.Length > 6);
        }

        private void button_PayPal_Click(object sender, EventArgs e)
        {
            // The device ID is read from the text box the constructor filled, and the message
            // shows only when the purchase call returns true.
            if (MivoZa.ServerLoginForm.PayPalBuyAssist(LicenseManager.SDKNameToProd(_SDK.Name), textBoxID.Text, LicenseManager.StdNameToFeature(_standard.Name))) {
                MessageBox.Show("Please wait for the \"Assistant New Feature Buy\" EMail then input the Activation key to grant the authorization.\n\nThank You!", "Redirect to PayPal Transation Succeed");
            }
        }
    }
}
