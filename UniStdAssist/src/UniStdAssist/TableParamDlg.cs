using System;
using System.Drawing;
using System.Windows.Forms;
using BriteLor;

namespace UniStdAssist
{
    public partial class TableParamDlg : Form
    {
        /// <summary>
        /// 编辑的表格参数。
        /// </summary>
        assTableParam _tableParam;

        /// <summary>
        /// 表格参数的第三维，0代表没有分页。
        /// </summary>
        int _tabDim;

        /// <summary>
        /// 每一页的表格，页号即第三维的序号。
        /// </summary>
        DataGridView[] _grids;

        #region CMD Command
        //处理其它的Command的可以以此处的Cmd做范例

        CmdCenter.CMD_GENERIC[] WRAPs = null;
        /// <summary>
        /// argus[0] is the {tab;row;col} index of the cell and argus[1] its text. An empty text
        /// leaves argus[1] null on replay, which clears the cell.
        /// </summary>
        void WRAP_EVT_TableParamDlg_SetCell(object[] argus)
        {
            EVT_TableParamDlg_SetCell((int[])argus[0], (string)argus[1]);
        }

        void WRAP_EVT_TableParamDlg_FormClosed(object[] argus)
        {
            EVT_TableParamDlg_FormClosed((DialogResult)argus[0]);
        }

        /// <summary>
        /// 对窗口的通信接口进行注册。
        /// </summary>
        void CmdCenter_registerCommands()
        {
            if (WRAPs == null)
            {
                WRAPs = new CmdCenter.CMD_GENERIC[2];
                WRAPs[0] = new CmdCenter.CMD_GENERIC(WRAP_EVT_TableParamDlg_SetCell);
                WRAPs[1] = new CmdCenter.CMD_GENERIC(WRAP_EVT_TableParamDlg_FormClosed);
            }

            CmdCenter.RegCmd("EVT_TableParamDlg_SetCell", WRAPs[0], new CmdCenter.PARAM_TYPE[] { CmdCenter.PARAM_TYPE.PARAM_ARRAY_INT, CmdCenter.PARAM_TYPE.PARAM_STRING });
            CmdCenter.RegCmd("EVT_TableParamDlg_FormClosed", WRAPs[1], new CmdCenter.PARAM_TYPE[] { CmdCenter.PARAM_TYPE.PARAM_DIALOG_RESULT });
        }

        /// <summary>
        /// 反注册。
        /// </summary>
        void CmdCenter_unregisterCommands()
        {
            CmdCenter.UnregCmd("EVT_TableParamDlg_SetCell");
            CmdCenter.UnregCmd("EVT_TableParamDlg_FormClosed");
        }

        /// <summary>
        /// 窗口的消息接收初始化。
        /// </summary>
        void CmdCenter_init()
        {
            Shown += new EventHandler(CmdCenter_Shown);
            FormClosed += new FormClosedEventHandler(CmdCenter_FormClosed);
        }

        void CmdCenter_Shown(object sender, EventArgs e)
        {
            CmdCenter_registerCommands();
            CmdCenter.ShowDialog();
        }

        void CmdCenter_FormClosed(object sender, EventArgs e)
        {
            CmdCenter_unregisterCommands();
            CmdCenter.LogEvt("EVT_TableParamDlg_FormClosed", DialogResult);
        }
        #endregion

        void EVT_TableParamDlg_FormClosed(DialogResult result)
        {
            // DialogResult is set before Close, so the values are saved on a replayed OK.
            DialogResult = result;
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(() => { Close(); }));
            }
            else
            {
                Close();
            }
            CmdCenter.CloseDialog();
        }

        /// <summary>
        /// 对话框初始化：每一页一个表格，行列标题取自表格参数。
        /// </summary>
        /// <param name="location">显示位置。</param>
        /// <param name="param">表格参数。</param>
        public TableParamDlg(Point location, assTableParam param)
        {
            InitializeComponent();

            StartPosition = FormStartPosition.Manual;
            Location = location;
            _tableParam = param;
            label_Title.Text = param.Title;
            if (param.Postfix != null && param.Postfix.Length > 0)
            {
                label_Title.Text += " (" + param.Postfix + ")";
            }

            _tabDim = param.SolveTabDim();
            int nRowDim = param.SolveRowDim();
            int nColDim = param.SolveColDim();
            string sTabTitle = param.SolveTabTitle();
            // The corner cell names the row dimension and the column dimension.
            string sCorner = param.SolveRowTitle();
            string sColTitle = param.SolveColTitle();
            if (sColTitle.Length > 0)
            {
                sCorner = (sCorner.Length > 0) ? sCorner + " \\ " + sColTitle : sColTitle;
            }
            // Without a tab dimension there is a single page, whose cells use tab index -1 as
            // "$Name(row,col)" does.
            int nPageCount = (_tabDim > 0) ? _tabDim : 1;
            _grids = new DataGridView[nPageCount];
            for (int p = 0; p < nPageCount; ++p)
            {
                int nTab = (_tabDim > 0) ? p : -1;
                TabPage page = new TabPage();
                if (_tabDim > 0)
                {
                    page.Text = (sTabTitle.Length > 0) ? sTabTitle + ": " + param.SolveTabHeader(p) : param.SolveTabHeader(p);
                }
                else
                {
                    page.Text = param.Title;
                }
                DataGridView grid = new DataGridView()
                {
                    Dock = DockStyle.Fill,
                    AllowUserToAddRows = false,
                    AllowUserToDeleteRows = false,
                    AllowUserToResizeRows = false
                };
                grid.TopLeftHeaderCell.Value = sCorner;
                for (int c = 0; c < nColDim; ++c)
                {
                    int nIdx = grid.Columns.Add("Col" + c, param.SolveColHeader(c));
                    grid.Columns[nIdx].SortMode = DataGridViewColumnSortMode.NotSortable;
                }
                // A grid without columns cannot take rows.
                if (nColDim > 0 && nRowDim > 0)
                {
                    grid.Rows.Add(nRowDim);
                }
                for (int r = 0; r < grid.Rows.Count; ++r)
                {
                    grid.Rows[r].HeaderCell.Value = param.SolveRowHeader(r);
                    for (int c = 0; c < nColDim; ++c)
                    {
                        // GetValue gives -9.999 for a cell without value, which shows empty.
                        float fValue = param.GetValue(nTab, r, c);
                        string sValue = (fValue == assReportValue.UNSOLVED_VALUE) ? "" : fValue.ToString();
                        DataGridViewCell cell = grid.Rows[r].Cells[c];
                        cell.Value = sValue;
                        // The shown text is kept, so that only changed cells are logged and saved.
                        cell.Tag = sValue;
                    }
                }
                page.Controls.Add(grid);
                tabControl_Table.TabPages.Add(page);
                // The row headers are sized once the grid is on its page and the headers are set.
                grid.AutoResizeRowHeadersWidth(DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders);
                _grids[p] = grid;
            }

            FormClosing += new FormClosingEventHandler(TableParamDlg_FormClosing);
            FormClosed += new FormClosedEventHandler(TableParamDlg_FormClosed);
            CmdCenter_init();
        }

        static string _cellText(DataGridViewCell cell)
        {
            return (cell.Value == null) ? "" : cell.Value.ToString();
        }

        /// <summary>
        /// Runs on every close, whether by OK or Cancel. Each changed cell is logged in the form
        /// EVT_TableParamDlg_SetCell reads back on replay.
        /// </summary>
        void TableParamDlg_FormClosing(object sender, FormClosingEventArgs e)
        {
            for (int p = 0; p < _grids.Length; ++p)
            {
                // A cell still in edit mode is committed first.
                _grids[p].EndEdit();
                int nTab = (_tabDim > 0) ? p : -1;
                foreach (DataGridViewRow row in _grids[p].Rows)
                {
                    foreach (DataGridViewCell cell in row.Cells)
                    {
                        string sValue = _cellText(cell);
                        if (sValue != (string)cell.Tag)
                        {
                            CmdCenter.LogEvt("EVT_TableParamDlg_SetCell", new int[] { nTab, cell.RowIndex, cell.ColumnIndex }, sValue);
                        }
                    }
                }
            }
        }

        void EVT_TableParamDlg_SetCell(int[] index, string text)
        {
            int nPage = (index[0] < 0) ? 0 : index[0];
            _grids[nPage].Rows[index[1]].Cells[index[2]].Value = text;
        }

        /// <summary>
        /// On OK every changed cell is stored through the table parameter, which writes the
        /// global parameter file itself: an emptied cell removes its value, a cell with a value
        /// is updated, and a new one is added. Text that is not a number is not stored.
        /// </summary>
        void TableParamDlg_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (DialogResult != DialogResult.OK)
            {
                return;
            }
            for (int p = 0; p < _grids.Length; ++p)
            {
                int nTab = (_tabDim > 0) ? p : -1;
                foreach (DataGridViewRow row in _grids[p].Rows)
                {
                    foreach (DataGridViewCell cell in row.Cells)
                    {
                        string sValue = _cellText(cell);
                        if (sValue == (string)cell.Tag)
                        {
                            continue;
                        }
                        assReportValue valueRec = _findValue(nTab, cell.RowIndex, cell.ColumnIndex);
                        if (sValue.Length == 0)
                        {
                            if (valueRec != null)
                            {
                                _tableParam.RemoveValue(valueRec);
                            }
                        }
                        else if (valueRec != null)
                        {
                            _tableParam.UpdateValue(valueRec, sValue);
                        }
                        else
                        {
                            _tableParam.AddValue(nTab, cell.RowIndex, cell.ColumnIndex, sValue);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The first value stored for the cell, the same one GetValue reads.
        /// </summary>
        assReportValue _findValue(int nTab, int nRow, int nCol)
        {
            if (_tableParam.ReportValueList != null)
            {
                foreach (assReportValue vRec in _tableParam.ReportValueList)
                {
                    if (vRec.TabValue == nTab && vRec.RowValue == nRow && vRec.ColValue == nCol)
                    {
                        return vRec;
                    }
                }
            }
            return null;
        }
    }
}
