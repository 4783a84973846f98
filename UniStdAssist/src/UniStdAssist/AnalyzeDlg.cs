using System;
using System.Windows.Forms;

namespace UniStdAssist
{
    /// <summary>
    /// DownloadDlg for a TRF generation running on the TRF child's worker thread: it shows the
    /// worker's progress and message, closes itself once the worker has ended, and Abort asks the
    /// worker to stop instead of closing at once.
    /// </summary>
    public class AnalyzeDlg : DownloadDlg
    {
        private TRFChild _trfChild;

        public AnalyzeDlg(TRFChild trfChild)
            : base("Analyzing...")
        {
            _trfChild = trfChild;
            IsDownloading = _trfChild.IsAnalyzing;
            Text = "Generate TRF Word File";
            StartPosition = FormStartPosition.CenterParent;
            progressBar_Current.Style = ProgressBarStyle.Continuous;
            button_Abort.DialogResult = DialogResult.None;
            button_Abort.Click += new EventHandler(button_Abort_Click);
            timer1.Tick += new EventHandler(timer1_TickProgress);
        }

        private void timer1_TickProgress(object sender, EventArgs e)
        {
            progressBar_Current.Value = Math.Min(Math.Max(_trfChild.analyzeProgress, 0), 100);
            label_Current.Text = _trfChild.analyzeMsg;
        }

        private void button_Abort_Click(object sender, EventArgs e)
        {
            button_Abort.Enabled = false;
            _trfChild.AbortAnalyzing();
        }
    }
}
