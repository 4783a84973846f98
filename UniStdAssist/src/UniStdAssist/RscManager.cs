using System;
using System.IO;

namespace UniStdAssist
{
    /// <summary>
    /// Where the program keeps its files. RscPath holds the standard library (Assistant) and the
    /// device libraries (DLL); UsrPath holds each standard's user data. Both folders are made on
    /// first use.
    /// </summary>
    public class RscManager
    {
        private static RscManager _instance;

        public static RscManager Get()
        {
            if (_instance == null)
                _instance = new RscManager();
            return _instance;
        }

        public string RscPath
        {
            get { return Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "UniStdAssist")).FullName; }
        }

        public string UsrPath
        {
            get { return Directory.CreateDirectory(Path.Combine(RscPath, "UsrData")).FullName; }
        }
    }
}
