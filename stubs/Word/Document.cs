// Stand-in for Microsoft Word's interop library (Microsoft.Office.Interop.Word), for running
// UniStdAssist under Mono. It is not Word and reads no Word file: it declares only the types and
// members that UniStdAssist calls, and they work on HTML files.
//
// Document format (templates must be written this way):
// - A document is an HTML file, read as UTF-8. Well-formed XHTML is the safe form; loose HTML
//   (void tags, unclosed p/li/tr/td/th, unquoted attributes) is read too. The file extension does
//   not matter (a TRF template is "<Base>.doc" holding HTML).
// - Text: only the text inside <body> counts (the whole file when there is no <body>). Runs of
//   white space count as one space; <br /> counts as one line break. Range Start/End are
//   character positions in that text.
// - A comment is any element with a data-comment attribute:
//       <span data-comment="4.2:Result">value</span>
//   The attribute holds the comment's text (the expression: Comment.Range.Text), written with
//   &amp; &lt; &gt; &quot; for & < > " (a bare & that starts no entity is read as &). The element's
//   content is the comment's scope (Comment.Scope). The scope must hold at least one character
//   (the placeholder text, or &nbsp;). Comments are numbered 1, 2, ... in document order.
// - A comment whose expression gives a table (TABLE, CDCA_Table$...) is best a <div> (standing in
//   the body, another div, or a table cell): the table goes inside it. A table put into a <span>
//   or <p> splits them around it.
// - A DELETE_ROW comment stands inside the table row (<tr>) it removes; one per row at most.
// - Tables are <table> with <tr> rows (directly or in thead/tbody/tfoot) of <td>/<th> cells.
//   Cell(r, c) is the c-th cell element of the r-th row of that table (1-based; nested tables
//   are not counted). Tables are counted in document order, nested ones excluded.
// - Save and SaveAs write HTML (UTF-8) whatever format is asked. DeleteAllComments removes the
//   data-comment attributes and unwraps the elements left with no attribute, keeping their content.
// - Formatting is written as inline CSS: Font.Color as color:#rrggbb, Font.Bold as
//   font-weight:bold, ParagraphFormat.Alignment as text-align, table Borders as border styles;
//   PageSetup.Orientation landscape as "@page { size: landscape; }" in a <style> in the head.
// - A new document (Documents.Add) has no file. Word would show it in its window; here, while the
//   Application is Visible, it is written after every change to <temp folder>/DocumentN.html.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using WordRange = Microsoft.Office.Interop.Word.Range;

namespace Microsoft.Office.Interop.Word
{
    public class Documents
    {
        private readonly _Application _app;
        private static int _newCount;

        internal Documents(_Application app)
        {
            _app = app;
        }

        internal readonly List<_Document> Items = new List<_Document>();

        public Document Open(ref object FileName, ref object ConfirmConversions, ref object ReadOnly, ref object AddToRecentFiles,
            ref object PasswordDocument, ref object PasswordTemplate, ref object Revert, ref object WritePasswordDocument,
            ref object WritePasswordTemplate, ref object Format, ref object Encoding, ref object Visible,
            ref object OpenAndRepair, ref object DocumentDirection, ref object NoEncodingDialog, ref object XMLTransform)
        {
            string path = Path.GetFullPath((string)FileName);
            Document document = new Document(_app, HtmlReader.Parse(File.ReadAllText(path)), path);
            Items.Add(document);
            _app.ActiveDocument = document;
            return document;
        }

        public Document Add(ref object Template, ref object NewTemplate, ref object DocumentType, ref object Visible)
        {
            string html = "<!DOCTYPE html><html><head><meta charset=\"utf-8\" /></head><body></body></html>";
            Document document = new Document(_app, HtmlReader.Parse(html), null);
            document.NewName = "Document" + System.Threading.Interlocked.Increment(ref _newCount);
            Items.Add(document);
            _app.ActiveDocument = document;
            document.Changed();
            return document;
        }
    }

    public class _Document
    {
        internal readonly _Application App;
        internal readonly HtmlNode Root;
        internal readonly HtmlNode Body;
        internal string NewName;
        internal Selection DocSelection;
        private string _path;
        private readonly Dictionary<HtmlNode, Comment> _comments = new Dictionary<HtmlNode, Comment>();
        private WdOrientation _orientation;

        internal _Document(_Application app, HtmlNode root, string path)
        {
            App = app;
            Root = root;
            _path = path;
            List<HtmlNode> elements = new List<HtmlNode>();
            root.CollectElements(elements);
            Body = elements.Find(e => e.Name == "body") ?? root;
            DocSelection = new Selection(this, WordRange.Offsets(this, 0, 0));
        }

        public bool TrackRevisions { get; set; }

        public string FullName
        {
            get { return _path ?? NewName; }
        }

        public Comments Comments
        {
            get { return new Comments(this); }
        }

        public Tables Tables
        {
            get { return Content.Tables; }
        }

        public Range Content
        {
            get { return WordRange.Contents(this, Body); }
        }

        public Window ActiveWindow
        {
            get { return new Window(this); }
        }

        public PageSetup PageSetup
        {
            get { return new PageSetup(this); }
        }

        public Range Range(ref object Start, ref object End)
        {
            int start = Start == null || Start is Missing ? 0 : Convert.ToInt32(Start);
            int end = End == null || End is Missing ? Body.InnerText.Length : Convert.ToInt32(End);
            return WordRange.Offsets(this, Math.Min(start, end), Math.Max(start, end));
        }

        public void Activate()
        {
            App.ActiveDocument = this;
        }

        public void DeleteAllComments()
        {
            foreach (HtmlNode element in CommentElements())
            {
                element.RemoveAttribute("data-comment");
                if (element.Attributes.Count == 0)
                {
                    foreach (HtmlNode child in element.Children.ToArray())
                    {
                        child.Remove();
                        element.Parent.InsertBefore(child, element);
                    }
                    element.Remove();
                }
            }
            _comments.Clear();
            Changed();
        }

        public void Save()
        {
            _write(FullName);
        }

        public void SaveAs(ref object FileName, ref object FileFormat, ref object LockComments, ref object Password,
            ref object AddToRecentFiles, ref object WritePassword, ref object ReadOnlyRecommended, ref object EmbedTrueTypeFonts,
            ref object SaveNativePictureFormat, ref object SaveFormsData, ref object SaveAsAOCELetter, ref object Encoding,
            ref object InsertLineBreaks, ref object AllowSubstitutions, ref object LineEnding, ref object AddBiDiMarks)
        {
            _path = Path.GetFullPath((string)FileName);
            _write(_path);
        }

        public void Close(object SaveChanges = null, object OriginalFormat = null, object RouteDocument = null)
        {
            if (SaveChanges is bool && (bool)SaveChanges)
            {
                Save();
            }
            App.Documents.Items.Remove(this);
            if (App.ActiveDocument == this)
            {
                List<_Document> open = App.Documents.Items;
                App.ActiveDocument = open.Count > 0 ? open[open.Count - 1] : null;
            }
        }

        public void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
        {
            Close(SaveChanges, OriginalFormat, RouteDocument);
        }

        internal WdOrientation Orientation
        {
            get { return _orientation; }
            set
            {
                _orientation = value;
                List<HtmlNode> elements = new List<HtmlNode>();
                Root.CollectElements(elements);
                HtmlNode style = elements.Find(e => e.Name == "style" && e.GetAttribute("id") == "word-page-setup");
                if (style == null)
                {
                    style = HtmlNode.NewElement("style");
                    style.SetAttribute("id", "word-page-setup");
                    (elements.Find(e => e.Name == "head") ?? Root).Append(style);
                }
                style.Children.Clear();
                style.Append(new HtmlNode { Name = "!", Text = value == WdOrientation.wdOrientLandscape ? "@page { size: landscape; }" : "@page { size: portrait; }" });
                Changed();
            }
        }

        internal List<HtmlNode> CommentElements()
        {
            List<HtmlNode> elements = new List<HtmlNode>();
            Body.CollectElements(elements);
            return elements.FindAll(e => e.GetAttribute("data-comment") != null);
        }

        internal Comment CommentFor(HtmlNode element)
        {
            Comment comment;
            if (!_comments.TryGetValue(element, out comment))
            {
                comment = new Comment(this, element);
                _comments.Add(element, comment);
            }
            return comment;
        }

        internal List<HtmlNode> TextNodes()
        {
            List<HtmlNode> leaves = new List<HtmlNode>();
            Body.CollectText(leaves);
            return leaves;
        }

        /// <summary>Character position of an element's content in the body text.</summary>
        internal void Measure(HtmlNode element, out int start, out int end)
        {
            if (!element.IsInside(Body))
            {
                throw new InvalidOperationException("The object has been deleted.");
            }
            start = 0;
            _offsetOf(Body, element, ref start);
            end = start + element.InnerText.Length;
        }

        private static bool _offsetOf(HtmlNode node, HtmlNode target, ref int pos)
        {
            if (node == target)
            {
                return true;
            }
            if (node.IsText)
            {
                pos += node.Text.Length;
                return false;
            }
            foreach (HtmlNode child in node.Children)
            {
                if (_offsetOf(child, target, ref pos))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Called after every change. A document without a file is written to its view file
        /// while the application is visible (Word would show it in its window).
        /// </summary>
        internal void Changed()
        {
            if (_path == null && App.Visible)
            {
                _write(Path.Combine(Path.GetTempPath(), NewName + ".html"));
            }
        }

        private void _write(string path)
        {
            File.WriteAllText(path, HtmlWriter.Write(Root), new UTF8Encoding(false));
        }
    }

    public class Document : _Document
    {
        internal Document(_Application app, HtmlNode root, string path)
            : base(app, root, path)
        {
        }
    }

    public class Window
    {
        private readonly _Document _doc;

        internal Window(_Document doc)
        {
            _doc = doc;
        }

        public Selection Selection
        {
            get { return _doc.DocSelection; }
        }
    }

    public class PageSetup
    {
        private readonly _Document _doc;

        internal PageSetup(_Document doc)
        {
            _doc = doc;
        }

        public WdOrientation Orientation
        {
            get { return _doc.Orientation; }
            set { _doc.Orientation = value; }
        }
    }

    public class Comments
    {
        private readonly _Document _doc;

        internal Comments(_Document doc)
        {
            _doc = doc;
        }

        public int Count
        {
            get { return _doc.CommentElements().Count; }
        }

        public Comment this[int Index]
        {
            get
            {
                List<HtmlNode> elements = _doc.CommentElements();
                if (Index < 1 || Index > elements.Count)
                {
                    throw new ArgumentOutOfRangeException("Index", "The requested member of the collection does not exist.");
                }
                return _doc.CommentFor(elements[Index - 1]);
            }
        }
    }

    public class Comment
    {
        private readonly _Document _doc;
        private readonly HtmlNode _element;

        internal Comment(_Document doc, HtmlNode element)
        {
            _doc = doc;
            _element = element;
        }

        /// <summary>The comment's own text: the data-comment attribute.</summary>
        public Range Range
        {
            get { return WordRange.CommentText(_doc, _element); }
        }

        /// <summary>The text the comment is attached to: the element's content.</summary>
        public Range Scope
        {
            get { return WordRange.Contents(_doc, _element); }
        }
    }

    public class Selection
    {
        internal readonly _Document Doc;
        internal Range Range;

        internal Selection(_Document doc, Range range)
        {
            Doc = doc;
            Range = range;
        }

        public Rows Rows
        {
            get { return new Rows(this); }
        }

        public void Copy()
        {
            Range.Copy();
        }

        public void Paste()
        {
            Range.Paste();
        }
    }

    public class Rows
    {
        private readonly Selection _selection;

        internal Rows(Selection selection)
        {
            _selection = selection;
        }

        /// <summary>Deletes the table rows the selection touches; a table left without rows goes too.</summary>
        public void Delete()
        {
            List<HtmlNode> rows = new List<HtmlNode>();
            foreach (HtmlNode node in _selection.Range.TouchedNodes())
            {
                HtmlNode row = node.Name == "tr" ? node : node.Ancestor("tr");
                if (node.Name == "table")
                {
                    rows.AddRange(Table.RowsOf(node));
                }
                else if (row != null && !rows.Contains(row))
                {
                    rows.Add(row);
                }
            }
            if (rows.Count == 0)
            {
                throw new InvalidOperationException("The selection is not in a table.");
            }
            foreach (HtmlNode row in rows)
            {
                HtmlNode table = row.Ancestor("table");
                row.Remove();
                if (table != null && Table.RowsOf(table).Count == 0)
                {
                    table.Remove();
                }
            }
            _selection.Doc.Changed();
        }
    }
}
