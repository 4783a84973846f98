// Stand-in for Microsoft Word's interop library (Microsoft.Office.Interop.Word), for running
// UniStdAssist under Mono. It is not Word: a table here is an HTML <table> of a document (see
// Document.cs for the format).
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Microsoft.Office.Interop.Word
{
    /// <summary>
    /// An index outside 1..Count throws ArgumentOutOfRangeException in this stub, where Word raises
    /// a COMException with the same message.
    /// </summary>
    public class Tables
    {
        private readonly _Document _doc;
        private readonly HtmlNode _scope;

        internal Tables(_Document doc, HtmlNode scope)
        {
            _doc = doc;
            _scope = scope;
        }

        public int Count
        {
            get { return _list().Count; }
        }

        public Table this[int Index]
        {
            get
            {
                List<HtmlNode> tables = _list();
                if (Index < 1 || Index > tables.Count)
                {
                    throw new ArgumentOutOfRangeException("Index", "The requested member of the collection does not exist.");
                }
                return new Table(_doc, tables[Index - 1]);
            }
        }

        /// <summary>Puts a new table of empty cells in the place of the range.</summary>
        public Table Add(Range Range, int NumRows, int NumColumns, ref object DefaultTableBehavior, ref object AutoFitBehavior)
        {
            // DefaultTableBehavior and AutoFitBehavior are ignored here, unlike Word, which
            // applies them to the new table's layout and fitting.
            HtmlNode table = HtmlNode.NewElement("table");
            for (int r = 0; r < NumRows; r++)
            {
                HtmlNode row = HtmlNode.NewElement("tr");
                for (int c = 0; c < NumColumns; c++)
                {
                    row.Append(HtmlNode.NewElement("td"));
                }
                table.Append(row);
            }
            Range.Replace(new List<HtmlNode> { table });
            return new Table(Range.Doc, table);
        }

        private List<HtmlNode> _list()
        {
            if (_scope.Name == "table")
            {
                return new List<HtmlNode> { _scope };
            }
            List<HtmlNode> elements = new List<HtmlNode>();
            _scope.CollectElements(elements);
            return elements.FindAll(e => e.Name == "table" && (e.Ancestor("table") == null || !e.Ancestor("table").IsInside(_scope)));
        }
    }

    public class Table
    {
        private readonly _Document _doc;
        private readonly HtmlNode _element;

        internal Table(_Document doc, HtmlNode element)
        {
            _doc = doc;
            _element = element;
        }

        public Range Range
        {
            get { return Range.Whole(_doc, _element); }
        }

        public Borders Borders
        {
            get { return new Borders(_doc, _element); }
        }

        /// <summary>The Column-th cell element of the Row-th row, both 1-based.</summary>
        public Cell Cell(int Row, int Column)
        {
            List<HtmlNode> rows = RowsOf(_element);
            if (Row >= 1 && Row <= rows.Count)
            {
                List<HtmlNode> cells = CellsOf(rows[Row - 1]);
                if (Column >= 1 && Column <= cells.Count)
                {
                    return new Cell(_doc, cells[Column - 1]);
                }
            }
            throw new ArgumentOutOfRangeException("Row", "The requested member of the collection does not exist.");
        }

        internal static List<HtmlNode> RowsOf(HtmlNode table)
        {
            List<HtmlNode> elements = new List<HtmlNode>();
            table.CollectElements(elements);
            return elements.FindAll(e => e.Name == "tr" && e.Ancestor("table") == table);
        }

        internal static List<HtmlNode> CellsOf(HtmlNode row)
        {
            return row.Children.FindAll(e => e.Name == "td" || e.Name == "th");
        }
    }

    public class Cell
    {
        private readonly _Document _doc;
        private readonly HtmlNode _element;

        internal Cell(_Document doc, HtmlNode element)
        {
            _doc = doc;
            _element = element;
        }

        public Range Range
        {
            get { return Range.Contents(_doc, _element); }
        }

        /// <summary>
        /// Merges a cell of the same row into this one: the column spans add up, the other cell's
        /// content follows this one's on a new line, and the other cell goes.
        /// </summary>
        public void Merge(Cell MergeTo)
        {
            HtmlNode other = MergeTo._element;
            // Only cells that share one row can be merged in this stub, while Word also merges a
            // rectangle of cells across rows.
            if (other.Parent != _element.Parent)
            {
                throw new NotSupportedException("Only cells of one row can be merged here.");
            }
            _element.SetAttribute("colspan", (_span(_element) + _span(other)).ToString(CultureInfo.InvariantCulture));
            if (other.InnerText.Length > 0 && _element.InnerText.Length > 0)
            {
                _element.Append(HtmlNode.NewText("\n"));
            }
            foreach (HtmlNode child in other.Children.ToArray())
            {
                child.Remove();
                _element.Append(child);
            }
            other.Remove();
            _doc.Changed();
        }

        private static int _span(HtmlNode cell)
        {
            int span;
            return int.TryParse(cell.GetAttribute("colspan"), NumberStyles.None, CultureInfo.InvariantCulture, out span) && span > 0 ? span : 1;
        }
    }

    /// <summary>Borders of a table as CSS: the outside one on the table, the inside one on every cell.</summary>
    public class Borders
    {
        private readonly _Document _doc;
        private readonly HtmlNode _table;

        internal Borders(_Document doc, HtmlNode table)
        {
            _doc = doc;
            _table = table;
        }

        public WdLineStyle InsideLineStyle
        {
            get
            {
                foreach (HtmlNode row in Table.RowsOf(_table))
                {
                    foreach (HtmlNode cell in Table.CellsOf(row))
                    {
                        return _fromCss(cell.GetStyle("border"));
                    }
                }
                return 0;
            }
            set
            {
                foreach (HtmlNode row in Table.RowsOf(_table))
                {
                    foreach (HtmlNode cell in Table.CellsOf(row))
                    {
                        cell.SetStyle("border", _toCss(value));
                    }
                }
                _doc.Changed();
            }
        }

        public WdLineStyle OutsideLineStyle
        {
            get { return _fromCss(_table.GetStyle("border")); }
            set
            {
                _table.SetStyle("border-collapse", "collapse");
                _table.SetStyle("border", _toCss(value));
                _doc.Changed();
            }
        }

        private static string _toCss(WdLineStyle style)
        {
            // Every style other than none and double is written as one solid line, so dotted,
            // dashed and other styles read back as wdLineStyleSingle, unlike Word, which keeps
            // each style.
            switch ((int)style)
            {
                case 0: return "none";
                case 7: return "3px double";
                default: return "1px solid";
            }
        }

        private static WdLineStyle _fromCss(string css)
        {
            switch (css)
            {
                case null:
                case "none": return 0;
                case "3px double": return WdLineStyle.wdLineStyleDouble;
                default: return WdLineStyle.wdLineStyleSingle;
            }
        }
    }
}
