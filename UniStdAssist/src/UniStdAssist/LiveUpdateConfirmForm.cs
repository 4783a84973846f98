/*
 * Yes/No confirmation dialog laid out like a message box, with a "don't ask again" check box and
 * an optional release-note button. The constructor picks the system icon from the MessageBoxIcon
 * value. After ShowDialog the caller reads DialogResult and IgnoreUpdate.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace UniStdAssist
{
    public partial class LiveUpdateConfirmForm : Form
    {
        private string _releaseNoteFile;

        public LiveUpdateConfirmForm(string text, string caption, string releaseNoteFile, MessageBoxIcon icon)
        {
            InitializeComponent();
            pictureIcon.Image = SystemIcons.Question.ToBitmap();
            labelMessage.Text = text;
            Text = caption;

            // Only Error, Information, Question and Warning (and their aliases) are accepted. Any
            // other value, such as None, throws after InitializeComponent has already run.
            switch (icon)
            {
                case MessageBoxIcon.Error:
                    pictureIcon.Image = SystemIcons.Error.ToBitmap();
                    break;
                case MessageBoxIcon.Information:
                    pictureIcon.Image = SystemIcons.Information.ToBitmap();
                    break;
                case MessageBoxIcon.Question:
                    pictureIcon.Image = SystemIcons.Question.ToBitmap();
                    break;
                case MessageBoxIcon.Warning:
                    pictureIcon.Image = SystemIcons.Warning.ToBitmap();
                    break;
                default:
                    throw new InvalidEnumArgumentException();
            }

            // The button stays hidden for a null or empty path, so the click handler only runs
            // once _releaseNoteFile is set.
            if (releaseNoteFile != null && releaseNoteFile.Length > 0)
            {
                _releaseNoteFile = releaseNoteFile;
                button_releaseNote.Visible = true;
            }
        }

        public bool IgnoreUpdate
        {
            get { return checkIgnore.Checked; }
        }

        private void button_releaseNote_Click(object sender, EventArgs e)
        {
            using (ReleaseNote_Dlg dlg = new ReleaseNote_Dlg(_releaseNoteFile))
                dlg.ShowDialog();
        }
    }
}
