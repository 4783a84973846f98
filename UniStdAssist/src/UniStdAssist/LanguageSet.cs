/*
 * Stores per-user settings under one registry key in HKEY_CURRENT_USER: the UI language and four
 * remembered folder paths. Readers open the key read-only and fall back to a default when the key
 * or value is absent. Writers create the key when it does not exist yet. Program.Main reads the
 * language before any form is created.
 */
using Microsoft.Win32;

namespace UniStdAssist
{
    internal class LanguageSet
    {
        private const string c_sSECGKeyName = "Software\\Mivoza\\UniStdAssist";
        private const string c_sLangValueName = "Language";
        private const string c_sExportPathName = "ExportPath";
        private const string c_sImportPathName = "ImportPath";
        private const string c_sTextParamPathName = "TextParamPath";
        private const string c_sOutputWordPathName = "OutputWordPath";

        /// <summary>
        /// Order matters here: the Get/Set pairs below use positions 0 to 3 for the export, import,
        /// text-parameter and output-word paths.
        /// </summary>
        private static string[] s_PathNames = new string[] { c_sExportPathName, c_sImportPathName, c_sTextParamPathName, c_sOutputWordPathName };

        public static string GetLang()
        {
            // This default is used when nothing is stored. Program.Main passes the result to
            // CultureInfo, so a stored value must be a culture name that CultureInfo accepts.
            string lang = "en";
            using RegistryKey key = Registry.CurrentUser.OpenSubKey(c_sSECGKeyName);
            if (key != null)
            {
                object value = key.GetValue(c_sLangValueName);
                if (value != null)
                    lang = value.ToString();
            }
            return lang;
        }

        public static void SetLang(string sLang)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(c_sSECGKeyName))
            {
                key.SetValue(c_sLangValueName, sLang);
            }
        }

        private static string iGetPath(string sName)
        {
            // An empty string is returned when the key or the value is missing.
            string path = "";
            using RegistryKey key = Registry.CurrentUser.OpenSubKey(c_sSECGKeyName);
            if (key != null)
            {
                object value = key.GetValue(sName);
                if (value != null)
                    path = value.ToString();
            }
            return path;
        }

        private static void iSetPath(string sName, string sPath)
        {
            // CreateSubKey opens the key for writing and creates it on the first save.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(c_sSECGKeyName))
            {
                key.SetValue(sName, sPath);
            }
        }

        public static string GetExportPath()
        {
            return iGetPath(s_PathNames[0]);
        }

        public static void SetExportPath(string sPath)
        {
            iSetPath(s_PathNames[0], sPath);
        }

        public static string GetImportPath()
        {
            return iGetPath(s_PathNames[1]);
        }

        public static void SetImportPath(string sPath)
        {
            iSetPath(s_PathNames[1], sPath);
        }

        public static string GetTextParamPath()
        {
            return iGetPath(s_PathNames[2]);
        }

        public static void SetTextParamPath(string sPath)
        {
            iSetPath(s_PathNames[2], sPath);
        }

        public static string GetOutputWordPath()
        {
            return iGetPath(s_PathNames[3]);
        }

        public static void SetOutputWordPath(string sPath)
        {
            iSetPath(s_PathNames[3], sPath);
        }
    }
}
