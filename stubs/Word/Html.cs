// Stand-in for Microsoft Word's interop library (Microsoft.Office.Interop.Word), for running
// UniStdAssist under Mono. It is not Word: a "document" is an HTML file (see Document.cs for the
// format). This file holds the small HTML tree, reader and writer that the stand-in works on.
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;

namespace Microsoft.Office.Interop.Word
{
    /// <summary>
    /// One node of the HTML tree. Name is the lower-case tag name of an element, null for a text
    /// node (Text holds the decoded text, where '\n' stands for a &lt;br&gt;), "!" for markup that
    /// is kept as written (comments, doctype, script and style content), "#document" for the root.
    /// </summary>
    internal sealed class HtmlNode
    {
        public string Name;
        public string Text;
        public List<KeyValuePair<string, string>> Attributes = new List<KeyValuePair<string, string>>();
        public List<HtmlNode> Children = new List<HtmlNode>();
        public HtmlNode Parent;

        public bool IsText
        {
            get { return Name == null; }
        }

        public static HtmlNode NewText(string text)
        {
            return new HtmlNode { Text = text };
        }

        public static HtmlNode NewElement(string name)
        {
            return new HtmlNode { Name = name };
        }

        public string GetAttribute(string name)
        {
            foreach (KeyValuePair<string, string> attribute in Attributes)
            {
                if (attribute.Key == name)
                {
                    return attribute.Value ?? "";
                }
            }
            return null;
        }

        public void SetAttribute(string name, string value)
        {
            for (int i = 0; i < Attributes.Count; i++)
            {
                if (Attributes[i].Key == name)
                {
                    Attributes[i] = new KeyValuePair<string, string>(name, value);
                    return;
                }
            }
            Attributes.Add(new KeyValuePair<string, string>(name, value));
        }

        public void RemoveAttribute(string name)
        {
            Attributes.RemoveAll(a => a.Key == name);
        }

        public void Append(HtmlNode child)
        {
            child.Parent = this;
            Children.Add(child);
        }

        public void InsertBefore(HtmlNode child, HtmlNode reference)
        {
            child.Parent = this;
            Children.Insert(Children.IndexOf(reference), child);
        }

        public void InsertAfter(HtmlNode child, HtmlNode reference)
        {
            child.Parent = this;
            Children.Insert(Children.IndexOf(reference) + 1, child);
        }

        public void Remove()
        {
            if (Parent != null)
            {
                Parent.Children.Remove(this);
                Parent = null;
            }
        }

        public bool IsInside(HtmlNode ancestor)
        {
            for (HtmlNode node = this; node != null; node = node.Parent)
            {
                if (node == ancestor)
                {
                    return true;
                }
            }
            return false;
        }

        public HtmlNode Ancestor(params string[] names)
        {
            for (HtmlNode node = Parent; node != null; node = node.Parent)
            {
                if (Array.IndexOf(names, node.Name) >= 0)
                {
                    return node;
                }
            }
            return null;
        }

        public HtmlNode Clone(bool deep)
        {
            HtmlNode copy = new HtmlNode { Name = Name, Text = Text };
            copy.Attributes.AddRange(Attributes);
            if (deep)
            {
                foreach (HtmlNode child in Children)
                {
                    copy.Append(child.Clone(true));
                }
            }
            return copy;
        }

        /// <summary>Text nodes inside this node, in document order.</summary>
        public void CollectText(List<HtmlNode> leaves)
        {
            if (IsText)
            {
                leaves.Add(this);
                return;
            }
            foreach (HtmlNode child in Children)
            {
                child.CollectText(leaves);
            }
        }

        /// <summary>Elements inside this node (itself excluded), in document order.</summary>
        public void CollectElements(List<HtmlNode> elements)
        {
            foreach (HtmlNode child in Children)
            {
                if (child.Name != null && child.Name != "!")
                {
                    elements.Add(child);
                    child.CollectElements(elements);
                }
            }
        }

        public string InnerText
        {
            get
            {
                // Paragraphs, cells and other blocks add no character between their texts, unlike
                // Word, whose Range.Text ends each paragraph with '\r' and each table cell with
                // '\r' followed by '\a'.
                List<HtmlNode> leaves = new List<HtmlNode>();
                CollectText(leaves);
                StringBuilder text = new StringBuilder();
                foreach (HtmlNode leaf in leaves)
                {
                    text.Append(leaf.Text);
                }
                return text.ToString();
            }
        }

        public string GetStyle(string property)
        {
            foreach (KeyValuePair<string, string> item in _parseStyle())
            {
                if (item.Key == property)
                {
                    return item.Value;
                }
            }
            return null;
        }

        public void SetStyle(string property, string value)
        {
            List<KeyValuePair<string, string>> items = _parseStyle();
            items.RemoveAll(i => i.Key == property);
            if (value != null)
            {
                items.Add(new KeyValuePair<string, string>(property, value));
            }
            if (items.Count == 0)
            {
                RemoveAttribute("style");
                return;
            }
            List<string> parts = new List<string>();
            foreach (KeyValuePair<string, string> item in items)
            {
                parts.Add(item.Key + ":" + item.Value);
            }
            SetAttribute("style", string.Join("; ", parts));
        }

        private List<KeyValuePair<string, string>> _parseStyle()
        {
            List<KeyValuePair<string, string>> items = new List<KeyValuePair<string, string>>();
            string style = GetAttribute("style");
            if (style == null)
            {
                return items;
            }
            foreach (string part in style.Split(';'))
            {
                int colon = part.IndexOf(':');
                if (colon > 0)
                {
                    items.Add(new KeyValuePair<string, string>(part.Substring(0, colon).Trim().ToLowerInvariant(), part.Substring(colon + 1).Trim()));
                }
            }
            return items;
        }
    }

    /// <summary>
    /// Reads HTML into an HtmlNode tree. It accepts well-formed XHTML and the usual loose HTML:
    /// void elements (br, img, meta ...), unquoted attributes, unclosed p, li, tr, td and th.
    /// Runs of white space in text become one space; white space alone between table, row or list
    /// tags is dropped. A &lt;br&gt; becomes a '\n' text node.
    /// </summary>
    internal static class HtmlReader
    {
        internal static readonly string[] VoidElements = { "area", "base", "br", "col", "embed", "hr", "img", "input", "link", "meta", "param", "source", "track", "wbr" };
        private static readonly string[] _rawTextElements = { "script", "style" };
        private static readonly string[] _blockElements = { "p", "div", "table", "ul", "ol", "h1", "h2", "h3", "h4", "h5", "h6", "pre", "blockquote", "hr" };
        private static readonly string[] _noTextElements = { "#document", "html", "head", "table", "thead", "tbody", "tfoot", "tr", "ul", "ol" };

        public static HtmlNode Parse(string html)
        {
            HtmlNode root = HtmlNode.NewElement("#document");
            List<HtmlNode> stack = new List<HtmlNode> { root };
            int pos = 0;
            while (pos < html.Length)
            {
                HtmlNode top = stack[stack.Count - 1];
                if (html[pos] == '<' && pos + 1 < html.Length)
                {
                    char next = html[pos + 1];
                    if (string.CompareOrdinal(html, pos, "<!--", 0, 4) == 0)
                    {
                        int end = html.IndexOf("-->", pos + 4, StringComparison.Ordinal);
                        end = end < 0 ? html.Length : end + 3;
                        top.Append(new HtmlNode { Name = "!", Text = html.Substring(pos, end - pos) });
                        pos = end;
                        continue;
                    }
                    if (next == '!' || next == '?')
                    {
                        int end = html.IndexOf('>', pos);
                        end = end < 0 ? html.Length : end + 1;
                        top.Append(new HtmlNode { Name = "!", Text = html.Substring(pos, end - pos) });
                        pos = end;
                        continue;
                    }
                    if (next == '/')
                    {
                        int end = html.IndexOf('>', pos);
                        end = end < 0 ? html.Length : end + 1;
                        string name = html.Substring(pos + 2, end - pos - 2).TrimEnd('>').Trim().ToLowerInvariant();
                        _close(stack, name);
                        pos = end;
                        continue;
                    }
                    if (char.IsLetter(next))
                    {
                        pos = _readStartTag(html, pos, stack);
                        continue;
                    }
                }

                int textEnd = html.IndexOf('<', pos + 1);
                if (textEnd < 0)
                {
                    textEnd = html.Length;
                }
                _addText(top, Decode(html.Substring(pos, textEnd - pos)));
                pos = textEnd;
            }
            return root;
        }

        private static int _readStartTag(string html, int pos, List<HtmlNode> stack)
        {
            int p = pos + 1;
            int nameStart = p;
            while (p < html.Length && !char.IsWhiteSpace(html[p]) && html[p] != '>' && html[p] != '/')
            {
                p++;
            }
            HtmlNode element = HtmlNode.NewElement(html.Substring(nameStart, p - nameStart).ToLowerInvariant());
            bool selfClosed = false;
            while (p < html.Length)
            {
                while (p < html.Length && char.IsWhiteSpace(html[p]))
                {
                    p++;
                }
                if (p >= html.Length)
                {
                    break;
                }
                if (html[p] == '>')
                {
                    p++;
                    break;
                }
                if (html[p] == '/')
                {
                    selfClosed = true;
                    p++;
                    continue;
                }
                int attrStart = p;
                while (p < html.Length && !char.IsWhiteSpace(html[p]) && html[p] != '=' && html[p] != '>' && html[p] != '/')
                {
                    p++;
                }
                string attrName = html.Substring(attrStart, p - attrStart).ToLowerInvariant();
                while (p < html.Length && char.IsWhiteSpace(html[p]))
                {
                    p++;
                }
                string value = null;
                if (p < html.Length && html[p] == '=')
                {
                    p++;
                    while (p < html.Length && char.IsWhiteSpace(html[p]))
                    {
                        p++;
                    }
                    if (p < html.Length && (html[p] == '"' || html[p] == '\''))
                    {
                        char quote = html[p];
                        int valueEnd = html.IndexOf(quote, p + 1);
                        if (valueEnd < 0)
                        {
                            valueEnd = html.Length;
                        }
                        value = Decode(html.Substring(p + 1, valueEnd - p - 1));
                        p = Math.Min(valueEnd + 1, html.Length);
                    }
                    else
                    {
                        int valueStart = p;
                        while (p < html.Length && !char.IsWhiteSpace(html[p]) && html[p] != '>')
                        {
                            p++;
                        }
                        value = Decode(html.Substring(valueStart, p - valueStart));
                    }
                }
                if (attrName.Length > 0 && element.GetAttribute(attrName) == null)
                {
                    element.Attributes.Add(new KeyValuePair<string, string>(attrName, value));
                }
            }

            string name = element.Name;
            if (Array.IndexOf(_blockElements, name) >= 0)
            {
                _closeIfOpen(stack, new[] { "p" }, new[] { "div", "td", "th", "li", "table", "body", "html" });
            }
            if (name == "tr")
            {
                _closeIfOpen(stack, new[] { "tr" }, new[] { "table" });
            }
            else if (name == "td" || name == "th")
            {
                _closeIfOpen(stack, new[] { "td", "th" }, new[] { "tr", "table" });
            }
            else if (name == "li")
            {
                _closeIfOpen(stack, new[] { "li" }, new[] { "ul", "ol" });
            }
            else if (name == "thead" || name == "tbody" || name == "tfoot")
            {
                _closeIfOpen(stack, new[] { "thead", "tbody", "tfoot" }, new[] { "table" });
            }

            HtmlNode top = stack[stack.Count - 1];
            if (name == "br")
            {
                // Word gives a manual line break as a vertical tab ('\v') in Range.Text, but here
                // it stays '\n'.
                top.Append(HtmlNode.NewText("\n"));
                return p;
            }
            top.Append(element);
            if (Array.IndexOf(VoidElements, name) >= 0 || selfClosed)
            {
                return p;
            }
            if (Array.IndexOf(_rawTextElements, name) >= 0)
            {
                int end = html.IndexOf("</" + name, p, StringComparison.OrdinalIgnoreCase);
                if (end < 0)
                {
                    end = html.Length;
                }
                if (end > p)
                {
                    element.Append(new HtmlNode { Name = "!", Text = html.Substring(p, end - p) });
                }
                int close = html.IndexOf('>', end);
                return close < 0 ? html.Length : close + 1;
            }
            stack.Add(element);
            return p;
        }

        private static void _addText(HtmlNode parent, string text)
        {
            StringBuilder collapsed = new StringBuilder();
            bool space = false;
            foreach (char c in text)
            {
                if (c == ' ' || c == '\t' || c == '\r' || c == '\n' || c == '\f')
                {
                    space = true;
                    continue;
                }
                if (space)
                {
                    collapsed.Append(' ');
                    space = false;
                }
                collapsed.Append(c);
            }
            if (space)
            {
                collapsed.Append(' ');
            }
            if (collapsed.Length == 0 || (collapsed.ToString() == " " && Array.IndexOf(_noTextElements, parent.Name) >= 0))
            {
                return;
            }
            parent.Append(HtmlNode.NewText(collapsed.ToString()));
        }

        private static void _close(List<HtmlNode> stack, string name)
        {
            for (int i = stack.Count - 1; i > 0; i--)
            {
                if (stack[i].Name == name)
                {
                    stack.RemoveRange(i, stack.Count - i);
                    return;
                }
            }
        }

        private static void _closeIfOpen(List<HtmlNode> stack, string[] names, string[] boundaries)
        {
            for (int i = stack.Count - 1; i > 0; i--)
            {
                if (Array.IndexOf(names, stack[i].Name) >= 0)
                {
                    stack.RemoveRange(i, stack.Count - i);
                    return;
                }
                if (Array.IndexOf(boundaries, stack[i].Name) >= 0)
                {
                    return;
                }
            }
        }

        public static string Decode(string text)
        {
            return WebUtility.HtmlDecode(text);
        }
    }

    /// <summary>
    /// Writes an HtmlNode tree back as HTML: every element but the void ones gets a closing tag,
    /// a '\n' in text is written as &lt;br /&gt;, a no-break space as &amp;nbsp;.
    /// </summary>
    internal static class HtmlWriter
    {
        private static readonly string[] _lineAfter = { "html", "head", "body", "title", "table", "tr", "p", "div", "ul", "ol", "li", "h1", "h2", "h3", "h4", "h5", "h6", "style", "script" };

        public static string Write(HtmlNode root)
        {
            StringBuilder html = new StringBuilder();
            foreach (HtmlNode child in root.Children)
            {
                _write(child, html);
            }
            return html.ToString();
        }

        private static void _write(HtmlNode node, StringBuilder html)
        {
            if (node.IsText)
            {
                foreach (char c in node.Text)
                {
                    switch (c)
                    {
                        case '&': html.Append("&amp;"); break;
                        case '<': html.Append("&lt;"); break;
                        case '>': html.Append("&gt;"); break;
                        case '\u00A0': html.Append("&nbsp;"); break;
                        case '\n': html.Append("<br />"); break;
                        default: html.Append(c); break;
                    }
                }
                return;
            }
            if (node.Name == "!")
            {
                html.Append(node.Text);
                if (node.Parent != null && node.Parent.Name == "#document")
                {
                    html.Append('\n');
                }
                return;
            }
            html.Append('<').Append(node.Name);
            foreach (KeyValuePair<string, string> attribute in node.Attributes)
            {
                html.Append(' ').Append(attribute.Key);
                if (attribute.Value != null)
                {
                    html.Append("=\"").Append(attribute.Value.Replace("&", "&amp;").Replace("\"", "&quot;").Replace("<", "&lt;").Replace(">", "&gt;")).Append('"');
                }
            }
            if (Array.IndexOf(HtmlReader.VoidElements, node.Name) >= 0)
            {
                html.Append(" />");
                if (node.Name == "meta" || node.Name == "link")
                {
                    html.Append('\n');
                }
                return;
            }
            html.Append('>');
            if (node.Name == "html" || node.Name == "head" || node.Name == "table")
            {
                html.Append('\n');
            }
            foreach (HtmlNode child in node.Children)
            {
                _write(child, html);
            }
            html.Append("</").Append(node.Name).Append('>');
            if (Array.IndexOf(_lineAfter, node.Name) >= 0)
            {
                html.Append('\n');
            }
        }
    }
}
