// Stand-in for Microsoft Word's interop library (Microsoft.Office.Interop.Word), for running
// UniStdAssist under Mono. It is not Word: no Word program is started, the application object
// only keeps the documents it opened (HTML files, see Document.cs) and its settings.
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Word
{
    public class _Application
    {
        private bool _visible;

        internal _Application()
        {
            Documents = new Documents(this);
        }

        internal _Document ActiveDocument;

        public Documents Documents { get; private set; }

        /// <summary>
        /// There is no window. Showing the application writes each document that has no file yet
        /// to its view file (see Document.cs), and keeps doing so after every change.
        /// </summary>
        public bool Visible
        {
            get { return _visible; }
            set
            {
                _visible = value;
                foreach (_Document document in Documents.Items)
                {
                    document.Changed();
                }
            }
        }

        public WdAlertLevel DisplayAlerts { get; set; }

        public bool ScreenUpdating { get; set; }

        public bool CheckLanguage { get; set; }

        /// <summary>The selection of the active document (the last one opened, added, activated or selected in).</summary>
        public Selection Selection
        {
            get { return ActiveDocument == null ? null : ActiveDocument.DocSelection; }
        }

        public void Activate()
        {
        }

        public void Quit(ref object SaveChanges)
        {
            foreach (_Document document in new List<_Document>(Documents.Items))
            {
                document.Close(SaveChanges);
            }
        }

        public void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
        {
            Quit(ref SaveChanges);
        }
    }

    public class Application : _Application
    {
        public Application()
        {
        }
    }
}
