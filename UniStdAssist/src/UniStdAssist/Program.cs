/*
 * Sets the UI culture from the stored language before the main MDI form is created, so resources
 * resolve in that language, then runs the message loop on that form.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

namespace UniStdAssist
{
    internal static class Program
    {
        public static AssistantMDI mainform;

        [STAThread]
        private static void Main()
        {
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(LanguageSet.GetLang());
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            mainform = new AssistantMDI();
            Application.Run(mainform);
        }
    }
}
