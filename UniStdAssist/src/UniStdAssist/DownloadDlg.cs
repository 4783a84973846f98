/*
 * Shows a caption over a marquee bar and polls IsDownloading every 200 ms, closing itself once
 * that callback returns false.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace UniStdAssist
{
    public partial class DownloadDlg : Form
    {        
        public delegate bool IsDownloadingCallback();
        /// <summary>
        /// Must be assigned before the first tick, because the timer starts enabled and calls this
        /// without a null check.
        /// </summary>
        public IsDownloadingCallback IsDownloading = null;
        public Point Origin = Point.Empty;

        public DownloadDlg(string caption)
        {
            InitializeComponent();
            label_Current.Text = caption;            
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            if (!IsDownloading())
                Close();
        }

        private void DownloadDlg_Shown(object sender, EventArgs e)
        {
            if (!Origin.IsEmpty)
                DesktopLocation = Origin;
        }

    }
}
