// Stand-in for Microsoft Word's interop library (Microsoft.Office.Interop.Word), for running
// UniStdAssist under Mono. It is not Word: a Range here is a stretch of an HTML document's body
// text (see Document.cs for the format), its formatting is written as inline CSS.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Microsoft.Office.Interop.Word
{
    public class Range
    {
        private enum Kind
        {
            Offsets,        // characters _start.._end of the body text
            Contents,       // the content of _element (a comment's scope, a cell, the body)
            Element,        // _element itself (a table)
            CommentText     // a comment's own text: the data-comment attribute of _element
        }

        private static readonly string[] _blockElements = { "table", "div", "p", "ul", "ol", "h1", "h2", "h3", "h4", "h5", "h6", "blockquote", "pre" };
        private static readonly string[] _flowContainers = { "#document", "html", "body", "div", "td", "th", "li", "blockquote" };

        // Word copies through the system clipboard; the stand-in keeps its own, in this process.
        private static List<HtmlNode> _clipboard;

        private readonly _Document _doc;
        private readonly Kind _kind;
        private readonly HtmlNode _element;
        private readonly int _start;
        private readonly int _end;

        private Range(_Document doc, Kind kind, HtmlNode element, int start, int end)
        {
            _doc = doc;
            _kind = kind;
            _element = element;
            _start = start;
            _end = end;
        }

        internal static Range Offsets(_Document doc, int start, int end)
        {
            return new Range(doc, Kind.Offsets, null, start, end);
        }

        internal static Range Contents(_Document doc, HtmlNode element)
        {
            return new Range(doc, Kind.Contents, element, 0, 0);
        }

        internal static Range Whole(_Document doc, HtmlNode element)
        {
            return new Range(doc, Kind.Element, element, 0, 0);
        }

        internal static Range CommentText(_Document doc, HtmlNode element)
        {
            return new Range(doc, Kind.CommentText, element, 0, 0);
        }

        public int Start
        {
            get
            {
                int start, end;
                _bounds(out start, out end);
                return start;
            }
        }

        public int End
        {
            get
            {
                int start, end;
                _bounds(out start, out end);
                return end;
            }
        }

        public string Text
        {
            get
            {
                switch (_kind)
                {
                    case Kind.CommentText:
                        return _element.GetAttribute("data-comment");
                    case Kind.Offsets:
                        // The body text has no paragraph, cell or row marks, so these offsets, and
                        // Start and End, do not line up with Word's character positions for the
                        // same content.
                        string text = _doc.Body.InnerText;
                        int start = Math.Min(_start, text.Length);
                        return text.Substring(start, Math.Min(_end, text.Length) - start);
                    default:
                        return _element.InnerText;
                }
            }
            set
            {
                if (_kind == Kind.CommentText)
                {
                    _element.SetAttribute("data-comment", value ?? "");
                }
                else if (_kind == Kind.Contents)
                {
                    // The new text takes the place (and so the formatting) of the first piece of
                    // text in the element; the other pieces go.
                    List<HtmlNode> leaves = new List<HtmlNode>();
                    _element.CollectText(leaves);
                    if (leaves.Count == 0)
                    {
                        _element.Append(HtmlNode.NewText(value ?? ""));
                    }
                    else
                    {
                        leaves[0].Text = value ?? "";
                        for (int i = 1; i < leaves.Count; i++)
                        {
                            leaves[i].Remove();
                        }
                    }
                }
                else
                {
                    Replace(new List<HtmlNode> { HtmlNode.NewText(value ?? "") });
                    return;
                }
                _doc.Changed();
            }
        }

        public Font Font
        {
            get { return new Font(this); }
        }

        public ParagraphFormat ParagraphFormat
        {
            get { return new ParagraphFormat(this); }
        }

        public Tables Tables
        {
            get { return new Tables(_doc, FormatTarget()); }
        }

        public void Select()
        {
            _doc.DocSelection.Range = this;
            _doc.App.ActiveDocument = _doc;
        }

        internal _Document Doc
        {
            get { return _doc; }
        }

        /// <summary>The element that carries the range's formatting: the bound element, or the innermost one holding all of the range.</summary>
        internal HtmlNode FormatTarget()
        {
            // Word gives a comment's range a Font and a ParagraphFormat, but this stub throws when
            // either is asked for on a comment's own text.
            if (_kind == Kind.CommentText)
            {
                throw new NotSupportedException("A comment's own text has no formatting here.");
            }
            if (_element != null)
            {
                return _element;
            }
            // For a range of characters, the formatting goes on the innermost element holding all
            // of it. That element can take in text outside the range, up to a whole paragraph or
            // the body, whereas Word formats only the range's own characters.
            List<HtmlNode> leaves = TouchedNodes();
            if (leaves.Count == 0)
            {
                return _doc.Body;
            }
            HtmlNode target = leaves[0].Parent;
            while (!leaves[leaves.Count - 1].IsInside(target))
            {
                target = target.Parent;
            }
            return target;
        }

        /// <summary>The bound element, or the text nodes the range covers (the one at its start when it is empty).</summary>
        internal List<HtmlNode> TouchedNodes()
        {
            if (_element != null)
            {
                return new List<HtmlNode> { _element };
            }
            List<HtmlNode> touched = new List<HtmlNode>();
            int pos = 0;
            foreach (HtmlNode leaf in _doc.TextNodes())
            {
                int leafEnd = pos + leaf.Text.Length;
                bool inside = _start < _end ? pos < _end && leafEnd > _start : pos <= _start && _start < leafEnd;
                if (inside)
                {
                    touched.Add(leaf);
                }
                pos = leafEnd;
            }
            return touched;
        }

        internal void Copy()
        {
            List<HtmlNode> clip = new List<HtmlNode>();
            if (_kind == Kind.Element)
            {
                clip.Add(_element.Clone(true));
            }
            else if (_kind == Kind.Contents)
            {
                foreach (HtmlNode child in _element.Children)
                {
                    clip.Add(child.Clone(true));
                }
            }
            else
            {
                clip.Add(HtmlNode.NewText(Text));
            }
            _clipboard = clip;
        }

        internal void Paste()
        {
            if (_clipboard == null)
            {
                return;
            }
            List<HtmlNode> nodes = new List<HtmlNode>();
            foreach (HtmlNode node in _clipboard)
            {
                nodes.Add(node.Clone(true));
            }
            Replace(nodes);
        }

        /// <summary>
        /// Puts the nodes in the range's place. A block (a table ...) put inside a span or a
        /// paragraph splits them, up to the nearest body, div, cell or list item.
        /// </summary>
        internal void Replace(List<HtmlNode> nodes)
        {
            HtmlNode marker = _cut();
            if (nodes.Exists(n => Array.IndexOf(_blockElements, n.Name) >= 0))
            {
                while (marker.Parent != null && Array.IndexOf(_flowContainers, marker.Parent.Name) < 0)
                {
                    HtmlNode parent = marker.Parent;
                    HtmlNode after = parent.Clone(false);
                    after.RemoveAttribute("data-comment");
                    after.RemoveAttribute("id");
                    int index = parent.Children.IndexOf(marker);
                    foreach (HtmlNode child in parent.Children.GetRange(index + 1, parent.Children.Count - index - 1))
                    {
                        child.Remove();
                        after.Append(child);
                    }
                    marker.Remove();
                    parent.Parent.InsertAfter(marker, parent);
                    if (after.Children.Count > 0)
                    {
                        parent.Parent.InsertAfter(after, marker);
                    }
                    if (parent.Children.Count == 0 && parent.GetAttribute("data-comment") == null)
                    {
                        parent.Remove();
                    }
                }
            }
            foreach (HtmlNode node in nodes)
            {
                marker.Parent.InsertBefore(node, marker);
            }
            marker.Remove();
            _doc.Changed();
        }

        /// <summary>Removes the range's content and leaves an empty text node in its place.</summary>
        private HtmlNode _cut()
        {
            HtmlNode marker = HtmlNode.NewText("");
            if (_kind == Kind.Element)
            {
                _element.Parent.InsertBefore(marker, _element);
                _element.Remove();
                return marker;
            }
            if (_kind == Kind.Contents)
            {
                foreach (HtmlNode child in _element.Children.ToArray())
                {
                    child.Remove();
                }
                _element.Append(marker);
                return marker;
            }
            if (_kind == Kind.CommentText)
            {
                // Word can paste into a comment, but here Paste or Replace on a comment's own text
                // throws. Only the Text setter can change that text.
                throw new NotSupportedException("A comment's own text cannot hold content here.");
            }

            // Split the text nodes at both ends, so that the range covers whole text nodes.
            _splitAt(_end);
            _splitAt(_start);
            int pos = 0;
            HtmlNode first = null;
            List<HtmlNode> covered = new List<HtmlNode>();
            foreach (HtmlNode leaf in _doc.TextNodes())
            {
                if (first == null && pos >= _start && leaf.Text.Length > 0)
                {
                    first = leaf;
                }
                if (pos >= _start && pos + leaf.Text.Length <= _end && leaf.Text.Length > 0)
                {
                    covered.Add(leaf);
                }
                pos += leaf.Text.Length;
            }
            if (first == null)
            {
                _doc.Body.Append(marker);
            }
            else
            {
                first.Parent.InsertBefore(marker, first);
            }
            foreach (HtmlNode leaf in covered)
            {
                leaf.Remove();
            }
            return marker;
        }

        private void _splitAt(int offset)
        {
            int pos = 0;
            foreach (HtmlNode leaf in _doc.TextNodes())
            {
                int length = leaf.Text.Length;
                if (pos < offset && offset < pos + length)
                {
                    HtmlNode rest = HtmlNode.NewText(leaf.Text.Substring(offset - pos));
                    leaf.Text = leaf.Text.Substring(0, offset - pos);
                    leaf.Parent.InsertAfter(rest, leaf);
                    return;
                }
                pos += length;
            }
        }

        private void _bounds(out int start, out int end)
        {
            switch (_kind)
            {
                case Kind.Offsets:
                    start = _start;
                    end = _end;
                    break;
                case Kind.CommentText:
                    start = 0;
                    end = Text.Length;
                    break;
                default:
                    _doc.Measure(_element, out start, out end);
                    break;
            }
        }
    }

    /// <summary>Font of a range, kept as inline CSS on the element that carries the range.</summary>
    public class Font
    {
        private const int _automatic = -16777216;
        private readonly Range _range;

        internal Font(Range range)
        {
            _range = range;
        }

        public WdColor Color
        {
            get
            {
                // Where the range spans text in different colours, this reads the shared enclosing
                // element and so gives one colour, whereas Word returns wdUndefined (9999999).
                string css = _range.FormatTarget().GetStyle("color");
                int rgb;
                if (css == null || !css.StartsWith("#") || css.Length != 7
                    || !int.TryParse(css.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out rgb))
                {
                    return (WdColor)_automatic;
                }
                return (WdColor)(((rgb >> 16) & 0xFF) | (rgb & 0xFF00) | ((rgb & 0xFF) << 16));
            }
            set
            {
                int bgr = (int)value;
                string css = bgr < 0 ? null : string.Format("#{0:X2}{1:X2}{2:X2}", bgr & 0xFF, (bgr >> 8) & 0xFF, (bgr >> 16) & 0xFF);
                _range.FormatTarget().SetStyle("color", css);
                _range.Doc.Changed();
            }
        }

        /// <summary>-1 (true) when bold, as Word gives it; any non-zero value sets bold.</summary>
        public int Bold
        {
            // Mixed bold and plain text gives 0 or -1 here, taken from the enclosing element,
            // never wdUndefined (9999999) as in Word. Setting wdToggle (9999998), which toggles
            // bold in Word, just sets bold here.
            get { return _range.FormatTarget().GetStyle("font-weight") == "bold" ? -1 : 0; }
            set
            {
                _range.FormatTarget().SetStyle("font-weight", value != 0 ? "bold" : null);
                _range.Doc.Changed();
            }
        }
    }

    public class ParagraphFormat
    {
        private static readonly string[] _alignments = { "left", "center", "right", "justify" };
        private readonly Range _range;

        internal ParagraphFormat(Range range)
        {
            _range = range;
        }

        public WdParagraphAlignment Alignment
        {
            get { return (WdParagraphAlignment)Math.Max(0, Array.IndexOf(_alignments, _range.FormatTarget().GetStyle("text-align"))); }
            set
            {
                // Word's other alignments, from wdAlignParagraphDistribute (4) up, clear
                // text-align here instead of being applied. The style goes on the range's format
                // element rather than on whole paragraphs as in Word.
                int index = (int)value;
                _range.FormatTarget().SetStyle("text-align", index >= 0 && index < _alignments.Length ? _alignments[index] : null);
                _range.Doc.Changed();
            }
        }
    }
}
