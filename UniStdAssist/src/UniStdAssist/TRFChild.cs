/*
 * Keeps a standard's trees and an HTML preview of its report template in step, and fills a Word
 * copy of the same template. When the form is first shown, _initHTML converts a cloned Word
 * template to HTML on a pool thread, only if no file exists at that path yet, and the completion
 * callback navigates webBrowser1 to it on the UI thread. DocumentCompleted then builds _linkDic,
 * which pairs each placeholder link with an expression read from the page, and RefreshTRF
 * evaluates every expression through iSolveOneCommentExp and writes the result into the page.
 * Parameter and table-cell edits re-evaluate only matching entries, and selecting in either tree
 * highlights the matching element. Clicking a link selects tree nodes, with _triggerFromTRF
 * keeping the tree handlers from echoing back. OutputTRF runs _fillTRFWord on a worker thread
 * under a modal AnalyzeDlg, applying the same evaluator to each Word comment and passing progress
 * and errors back through fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BriteLor;
using System.Drawing;
using UniStdAssist.Properties;
using System.IO;
using mshtml;
using Word = Microsoft.Office.Interop.Word;
using System.Threading;
using System.Runtime.InteropServices;
using System.Reflection;

namespace UniStdAssist {
    /// <summary>
    /// The after* overrides below are the hooks through which this form reacts to its base class: a
    /// reload refreshes the whole preview, a parameter or cell change re-evaluates matching
    /// entries, and a cell selection highlights one.
    /// </summary>
    public class TRFChild : MDIChild {
        /// <summary>
        /// True only while htmlLinkClick runs locateStandardTree; the AfterSelect handlers of both
        /// trees return early while it is set, so selecting a node from the preview does not
        /// highlight back into the preview.
        /// </summary>
        private bool _triggerFromTRF;            // avoid endless recursively select
        /// <summary>
        /// -1 while the right panel is expanded; while collapsed it holds the width the panel had
        /// before it was shrunk to the hide button's width. SaveSetting persists it, and
        /// tabControl_TRF_MouseClick uses it to tell the collapsed state.
        /// </summary>
        private int _backupWidthTRF = -1;
        /// <summary>
        /// Written into a link when its expression yields null, and used in DocumentCompleted to
        /// spot a sibling whose inner HTML begins with it.
        /// </summary>
        private const string _htmlSpace = @"&nbsp";
        /// <summary>
        /// Passed by reference for every optional argument of the Word interop calls.
        /// </summary>
        private object _missing = Missing.Value;

        /// <summary>
        /// Keyed by a link's inner text; the value pairs the element that receives the evaluated
        /// text with the expression gathered from the surrounding line. It stays null until
        /// webBrowser1_DocumentCompleted builds it, and while null every handler treats the preview
        /// as not ready and navigation is not cancelled.
        /// </summary>
        private Dictionary<string, KeyValuePair<HtmlElement, string>> _linkDic;

        /// <summary>
        /// InitializeComponent must run first so the buttons and trees exist before handlers are
        /// attached and SetWidget hands them to the base class. CmdCenter_init only subscribes to
        /// Shown and FormClosed; the commands themselves are registered later.
        /// </summary>
        public TRFChild(assStandard standard) : base(standard) {
            InitializeComponent();
            button_CollapseParam.Click += new EventHandler(button_CollapseParam_Click);
            button_Expand.Click += new EventHandler(button_Expand_Click);
            button_Collapse.Click += new EventHandler(button_Collapse_Click);
            SetWidget(panelLeft, panelUp, panelReport, 
                    tabControl_GlobalParam, tabControl_Test,
                    tabPage_GlobalParam, tabPage_Report, tabPage_Procedure, tabPage_Pass, tabPage_Diagram,
                    treeView_GlobalParam, treeView_Standard, button_Hide, toolTip_Button,
                    textBox_Describe, textBox_Procedure, textBox_Pass, pictureBox_Diagram);
            CmdCenter_init();
        }

        /// <summary>
        /// Adapts the handler to the CMD_GENERIC delegate shape; the argument array is ignored.
        /// </summary>
        private void WRAP_CMD_TRFChild_button_Hide_Click(object[] argus) {
            CMD_TRFChild_button_Hide_Click();
        }
        private void WRAP_EVT_TRFChild_FormClosed(object[] argus) {
            EVT_TRFChild_FormClosed();
        }

        /// <summary>
        /// Registration happens on Shown and removal on FormClosed, so these command names resolve
        /// to this form only while it is on screen.
        /// </summary>
        private void CmdCenter_registerCommands() {
            CmdCenter.RegCmd(@"CMD_TRFChild_button_Hide_Click", new CmdCenter.CMD_GENERIC(WRAP_CMD_TRFChild_button_Hide_Click));
            CmdCenter.RegCmd(@"EVT_TRFChild_FormClosed", new CmdCenter.CMD_GENERIC(WRAP_EVT_TRFChild_FormClosed));
        }

        private void CmdCenter_unregisterCommands() {
            CmdCenter.UnregCmd(@"CMD_TRFChild_button_Hide_Click");
            CmdCenter.UnregCmd(@"EVT_TRFChild_FormClosed");
        }

        private void CmdCenter_init() {
            Shown += CmdCenter_Shown;
            FormClosed += CmdCenter_FormClosed;
        }

        private void CmdCenter_Shown(object sender, EventArgs e) {
            CmdCenter_registerCommands();
        }

        private void CmdCenter_FormClosed(object sender, EventArgs e) {
            // The close is logged under the same name WRAP_EVT_TRFChild_FormClosed is registered
            // with, before both names are removed.
            CmdCenter.LogEvt("EVT_TRFChild_FormClosed");
            CmdCenter_unregisterCommands();
        }

        private void EVT_TRFChild_FormClosed() {
            // Off the UI thread, Close is marshalled through Invoke and the method returns, so
            // Close runs once and on the UI thread.
            if (this.InvokeRequired) {
                this.Invoke(new Action(() => Close()));                
                return;
            }
            Close();
        }

        public override void SaveSetting() {
            base.SaveSetting();
            // A positive backup width means the panel is collapsed; then the width from before
            // collapsing is saved instead of the button-sized current width. Example: a 363-wide
            // panel collapsed to 40 saves ChildRightShrinked true and ChildRightWidth 363.
            Settings.Default.ChildRightShrinked = (_backupWidthTRF > 0);
            if (Settings.Default.ChildRightShrinked)
                Settings.Default.ChildRightWidth = _backupWidthTRF;
            else
                Settings.Default.ChildRightWidth = panelRight.Width;
        }

        protected override void afterStandardReload() {
            RefreshTRF();
        }

        protected override void afterParamChanged(assGlobalBase globalParam) {
            RefreshTRF_Parameter(globalParam.Name);
        }

        protected override void afterTableCellChanged(assTest test, int colIdx, int rowIdx) {
            RefreshTRF_TableCell(test, colIdx, rowIdx);
        }

        protected override void afterTableCellSelect(assTest test, int colIdx, int rowIdx) {
            if (!_isTRFBrowserReady())
                return;

            if (_linkDic == null || test == null)
                return;

            // The search key is the record index, plus "_N" for every test after the first, where
            // N is the 1-based test number: for a record index X, test.Index 0 gives "X" and
            // test.Index 2 gives "X_3".
            string sTryFind = test.Record().Index;

            if (test.Index > 0)
                sTryFind = sTryFind + "_" + (test.Index + 1).ToString();

            // The first entry in dictionary enumeration order whose expression mentions the key
            // and the cell is highlighted; forHighlight true keeps entries matched only by "PASS"
            // out.
            foreach (KeyValuePair<string, KeyValuePair<HtmlElement, string>> link in _linkDic) {
                string content = link.Value.Value;
                if (_isTableCellIdx(content, sTryFind, colIdx, rowIdx, true)) {
                    iHighlightElement(link.Value.Key);
                    return;
                }
            }
        }

        private bool _isTRFBrowserReady() {
            // Ready means the link dictionary exists and no refresh thread is recorded.
            return _linkDic != null && _refreshThread == null;
        }

        //When parameter is changed in assistant and standardT xml also has this parameter; user can select this parameter in assistant tree.
        //This routine can locate parameter in TRF doc.
        private void treeView_GlobalParam_AfterSelect(object sender, TreeViewEventArgs e) {
            if (_triggerFromTRF)    //user click TRF text, so ignore this event
                return;

            if (!_isTRFBrowserReady())
                return;

            if (e.Node.Tag == null)
                return;

            assGlobalBase globalParam = (assGlobalBase)e.Node.Tag;

            // Parameters appear in expressions with a leading "$", so a parameter named Volt is
            // looked for as "$Volt".
            string sTryFind = "$" + globalParam.Name;
            HtmlElement foundElement = iFindLinkElement(sTryFind);

            if (null == foundElement)
                return;

            iHighlightElement(foundElement);
        }

        /// <summary>
        /// Returns true only for expressions that contain sTryFind and then, checked in this order,
        /// the row-and-column marker, the column marker, the row marker, ":TABLE", or, when not
        /// highlighting, "PASS". Example: colIdx 2 and rowIdx 3 try "R3C2", then "C2", then "R3".
        /// Every check is a plain substring test.
        /// </summary>
        private bool _isTableCellIdx(string content, string sTryFind, int colIdx, int rowIdx, bool forHighlight) {
            if (!content.Contains(sTryFind))
                return false;

            string sRC_Idx = "R" + rowIdx.ToString() + "C" + colIdx.ToString();
            if (content.Contains(sRC_Idx))
                return true;

            sRC_Idx = "C" + colIdx.ToString();
            if (content.Contains(sRC_Idx))
                return true;

            sRC_Idx = "R" + rowIdx.ToString();
            if (content.Contains(sRC_Idx))
                return true;

            if (content.Contains(":TABLE"))
                return true;

            if (!forHighlight)
                if (content.Contains("PASS"))
                    return true;

            return false;
        }

        /// <summary>
        /// Two ways to match: an RDCA database name found inside an expression that starts with
        /// "$RDCA", or sTryFind found with no '.' or digit right after its first occurrence.
        /// Example with sTryFind "$Volt": "$Volt" and "$Volt&gt;3" match, "$Volt2" and "$Volt.max"
        /// do not.
        /// </summary>
        private bool _isParameterIdx(string sCommentExp, string sTryFind, string sRDCA_DB) {
            if (sRDCA_DB != null)
                if (sCommentExp.StartsWith("$RDCA"))
                    if (sCommentExp.Contains(sRDCA_DB))
                        return true;

            if (sCommentExp.Contains(sTryFind)) {
                int idx = sCommentExp.IndexOf(sTryFind);

                // An occurrence at the very end is a match, and returning here also keeps the
                // index read below in range.
                if (idx + sTryFind.Length == sCommentExp.Length)
                    return true;

                char nextC = sCommentExp[idx + sTryFind.Length];
                if (nextC == '.' || Char.IsDigit(nextC))
                    return false;

                return true;
            }
            return false;
        }

        private HtmlElement iFindLinkElement(string sTryFind) {
            if (_linkDic == null)
                return null;

            string sRDCA_DB = null;
            // "$RDCA_" is six characters, so "$RDCA_MIT" yields the database name "MIT".
            if (sTryFind.StartsWith("$RDCA_")) {
                sRDCA_DB = sTryFind.Substring(6);
            }

            // The first matching entry in enumeration order wins; null means no entry matched or
            // the dictionary is not built.
            foreach (KeyValuePair<string, KeyValuePair<HtmlElement, string>> globalLink in _linkDic) {
                if (_isParameterIdx(globalLink.Value.Value, sTryFind, sRDCA_DB))
                    return globalLink.Value.Key;
            }

            return null;
        }

        private void iHighlightElement(HtmlElement foundElement) {
            // Selection works through the MSHTML text range: it is moved onto the element's text,
            // selected, and the element is scrolled to the top. Any exception from these COM calls
            // is swallowed and leaves the page as it was.
            IHTMLSelectionObject curSelection = ((IHTMLDocument2)webBrowser1.Document.DomDocument).selection;
            try {
                IHTMLTxtRange range = curSelection.createRange() as IHTMLTxtRange;
                IHTMLElement element = foundElement.DomElement as IHTMLElement;

                range.moveToElementText(element);
                range.select();
                foundElement.ScrollIntoView(true);
            }
            catch {
            }
        }

        //When use select something item in standardT xml item, the corresponding parameter item will be located here.
        private void treeView_Standard_AfterSelect(object sender, TreeViewEventArgs e) {
            if (_triggerFromTRF)    //user click TRF text, so ignore this event
                return;

            if (!_isTRFBrowserReady())
                return;

            HtmlElement foundElement = null;
            string sTryFind = null;

            // The key depends on what is focused: a test uses its record index with the "_N"
            // suffix, a record its index, the root node "$CLAUSE", and any other node the part of
            // its text before " - ".
            assTest test = _solveFocusTest();
            if (test != null) {
                sTryFind = test.Record().Index;

                if (test.Index > 0) {
                    sTryFind = sTryFind + "_" + (test.Index + 1).ToString();

                    // The suffixed key is tried first; on a miss sTryFind falls back to the bare
                    // record index, which the common lookup below then searches for.
                    foundElement = iFindLinkElement(sTryFind);
                    if (null == foundElement)
                        sTryFind = test.Record().Index;
                }
            }
            else {
                assRecord record = _solveFocusRecord();
                if (record != null)
                    sTryFind = record.Index;
                else {
                    if (treeView_Standard.SelectedNode == treeView_Standard.Nodes[0])
                        sTryFind = "$CLAUSE";
                    else {
                        // Example: node text "A - B" gives "A"; a text without " - ", or starting
                        // with it, gives no key and the handler returns.
                        int idx = treeView_Standard.SelectedNode.Text.IndexOf(" - ");

                        if (idx > 0)
                            sTryFind = treeView_Standard.SelectedNode.Text.Substring(0, idx);
                    }
                }
            }

            // Skipped when the suffixed lookup already found an element.
            if (foundElement == null) {
                if (sTryFind == null)
                    return;

                foundElement = iFindLinkElement(sTryFind);
                if (null == foundElement)
                    return;
            }

            iHighlightElement(foundElement);
        }

        //When Highlighted item in TRF document is selected by mouse, the corresponding item in standardT xml tree will be located here.
        private void locateStandardTree(string sCommentExp) {
            // Both selections are cleared first, so a tree with no matching node ends with nothing
            // selected rather than a stale node.
            treeView_Standard.SelectedNode = null;
            treeView_GlobalParam.SelectedNode = null;
            TreeNode lpNode = null;

            TreeNode tn = null;
            // Expressions starting with '$' name a parameter, "$CLAUSE" or an RDCA database; the
            // rest are "item:..." forms that point at a record or test node.
            if ('$' == sCommentExp[0]) {
                if (sCommentExp == @"$CLAUSE")
                    tn = treeView_Standard.Nodes[0];
                else if (sCommentExp.StartsWith(@"$RDCA")) {
                    string sGroupName = "";

                    // The first of these database tags contained in the expression, checked in
                    // this order, picks the group node in the parameter tree.
                    if (sCommentExp.Contains("AHA"))
                        sGroupName = @"$RDCA_AHA";
                    else if (sCommentExp.Contains("MIT"))
                        sGroupName = @"$RDCA_MIT";
                    else if (sCommentExp.Contains("NST"))
                        sGroupName = @"$RDCA_NST";
                    else if (sCommentExp.Contains("CU"))
                        sGroupName = @"$RDCA_CU";
                    else if (sCommentExp.Contains("ESC"))
                        sGroupName = @"$RDCA_ESC";
                    lpNode = findGlobalParamNode(sGroupName);
                }
                else
                    lpNode = findGlobalParamNode(sCommentExp);
            }
            else {
                // The item code is the text before the first ':'; a '_' in it splits off a 1-based
                // test number. Example: "X_3:TABLE" gives record "X" and test 3, which selects
                // tn.Nodes[2] when the record node has at least three children; "X:..." selects
                // the record node itself. A non-numeric suffix makes int.Parse throw.
                int namePos = sCommentExp.IndexOf(':');
                if (namePos > 0) {
                    string sItemCode = sCommentExp.Substring(0, namePos);
                    int iTestIndex = 0;
                    int i = sItemCode.IndexOf('_');
                    string sItemName;
                    if (i < 0)
                        sItemName = sItemCode;
                    else {
                        iTestIndex = int.Parse(sItemCode.Substring(i + 1));
                        sItemName = sItemCode.Substring(0, i);
                    }

                    tn = FindRecordNode(sItemName);

                    // The child count check keeps the index in range; otherwise the record node
                    // stays selected.
                    if (iTestIndex != 0 && tn != null && tn.Nodes.Count >= iTestIndex)
                        tn = tn.Nodes[iTestIndex - 1];
                }
            }

            if (tn != null) {
                // EnsureVisible expands the parents and scrolls the tree before the node is
                // selected.
                tn.EnsureVisible();
                treeView_Standard.SelectedNode = tn;
            }
            if (lpNode != null) {
                lpNode.EnsureVisible();
                treeView_GlobalParam.SelectedNode = lpNode;
            }
        }

        private void htmlLinkClick(object sender, EventArgs e) {
            // Only named links get this handler, yet the lookup uses the link's inner text, so it
            // finds the entry built from an unnamed link with the same text. The flag is raised
            // only around the call that changes tree selections.
            HtmlElement link = (HtmlElement)sender;
            if (_linkDic.ContainsKey(link.InnerText)) {
                _triggerFromTRF = true;
                locateStandardTree(_linkDic[link.InnerText].Value);
                _triggerFromTRF = false;
            }
        }

        private void splitter_SplitterMoving(object sender, SplitterEventArgs e) {
            // All three splitters share these two handlers, hiding the report table during the
            // drag and showing it again once the drag ends.
            ReprotTableInvisible();
        }

        private void splitter_SplitterMoved(object sender, SplitterEventArgs e) {
            ReprotTableVisible();
        }

        private void buttonHideTRF_Click(object sender, EventArgs e) {
            CmdCenter.RunCmd(@"CMD_TRFChild_button_Hide_Click");
        }

        private void CMD_TRFChild_button_Hide_Click() {
            // The report table is hidden while the width changes and shown afterwards, as during
            // splitter drags.
            ReprotTableInvisible();

            // A negative backup width means expanded: the current width is saved, the panel
            // shrinks to the hide button's width and the icon and tooltip switch to "Show".
            // Otherwise the saved width is restored and the backup reset to -1.
            if (_backupWidthTRF < 0) {
                _backupWidthTRF = panelRight.Width;
                panelRight.Width = buttonHideTRF.Width;
                buttonHideTRF.BackgroundImage = Resources.playback_prev_icon_48;
                toolTip_Button.SetToolTip(buttonHideTRF, "Show " + this.tabPage_TRF.Text);
            }
            else {
                panelRight.Width = _backupWidthTRF;
                _backupWidthTRF = -1;
                buttonHideTRF.BackgroundImage = Resources.playback_next_icon_48;
                toolTip_Button.SetToolTip(buttonHideTRF, "Hide " + this.tabPage_TRF.Text);
            }
            ReprotTableVisible();
        }

        private void tabControl_TRF_MouseClick(object sender, MouseEventArgs e) {
            // A click on the first tab header while collapsed expands the panel, routed through
            // the same command as the button.
            if (_backupWidthTRF != -1 && tabControl_TRF.GetTabRect(0).Contains(e.Location))
                buttonHideTRF_Click(null, null);
        }

        private void tabControl_TRF_DrawItem(object sender, DrawItemEventArgs e) {
            // Owner drawing fills the tab, moves the origin to the tab's centre, rotates 90
            // degrees and draws the text offset by half its measured size, so the text's centre
            // lands on the tab's centre. ResetTransform keeps the rotation from affecting later
            // drawing on the same Graphics.
            using (SolidBrush brush = new SolidBrush(_RowHeaderColor))
                e.Graphics.FillRectangle(brush, e.Bounds);

            SizeF sz = (SizeF)e.Bounds.Size;
            e.Graphics.TranslateTransform(e.Bounds.Left + sz.Width / 2, e.Bounds.Top + sz.Height / 2);
            e.Graphics.RotateTransform(90);

            SizeF szText = e.Graphics.MeasureString(tabPage_TRF.Text, e.Font);
            e.Graphics.DrawString(tabPage_TRF.Text, e.Font, Brushes.Black, -(szText.Width / 2), -(szText.Height / 2));
            e.Graphics.ResetTransform();
        }

        /// <summary>
        /// These three buttons forward to menu handlers on the parent; ParentForm must be an
        /// AssistantMDI or the cast throws.
        /// </summary>
        private void button_CleanQuestionnaire_Click(object sender, EventArgs e) {
            ((AssistantMDI)ParentForm).toolStripMenuItem_CleanGlobalParam_Click(null, null);
        }

        private void button_Refresh_Click(object sender, EventArgs e) {
            ((AssistantMDI)ParentForm).refreshToolStripMenuItem_Click(null, null);
        }

        private void button_WordTRF_Click(object sender, EventArgs e) {
            ((AssistantMDI)ParentForm).toolStripMenuItem_OutputTRF_Click(null, null);
        }

        private void TRFChild_FormClosed(object sender, FormClosedEventArgs e) {
        }

        private void TRFChild_FormClosing(object sender, FormClosingEventArgs e) {
            // A recorded refresh thread is aborted so it stops before the form's controls go away.
            if (_refreshThread != null) {
                _refreshThread.Abort();
                _refreshThread = null;
            }
        }

        private void TRFChild_Load(object sender, EventArgs e) {
            // The saved width is applied only when this standard's folder name matches the last
            // active standard setting and the width is positive.
            if (Standard.GetDirName() == Settings.Default.LastActivedStandard)
                if (Settings.Default.ChildRightWidth > 0)
                    panelRight.Width = Settings.Default.ChildRightWidth;
        }

        private void TRFChild_Shown(object sender, EventArgs e) {
            // The collapsed state is restored under the same condition before the HTML export
            // starts; _initHTML runs on every Shown.
            if (Standard.GetDirName() == Settings.Default.LastActivedStandard)
                if (Settings.Default.ChildRightShrinked)
                    CMD_TRFChild_button_Hide_Click();

            _initHTML();
        }

        /// <summary>
        /// Parameterless delegate used both for the asynchronous export in _initHTML and for the
        /// synchronous fill in RefreshTRF.
        /// </summary>
        private delegate void WordExportHtmlDelegate();
        /// <summary>
        /// Also called by RefreshTRF after it drops _linkDic because the HTML file is gone, which
        /// leads to a fresh export and a fresh DocumentCompleted.
        /// </summary>
        private void _initHTML() {
            WordExportHtmlDelegate wordExporter = new WordExportHtmlDelegate(exportGoldenHtml);
            // The HTML preview is exported off the UI thread through BeginInvoke. The callback
            // runs on a pool thread and hands the navigation over to the UI thread.
            wordExporter.BeginInvoke(new AsyncCallback(exportGoldenHtmlComplete), null);
        }

        private void exportGoldenHtml() {
            // An existing HTML file ends the work at once, so the Word conversion runs only when
            // the file at this path is missing.
            string sHTML = Standard.GetHTMLPath();

            if (File.Exists(sHTML))
                return;

            // A null clone path means no template to convert; the completion callback then finds
            // no file and leaves the browser empty.
            string sTRF = Standard.GetCloneTRF(null);
            if (sTRF == null)
                return;

            Word.Application wrdApp = null;
            Word._Document wrdDoc = null;
            string sErrMsg = null;

            // On failure _openWordFile has already quit Word and deleted the clone.
            if (!_openWordFile(sTRF, out wrdApp, out wrdDoc, out sErrMsg))
                return;

            // Word saves to a random temp file first, and the final path is written only by
            // File.Copy after SaveAs has returned.
            string sTempHtml = _getTempFile("html");
            try {
                object fileName = sTempHtml;
                object fileFormat = Word.WdSaveFormat.wdFormatHTML;
                wrdDoc.SaveAs(ref fileName, ref fileFormat, ref _missing, ref _missing, ref _missing, ref _missing, ref _missing, ref _missing, ref _missing, ref _missing, ref _missing, ref _missing, ref _missing, ref _missing, ref _missing, ref _missing);
                // File.Copy does not overwrite, so if the final file appeared meanwhile it throws
                // and the exception is swallowed.
                File.Copy(sTempHtml, sHTML);
            }
            catch {
            }

            // Word is closed and the clone, the temp HTML and its companion folder are removed
            // whether or not the save worked.
            _cleanWordAP(wrdApp, wrdDoc);

            try {
                File.Delete(sTRF);
            }
            catch {
            }
            _cleanTempHTML(sTempHtml);
        }

        private void exportGoldenHtmlComplete(IAsyncResult result) {
            // The callback arrives on a pool thread, so it re-enters itself on the UI thread
            // through Invoke; exceptions from Invoke, such as when the form's handle is gone, are
            // swallowed.
            if (this.InvokeRequired) {
                try {
                    this.Invoke(new Action(() => exportGoldenHtmlComplete(result)));
                }
                catch {
                }
                return;
            }
            string sHTML = Standard.GetHTMLPath();
            if (File.Exists(sHTML)) {
                webBrowser1.Navigate(sHTML);
                // The Navigating handler is attached after Navigate is called and cancels only
                // once _linkDic exists, so this load proceeds while later navigations from the
                // preview are cancelled.
                webBrowser1.Navigating += new WebBrowserNavigatingEventHandler(webBrowser1_Navigating);
            }
        }

        /// <summary>
        /// Loads every RDCA database whose text parameter holds a non-empty first value, creating
        /// the parser on first use. A parser that is still empty after loading is reset to null, so
        /// callers see null both when nothing was configured and when nothing loaded. Each
        /// parameter found is cast to assTextParam, so one of these names bound to another
        /// parameter type makes the cast throw.
        /// </summary>
        private void iPrepareRDCAParser(ref RDCAParser rdcaParser) {
            assTextParam rdcaTextParam = (assTextParam)Standard.FindGlobalParam(@"RDCA_AHA");
            if (rdcaTextParam != null && rdcaTextParam.Variables[0] != null && rdcaTextParam.Variables[0].Length > 0) {
                if (rdcaParser == null)
                    rdcaParser = new RDCAParser();
                rdcaParser.LoadDB("AHA", rdcaTextParam.Variables[0]);
            }

            rdcaTextParam = (assTextParam)Standard.FindGlobalParam(@"RDCA_MIT");
            if (rdcaTextParam != null && rdcaTextParam.Variables[0] != null && rdcaTextParam.Variables[0].Length > 0) {
                if (rdcaParser == null)
                    rdcaParser = new RDCAParser();
                rdcaParser.LoadDB("MIT", rdcaTextParam.Variables[0]);
            }

            rdcaTextParam = (assTextParam)Standard.FindGlobalParam(@"RDCA_NST");
            if (rdcaTextParam != null && rdcaTextParam.Variables[0] != null && rdcaTextParam.Variables[0].Length > 0) {
                if (rdcaParser == null)
                    rdcaParser = new RDCAParser();
                rdcaParser.LoadDB("NST", rdcaTextParam.Variables[0]);
            }

            rdcaTextParam = (assTextParam)Standard.FindGlobalParam(@"RDCA_CU");
            if (rdcaTextParam != null && rdcaTextParam.Variables[0] != null && rdcaTextParam.Variables[0].Length > 0) {
                if (rdcaParser == null)
                    rdcaParser = new RDCAParser();
                rdcaParser.LoadDB("CU", rdcaTextParam.Variables[0]);
            }

            rdcaTextParam = (assTextParam)Standard.FindGlobalParam(@"RDCA_ESC");
            if (rdcaTextParam != null && rdcaTextParam.Variables[0] != null && rdcaTextParam.Variables[0].Length > 0) {
                if (rdcaParser == null)
                    rdcaParser = new RDCAParser();
                rdcaParser.LoadDB("ESC", rdcaTextParam.Variables[0]);
            }

            if (rdcaParser != null)
                if (rdcaParser.IsEmpty())
                    rdcaParser = null;
        }

        public void RefreshTRF() {
            // Nothing happens before DocumentCompleted has built the dictionary; that handler
            // calls back here once it has.
            if (_linkDic == null)
                return;

            // When the HTML file is gone, the dictionary is dropped and the export restarted; the
            // next DocumentCompleted rebuilds it and calls this method again.
            if (!File.Exists(Standard.GetHTMLPath())) {
                _linkDic = null;
                _initHTML();
                return;
            }

            if (_refreshThread != null) {
                if (_refreshThread.IsAlive)
                    _refreshThread.Abort();
                _refreshThread = null;
            }

            // Progress starts at 0 and the button stays disabled until _fillHtmlCompleted
            // re-enables it.
            progressBar_GenTRF.Value = 0;
            button_Refresh.Text = "0%";
            button_Refresh.Enabled = false;

            WordExportHtmlDelegate htmlFiller = new WordExportHtmlDelegate(_fillTRFHtml);
            // Invoke on the delegate runs _fillTRFHtml synchronously on the calling thread, unlike
            // the BeginInvoke in _initHTML.
            htmlFiller.Invoke();
        }

        private void iFillCDCATable(string sTRF, HtmlElement link) {
            // The solved text is "CDCA_Table$" followed by a parameter name; the prefix is eleven
            // characters long, so Substring(11) leaves the name.
            string sTableFile = _solveTextParamFile(sTRF.Substring(11));
            if (sTableFile == null)
                return;

            try {
                StreamReader reader = new StreamReader(sTableFile);
                string sLine;
                // Only the first line starting with "<table" is used, and the whole table must sit
                // on that line.
                while ((sLine = reader.ReadLine()) != null) {
                    if (sLine.StartsWith("<table"))
                        break;
                }
                reader.Close();

                if (sLine != null) {
                    // "</table>" is eight characters, so endIdx + 8 keeps the closing tag and
                    // drops what follows: "<table>x</table>tail" keeps "<table>x</table>". A line
                    // without the closing tag is ignored.
                    int endIdx = sLine.IndexOf("</table>");
                    if (endIdx > 0)
                        _formTableHTML(link, sLine.Substring(0, endIdx + 8));
                }
            }
            catch {
            }
        }

        private void webBrowser1_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e) {
            // The body runs only once; later completions leave the dictionary as built.
            if (_linkDic != null)   return;

            _linkDic = new Dictionary<string, KeyValuePair<HtmlElement, string>>();

            Dictionary<string, HtmlElement> globalDic = new Dictionary<string, HtmlElement>();

            // Named links become targets: the next sibling takes the value when its inner HTML
            // begins with the space entity, otherwise the link itself, and every named link gets
            // the click handler. Unnamed links are used only when a named link with the same text
            // came earlier in the page.
            foreach (HtmlElement link in webBrowser1.Document.Links) {
                if (string.IsNullOrEmpty(link.Name)) {
                    string sKey = link.InnerText;

                    HtmlElement spanParent = link.OffsetParent;
                    // The first unnamed link with a matching text wins, and its entry is keyed by
                    // that text.
                    if (spanParent != null && globalDic.ContainsKey(sKey) && !_linkDic.ContainsKey(sKey)) {
                        string sLine = "";
                        // The expression is the offset parent's text with every occurrence of the
                        // key removed and the remaining pieces trimmed and joined. Example: parent
                        // text "K $Volt K" split on "K" gives " $Volt ", stored as "$Volt".
                        string[] sSubs = spanParent.InnerText.Split(new string[] { sKey }, StringSplitOptions.RemoveEmptyEntries);
                        foreach (string sCell in sSubs)
                            sLine += sCell.Trim();
                        _linkDic.Add(link.InnerText, new KeyValuePair<HtmlElement, string>(globalDic[sKey], sLine));
                    }
                }
                else {
                    string sKey = link.InnerText;
                    HtmlElement next = link.NextSibling;
                    if (next != null && next.InnerHtml.StartsWith(_htmlSpace))
                        globalDic.Add(sKey, next);
                    else
                        globalDic.Add(sKey, link);

                    link.Click += new HtmlElementEventHandler(htmlLinkClick);
                }
            }

            // Filling starts right after the dictionary is built.
            RefreshTRF();
        }

        private void webBrowser1_Navigating(object sender, WebBrowserNavigatingEventArgs e) {
            // Once the preview is built, every navigation is cancelled, so clicking a link keeps
            // the current page.
            if (_linkDic != null)
                e.Cancel = true;
        }

        public void RefreshTRF_Parameter(string sParamName) {
            // Builds the same "$" key used when highlighting a parameter, with the RDCA database
            // name split off for "$RDCA_" parameters.
            string sTryFind = "$" + sParamName;

            string sRDCA_DB = null;
            if (sTryFind.StartsWith("$RDCA_")) {
                sRDCA_DB = sTryFind.Substring(6);
            }

            _refreshTRFpartial(sTryFind, sRDCA_DB);
        }

        public void RefreshTRF_TableCell(assTest test, int colIdx, int rowIdx) {
            if (test == null) return;

            // Same key as in afterTableCellSelect: the record index plus "_N" for later tests.
            string sTryFind = test.Record().Index;
            if (test.Index > 0)
                sTryFind = sTryFind + "_" + (test.Index + 1).ToString();

            _refreshTRFpartial(sTryFind, null, colIdx, rowIdx);
        }

        /// <summary>
        /// Re-evaluates only the entries touched by one change. Table-cell mode applies when colIdx
        /// or rowIdx is above zero; otherwise entries are matched as a parameter, and TABLE forms
        /// and "$CLAUSE" are re-evaluated too but never take focus. The first directly matching
        /// element is highlighted at the end, even when an exception was swallowed on the way.
        /// </summary>
        private void _refreshTRFpartial(string sTryFind, string sRDCA_DB = null, int colIdx = 0, int rowIdx = 0) {
            if (_linkDic == null)
                return;

            RDCAParser rdcaParser = null;
            // The parser is built only when the key mentions RDCA.
            if (sTryFind.Contains("RDCA"))
                iPrepareRDCAParser(ref rdcaParser);

            HtmlElement focusItem = null;

            // Example: a change at column 0, row 0 leaves bTableCellItem false, so sTryFind is
            // matched through _isParameterIdx.
            bool bTableCellItem = (colIdx > 0 || rowIdx > 0);

            try {
                HtmlElement link = null;

                List<KeyValuePair<HtmlElement, string>> nextRoundRequired = null;

                assTest localVarTest = null;
                // Shared across the loop so a VARIABLE entry can feed later entries of the same
                // test.
                List<KeyValuePair<string, string>> localVars = null;

                foreach (KeyValuePair<string, KeyValuePair<HtmlElement, string>> globalLink in _linkDic) {
                    bool bDirectView = true;
                    string content = globalLink.Value.Value;
                    if (bTableCellItem) {
                        if (!_isTableCellIdx(content, sTryFind, colIdx, rowIdx, false))
                            continue;
                    }
                    else {
                        if (!_isParameterIdx(content, sTryFind, sRDCA_DB)) {
                            if (!content.Contains(":TABLE") && content != @"$CLAUSE")
                                continue;

                            bDirectView = false;
                        }
                    }

                    assTest test;

                    bool bRequireNextRound;
                    bool bFailValue;
                    string sSolve = iSolveOneCommentExp(content, out test, rdcaParser, out bRequireNextRound, ref localVars, ref localVarTest, out bFailValue, true);
                    // Entries that cannot be solved yet are collected and retried after this pass.
                    if (bRequireNextRound) {
                        if (nextRoundRequired == null)
                            nextRoundRequired = new List<KeyValuePair<HtmlElement, string>>();
                        nextRoundRequired.Add(globalLink.Value);
                        continue;
                    }

                    // Every non-null result is written, with its expression, to
                    // CmdCenter.LogError.
                    if (sSolve == null)
                        sSolve = _htmlSpace;
                    else
                        CmdCenter.LogError(content + " -> " + sSolve);

                    link = globalLink.Value.Key;

                    if (bDirectView && null == focusItem)
                        focusItem = link;

                    if (sSolve.StartsWith("CDCA_Table$"))
                        iFillCDCATable(sSolve, link);
                    else if (sSolve == "TABLE")
                        _formTableHTML(link, _fillHTMLTable(test));
                    else if (sSolve == "DELETE_ROW") {
                        // A row to delete is marked at once here; the full fill collects these and
                        // marks them last.
                        link.Style = "color:red; font-weight:bold; background-color:powderblue";
                        link.InnerHtml = "---- REMOVED ROW ----";
                    }
                    else {
                        link.InnerHtml = sSolve;
                        if (bFailValue)
                            globalLink.Value.Key.Style = "color:red; font-weight:bold";
                        else
                            globalLink.Value.Key.Style = "color:darkGreen; font-weight:bold";
                    }
                }

                if (nextRoundRequired != null) {
                    iPerformSecondRun(nextRoundRequired, rdcaParser);
                }
            }
            catch {
            }

            if (null != focusItem)
                iHighlightElement(focusItem);
        }

        /// <summary>
        /// Retries deferred entries in passes until none remain or a pass solves none, gathering
        /// solved entries and removing them after each pass, since the list cannot change while it
        /// is enumerated. Example: of three entries pass one solves two; one remains, fewer than
        /// three, so another pass runs; if it solves none the count stays 1 and the loop stops,
        /// leaving that element's old content. nGened 0 (partial refresh) logs results; a positive
        /// value is the full fill's running count and drives progress.
        /// </summary>
        private void iPerformSecondRun(List<KeyValuePair<HtmlElement, string>> nextRoundRequired, RDCAParser rdcaParser, int nGened = 0) {
            int nLastRemainCount;
            do {
                nLastRemainCount = nextRoundRequired.Count;

                assTest localVarTest = null;
                // Variables are reset at the start of each pass.
                List<KeyValuePair<string, string>> localVars = null;
                List<KeyValuePair<HtmlElement, string>> nextLoopCleanUp = null;

                foreach (KeyValuePair<HtmlElement, string> nextTry in nextRoundRequired) {
                    assTest test;
                    bool bNextRequire = false;
                    bool bFailValue = false;
                    string sSolve = iSolveOneCommentExp(nextTry.Value, out test, rdcaParser, out bNextRequire, ref localVars, ref localVarTest, out bFailValue, true);
                    if (bNextRequire) {
                        continue;
                    }
                    else {
                        if (sSolve == null)
                            sSolve = _htmlSpace;
                        else if (nGened == 0)
                            CmdCenter.LogError(nextTry.Value + " -> " + sSolve);

                        nextTry.Key.InnerHtml = sSolve;
                        if (bFailValue)
                            nextTry.Key.Style = "color:red; font-weight:bold";
                        else
                            nextTry.Key.Style = "color:darkGreen; font-weight:bold";
                    }

                    if (nGened > 0) {
                        // The count continues from the first pass: with 10 entries and 8 filled,
                        // the next solved entry raises it to 9 and reports 90.
                        _updateProgress(100 * (++nGened) / _linkDic.Count);
                    }

                    if (nextLoopCleanUp == null)
                        nextLoopCleanUp = new List<KeyValuePair<HtmlElement, string>>();
                    nextLoopCleanUp.Add(nextTry);
                }

                if (nextLoopCleanUp != null) {
                    foreach (KeyValuePair<HtmlElement, string> remove in nextLoopCleanUp)
                        nextRoundRequired.Remove(remove);
                }
            } while (nextRoundRequired.Count > 0 && nextRoundRequired.Count < nLastRemainCount);
        }

        delegate void updateProgressCB(int percent);
        private void _updateProgress(int percent) {
            // An unchanged value needs no update, which also saves a marshalled call.
            if (percent == progressBar_GenTRF.Value)
                return;

            // Called from another thread, it re-invokes itself on the UI thread; Invoke failures
            // are swallowed.
            if (progressBar_GenTRF.InvokeRequired) {
                updateProgressCB myUpdate = new updateProgressCB(_updateProgress);
                try {
                    progressBar_GenTRF.Invoke(myUpdate, new object[] { percent });
                }
                catch {
                }
            }
            else {
                progressBar_GenTRF.Value = percent;
                button_Refresh.Text = percent.ToString() + @"%";
            }
        }

        delegate void fillHtmlThreadCB();
        /// <summary>
        /// Marshals onto the UI thread like _updateProgress, then shows full progress, restores the
        /// button, tells the parent refresh is available again and clears _refreshThread, which
        /// makes _isTRFBrowserReady true again.
        /// </summary>
        private void _fillHtmlCompleted() {
            if (progressBar_GenTRF.InvokeRequired) {
                fillHtmlThreadCB myEnd = new fillHtmlThreadCB(_fillHtmlCompleted);
                try {
                    progressBar_GenTRF.Invoke(myEnd);
                }
                catch { }
                return;
            }

            progressBar_GenTRF.Value = 100;
            button_Refresh.Text = @"Refresh";
            button_Refresh.Enabled = true;

            ((AssistantMDI)ParentForm).EnableTRFRefresh();

            _refreshThread = null;
        }

        /// <summary>
        /// Fills every entry of the preview in dictionary order with shared local variables;
        /// deferred entries go to iPerformSecondRun with the count so far, and DELETE_ROW entries
        /// are marked after everything else. On an exception a message names the key and expression
        /// being processed and that element is highlighted; _fillHtmlCompleted runs either way, so
        /// the button comes back.
        /// </summary>
        private void _fillTRFHtml() {
            RDCAParser rdcaParser = null;
            iPrepareRDCAParser(ref rdcaParser);

            assTest localVarTest = null;
            List<KeyValuePair<string, string>> localVars = null;
            string sKey = "";
            HtmlElement link = null;
            string sComment = "";

            try {
                string content = null;
                List<HtmlElement> removeTableRows = null;
                List<KeyValuePair<HtmlElement, string>> secondRoundItemValue = null;	//well formatted value, but can't evaluation at 1st Parsing.
                int i = 0;

                foreach (KeyValuePair<string, KeyValuePair<HtmlElement, string>> globalLink in _linkDic) {
                    sKey = globalLink.Key;
                    link = globalLink.Value.Key;
                    sComment = globalLink.Value.Value;

                    assTest focusTest;

                    bool bNextRequire;
                    bool bFailValue;
                    // isHTML true makes "$CLAUSE" build its HTML form.
                    content = iSolveOneCommentExp(sComment, out focusTest, rdcaParser, out bNextRequire, ref localVars, ref localVarTest, out bFailValue, true);
                    if (bNextRequire) {
                        if (secondRoundItemValue == null)
                            secondRoundItemValue = new List<KeyValuePair<HtmlElement, string>>();
                        secondRoundItemValue.Add(globalLink.Value);
                    }
                    else {
                        if (content == null)
                            content = _htmlSpace;

                        if (content.StartsWith("CDCA_Table$"))
                            iFillCDCATable(content, link);
                        else if (content == "TABLE")
                            _formTableHTML(link, _fillHTMLTable(focusTest));
                        else if (content == "DELETE_ROW") {
                            if (removeTableRows == null)
                                removeTableRows = new List<HtmlElement>();
                            removeTableRows.Add(globalLink.Value.Key);
                        }
                        else {
                            link.InnerHtml = content;
                            if (bFailValue)
                                link.Style = "color:red; font-weight:bold";
                            else
                                link.Style = "color:darkGreen; font-weight:bold";
                        }

                        // Progress counts only entries finished in this pass; the second run
                        // continues from i.
                        _updateProgress(100 * (++i) / _linkDic.Count);
                    }
                }

                if (secondRoundItemValue != null) {
                    iPerformSecondRun(secondRoundItemValue, rdcaParser, i);
                }

                if (removeTableRows != null) {
                    foreach (HtmlElement row in removeTableRows) {
                        row.Style = "color:red; font-weight:bold; background-color:powderblue";
                        row.InnerHtml = "---- REMOVED ROW ----";
                    }
                }
            }
            catch (Exception ex) {
                MessageBox.Show("Exception occures in " + sKey + @": " + sComment + "\n\t" + ex.Message, "TRF Evaluation Error");
                iHighlightElement(link);
            }

            _fillHtmlCompleted();
        }

        /// <summary>
        /// Returns the first value of a text parameter only when it names an existing file; another
        /// parameter type, an empty value or a missing file gives null.
        /// </summary>
        private string _solveTextParamFile(string sParamName) {
            assGlobalBase param = Standard.FindGlobalParam(sParamName);
            if (param == null || param.Type != NODE_TYPE.NODE_TEXT)
                return null;
            assTextParam textPar = (assTextParam)param;
            if (textPar.Variables[0] != null && textPar.Variables[0].Length > 0 && File.Exists(textPar.Variables[0])) {
                return textPar.Variables[0];
            }
            return null;
        }

        private void _formTableHTML(HtmlElement link, string sTable) {
            // Every sibling after the link is removed first, so a table written by an earlier
            // refresh is replaced rather than repeated.
            HtmlElement toRemove = link.NextSibling;
            while (null != toRemove) {
                HtmlElement forRemove = toRemove;
                toRemove = toRemove.NextSibling;
                forRemove.OuterHtml = "";
            }

            // A TABLE element is appended to the link's parent as a placeholder, and its OuterHtml
            // is then replaced by the supplied markup.
            HtmlElement table = webBrowser1.Document.CreateElement("TABLE");
            link.Parent.AppendChild(table);
            table.OuterHtml = sTable;
        }

        /// <summary>
        /// Parses one operand at the start of sExp and returns its result; nEndIdx is the position
        /// after the operand and its trailing "&amp;&amp;", "||" or ')', and bIsAnd tells whether
        /// that operator was "&amp;&amp;". A bare operand is a test name, cut at the first
        /// "&amp;&amp;", else at "||" or ')'; text after ':' in it is dropped, and the test's
        /// IsPass decides. A name with no test returns false with nEndIdx -1.
        /// </summary>
        private bool _solveBoolOperand(string sExp, out int nEndIdx, out bool bIsAnd) {
            nEndIdx = -1;
            bIsAnd = true;

            if (sExp[0] != '(') {
                // Example: "A&&B" gives endIdx 1, test "A", nEndIdx 3 and bIsAnd true; "A||B"
                // gives nEndIdx 3 with bIsAnd false; a bare "A" gives nEndIdx 1.
                int endIdx = sExp.IndexOf(@"&&");
                if (endIdx <= 0) {
                    endIdx = sExp.IndexOf(@"||");
                    if (endIdx <= 0)
                        endIdx = sExp.IndexOf(')');
                    bIsAnd = false;
                }
                string subExp = null;
                if (endIdx > 0)
                    subExp = sExp.Substring(0, endIdx);
                else
                    subExp = sExp;

                assTest test = null;
                int i = subExp.IndexOf(':');
                if (i > 0)
                    subExp = subExp.Substring(0, i);
                _solveTestByName(subExp, out test);

                if (test == null)
                    return false;

                if (endIdx > 0) {
                    // A closing parenthesis is one character and "&&" or "||" two, so the end
                    // index skips exactly the operator found.
                    if (sExp[endIdx] == ')') {
                        endIdx = endIdx + 1;
                    }
                    else {
                        endIdx = endIdx + 2;
                    }
                }
                else
                    endIdx = sExp.Length;

                nEndIdx = endIdx;
                return test.IsPass();
            }

            int nXidx;
            // A parenthesised operand is solved by _solveBoolExp, and the text right after its
            // closing parenthesis decides how far nEndIdx moves and which operator follows.
            bool bOperand = _solveBoolExp(sExp, out nXidx);
            if (nXidx > 0) {
                if (nXidx < sExp.Length) {
                    string nextExp = sExp.Substring(nXidx);

                    if (nextExp.StartsWith("&&")) {
                        nEndIdx = nXidx + 2;
                        return bOperand;
                    }
                    else if (nextExp.StartsWith("||")) {
                        nEndIdx = nXidx + 2;
                        bIsAnd = false;
                        return bOperand;
                    }
                    else if (nextExp.StartsWith(")")) {
                        nEndIdx = nXidx + 1;
                        return bOperand;
                    }
                }
                else
                    nEndIdx = nXidx;
            }
            return bOperand;
        }

        /// <summary>
        /// sExp must start with '('; the text between it and the last ')' is parsed as one operand
        /// or as two joined by the first operand's operator, and nEndIdx is the position after that
        /// ')'. Example: in "(A&amp;&amp;B):?x:y" the last ')' is at 5, the inner text is
        /// "A&amp;&amp;B", operand A ends at 3, operand B follows, the result is A and B, and
        /// nEndIdx is 6, the position of the ':'.
        /// </summary>
        private bool _solveBoolExp(string sExp, out int nEndIdx) {
            nEndIdx = -1;
            int endPos = sExp.LastIndexOf(')');
            if (endPos < 0)
                return false;

            int fstXidx, sndXidx;
            bool bIsFstAnd, bIsSndAnd;
            string sub1 = sExp.Substring(1, endPos - 1);
            bool bOp1 = _solveBoolOperand(sub1, out fstXidx, out bIsFstAnd);
            if (fstXidx < 0)
                return false;

            // When the first operand spans the whole inner text there is no second operand.
            if (fstXidx == sub1.Length) {
                nEndIdx = endPos + 1;
                return bOp1;
            }

            string sub2 = sub1.Substring(fstXidx);
            // At most two operands are combined at one level; text after the second one is not
            // read.
            bool bOp2 = _solveBoolOperand(sub2, out sndXidx, out bIsSndAnd);

            nEndIdx = endPos + 1;

            if (bIsFstAnd) {
                // Both operands are already evaluated, so the non-short-circuit & and | only
                // combine them.
                return bOp1 & bOp2;
            }
            else
                return bOp1 | bOp2;
        }

        /// <summary>
        /// Turns one expression into the text for its slot, or null for nothing. Callers treat the
        /// results "TABLE", "DELETE_ROW" and a "CDCA_Table$" prefix as instructions;
        /// nextRoundRequired asks for a later retry and resultFail for red text. Forms are tried in
        /// this order: a "#pass#" prefix, "#tag", "$RDCA" expressions, '$'-led parameter
        /// expressions, "(…)" boolean forms, then "item:expression" forms run against a test.
        /// localVars and localVarTest carry VARIABLE definitions from call to call.
        /// </summary>
        private string iSolveOneCommentExp(string content, out assTest test, RDCAParser rdcaParser, out bool nextRoundRequired, ref List<KeyValuePair<string, string>> localVars, ref assTest localVarTest, out bool resultFail, bool isHTML = false) {
            test = null;
            nextRoundRequired = false;
            resultFail = false;

            if (string.IsNullOrEmpty(content))
                return null;

            bool bMustGivePassValue = false;
            if (content.ToLower().StartsWith(@"#pass#")) {
                // "#pass#" is six characters, matched case-insensitively, and marks that a null
                // RDCA result must be retried later.
                content = content.Substring(6);
                bMustGivePassValue = true;
            }
            if (content.ToLower().StartsWith(@"#tag"))
                return null;

            if (content.StartsWith(@"$RDCA")) {
                // When the standard's "$WithAlgorithm" expression is false and
                // assTest.ContainQuoteP is true for this expression, the slot reads "N/A" without
                // consulting the parser.
                if (!Standard.EvalBoolExp(@"$WithAlgorithm") && assTest.ContainQuoteP(content))
                    return @"N/A";
                if (rdcaParser == null)
                    return null;
                string sRet = rdcaParser.StrEvalTRF(content);
                if (bMustGivePassValue && sRet == null)
                    nextRoundRequired = true;
                return sRet;
            }

            // Parameter forms start with "$", "!$" or "($" and are handed to Standard.EvalTRF.
            if (content[0] == '$' || (content[0] == '!' && content[1] == '$') || (content[0] == '(' && content[1] == '$')) {
                if (content == @"$CLAUSE") {
                    string result = "";
                    // "$CLAUSE" is built by _appendClause from every root node of the standard
                    // tree.
                    foreach (TreeNode node in treeView_Standard.Nodes) {
                        _appendClause(node, ref result, isHTML);
                    }
                    return result;
                }

                string outPut = Standard.EvalTRF(content);
                if (outPut.Length <= 0)
                    return null;

                resultFail = Standard.EvalTRF_ResultFail();
                // Output containing ':' is parsed again below as a test expression, so a parameter
                // can choose which test expression runs; other output is returned as is.
                // resultFail is read from the standard before that.
                if (outPut.Contains(':'))
                    content = outPut;
                else
                    return outPut;
            }

            // From here on the expression must contain ':'; without one the slot is left empty.
            int i = content.IndexOf(':');
            if (i < 0)
                return null;

            if (content[0] == '(') {
                int nEndIdx;
                bool bRetBoolExp = _solveBoolExp(content, out nEndIdx);
                if (nEndIdx < 0)
                    return null;

                // A '?' right after the first ':' picks between texts: "(A&&B):?OK:NG" gives "OK"
                // when true and "NG" when false. Without a second ':' the text is used when true
                // and "" when false. Quotes are removed with assTest.RemoveQuote. Without '?' the
                // result is "P" or "F".
                if ('?' == content[i + 1]) {
                    string subStr = content.Substring(i + 2);
                    int nColonPos = subStr.IndexOf(':');
                    if (nColonPos > 0) {
                        if (bRetBoolExp)
                            return assTest.RemoveQuote(subStr.Substring(0, nColonPos));
                        else
                            return assTest.RemoveQuote(subStr.Substring(nColonPos + 1));
                    }
                    else {
                        if (!bRetBoolExp)
                            return "";
                        return assTest.RemoveQuote(subStr);
                    }
                }

                if (!bRetBoolExp)
                    return @"F";
                return @"P";
            }

            string testName = content.Substring(0, i);
            // _solveTestByName already prefers a more complete alternative test; a name with no
            // test leaves the slot empty.
            _solveTestByName(testName, out test);

            if (test == null)
                return null;

            // Stored variables belong to localVarTest; reaching a different test drops them, so
            // names never carry over to another test.
            if (localVars != null && test != localVarTest)
                localVars = null;

            string sCommentExp = content.Substring(i + 1);
            // The "TABLE" marker is returned only when the test is globally enabled; otherwise the
            // slot is left empty.
            if (sCommentExp == @"TABLE") {
                assTest altTest = test.GetAltinative();
                if (altTest != null && altTest.CompletePercent() > test.CompletePercent())
                    test = altTest;

                if (test.IsGlobalEnable())
                    return sCommentExp;
            }
            else if (sCommentExp.StartsWith(@"VARIABLE")) {
                // The form is "VARIABLE<name>:<expression>"; "VARIABLE" is eight characters, so
                // "VARIABLEv:exp" stores v with the value test.EvalTRF gives for "exp". The slot
                // itself gets nothing.
                int xPos = sCommentExp.IndexOf(':');
                string varName = sCommentExp.Substring(8, xPos - 8);
                string varContent = sCommentExp.Substring(xPos + 1);
                string exp = test.EvalTRF(varContent);
                localVarTest = test;
                if (localVars == null)
                    localVars = new List<KeyValuePair<string, string>>();
                localVars.Add(new KeyValuePair<string, string>(varName, exp));
                return null;
            }
            else {
                // Each stored name is replaced by its value as plain text, in the order the names
                // were defined, before evaluation.
                if (localVars != null)
                    foreach (KeyValuePair<string, string> localVar in localVars)
                        sCommentExp = sCommentExp.Replace(localVar.Key, localVar.Value);

                string retString = test.EvalTRF(sCommentExp);
                // resultFail comes from the same test right after evaluation; an empty result
                // leaves the slot empty.
                resultFail = test.EvalTRF_ResultFail();
                if (retString.Length > 0)
                    return retString;
            }
            return null;
        }

        private void _solveTestByName(string testName, out assTest test) {
            test = null;

            int nTestIdx;
            string sRecName;

            // The suffix after '_' is a 1-based test number: "X" gives the first test and "X_2"
            // the second. A missing record or one with too few tests leaves test null.
            int idx = testName.IndexOf('_');
            if (idx < 0) {
                nTestIdx = 0;
                sRecName = testName;
            }
            else {
                nTestIdx = int.Parse(testName.Substring(idx + 1)) - 1;
                sRecName = testName.Substring(0, idx);
            }

            assRecord record = FindRecord(sRecName);
            if (record != null && record.Tests.Length > nTestIdx) {
                test = record.Tests[nTestIdx];

                // An alternative replaces the chosen test only when its CompletePercent is
                // strictly higher.
                assTest altTest = test.GetAltinative();
                if (altTest != null && altTest.CompletePercent() > test.CompletePercent())
                    test = altTest;
            }
        }

        private string _getTempFile(string extension) {
            // Only a name is built; no file is created here.
            return Path.Combine(Path.GetTempPath(), Path.ChangeExtension(Path.GetRandomFileName(), extension));
        }

        /// <summary>
        /// Starts a hidden Word instance with alerts, screen updating and language checks off,
        /// opens the file and turns off revision tracking so later edits are not recorded as
        /// revisions. On failure Word is quit without saving, the file passed in is deleted and the
        /// exception text is returned; callers pass copies made for this purpose.
        /// </summary>
        private bool _openWordFile(string wordFile, out Word.Application wrdApp, out Word._Document wrdDoc, out string sErrMsg) {
            wrdDoc = null;
            wrdApp = null;
            sErrMsg = null;
            try {
                wrdApp = new Word.Application();
                wrdApp.Visible = false;
                wrdApp.DisplayAlerts = Word.WdAlertLevel.wdAlertsNone;

                wrdApp.ScreenUpdating = false;
                wrdApp.CheckLanguage = false;
                object fileName = wordFile;

                wrdDoc = wrdApp.Documents.Open(ref fileName, ref _missing, ref _missing, ref _missing, ref _missing, ref _missing, ref _missing, ref _missing, ref _missing, ref _missing, ref _missing, ref _missing, ref _missing, ref _missing, ref _missing, ref _missing);
                wrdDoc.TrackRevisions = false;
            }
            catch (Exception ex) {
                try {
                    if (wrdApp != null) {
                        object saveChgopt = false;
                        object originalFormat = Missing.Value;
                        object routeDocument = Missing.Value;
                        ((Word._Application)wrdApp).Quit(ref saveChgopt, ref originalFormat, ref routeDocument);
                        wrdApp = null;
                    }
                    File.Delete(wordFile);
                }
                catch {
                }
                sErrMsg = ex.ToString();
                return false;
            }

            return true;
        }

        private void _cleanWordAP(Word.Application wrdApp, Word._Document wrdDoc) {
            // Closes the document without saving and quits Word; any exception is swallowed.
            try {
                if (wrdDoc != null) {
                    wrdDoc.Close(false, Type.Missing, Type.Missing);
                    wrdDoc = null;
                }

                if (wrdApp != null) {
                    object saveChgopt = false;
                    ((Word._Application)wrdApp).Quit(ref saveChgopt, ref _missing, ref _missing);
                    wrdApp = null;
                }
            }
            catch {
            }
        }

        private void _cleanTempHTML(string htmlFileName) {
            // Besides the HTML file, the folder named like it with ".html" replaced by ".files" is
            // removed if present; errors are ignored.
            if (!string.IsNullOrEmpty(htmlFileName)) {
                try {
                    File.Delete(htmlFileName);
                    string testFiles = htmlFileName.Replace(@".html", @".files");
                    if (Directory.Exists(testFiles))
                        Directory.Delete(testFiles, true);
                }
                catch {
                }
            }
        }

        /// <summary>
        /// Builds the HTML for a test's report table, preceded by the test name when
        /// IsNameMeaningful is true. With an enumerated tab parameter and a column parameter, one
        /// table is produced per tab value; without a tab parameter, one table when a column
        /// parameter exists; without a column parameter, no table. More than nine column values go
        /// to _createFoldTableHTML. The row parameter may be null.
        /// </summary>
        protected string _fillHTMLTable(assTest test) {
            string retStr = "";

            assReport report = test.Report;

            assParamBase tabKey = report.SolveTabParam();
            assParamBase rowKey = report.SolveRowParam();
            assParamBase colKey = report.SolveColParam();
            if (test.IsNameMeaningful()) {
                retStr += @"<br><font size=""3"">" + test.Name + "</font>";
            }

            if (tabKey != null && tabKey.Type == NODE_TYPE.NODE_ENUMERATION) {
                assEnumerateParam tabRec = (assEnumerateParam)tabKey;
                for (int t = 0; t < tabRec.Enums.Length; t++) {
                    if (colKey != null)
                    {
                        assEnumerateParam couldFoldCol = (assEnumerateParam)colKey;
                        if (couldFoldCol.Enums.Length > 9)
                            retStr += _createFoldTableHTML(test, (assEnumerateParam)rowKey, couldFoldCol, t);
                        else
                            retStr += _createTableHTML(test, (assEnumerateParam)rowKey, (assEnumerateParam)colKey, t);
                    }
                }
            }
            else if (colKey != null) {
                assEnumerateParam colRec = (assEnumerateParam)colKey;
                if (colRec.Enums.Length > 9)
                    retStr += _createFoldTableHTML(test, (assEnumerateParam)rowKey, colRec);
                else
                    retStr += _createTableHTML(test, (assEnumerateParam)rowKey, colRec);
            }

            return retStr;
        }

        /// <summary>
        /// The first row holds the unit cell and the column title spanning all value columns, the
        /// second the row title and one header per column value, then one row per row value. Each
        /// column gets 100 / (column count + 1) percent: four column values give 20% each and an
        /// 80% title span. tabIdx -1 means no tab title and is passed on to SolveReportValue.
        /// </summary>
        private string _createTableHTML(assTest test, assEnumerateParam rowRec, assEnumerateParam colRec, int tabIdx = -1) {
            assReport report = test.Report;
            string retStr = @"<table style=""table-layout: fixed; width: 100%;"" border = ""1"">";
            if (tabIdx >= 0) {
                assEnumerateParam tabRec = (assEnumerateParam)report.SolveTabParam();
                string tabTitle = tabRec.Title + @" : " + tabRec.Enums[tabIdx].Key;
                retStr += @"<font size=""3"">" + tabTitle + "</font>";
            }

            float cellWidth = 100.0f / (colRec.Enums.Length + 1);
            retStr += @"<tr>";
            retStr += @"<td align=""center"" valign=""center"" style=""width:" + cellWidth.ToString() + @"%;"">";
            if (string.IsNullOrEmpty(report.Unit))
                retStr += _htmlSpace;
            else
                retStr += @"(" + report.Unit + @")";
            retStr += @"</td>";

            retStr += @"<td align=""center"" valign=""center"" colspan=""" + colRec.Enums.Length.ToString() + @""" style=""width:" + (100 - cellWidth).ToString() + @"%;"">";
            retStr += colRec.Title;
            retStr += @"</td>";
            retStr += @"</tr>";

            retStr += @"<tr>";
            retStr += @"<td align=""center"" valign=""center"" style=""width:" + cellWidth.ToString() + @"%;"">";
            retStr += (rowRec == null) ? _htmlSpace : rowRec.Title;
            retStr += @"</td>";

            for (int c = 0; c < colRec.Enums.Length; c++) {
                retStr += @"<td align=""center"" valign=""center"" style=""width:" + cellWidth.ToString() + @"%;"">";
                retStr += colRec.Enums[c].Key;
                retStr += @"</td>";
            }
            retStr += @"</tr>";

            // Without a row parameter the values form one row, headed by the report title.
            for (int r = 0; r < ((rowRec == null) ? 1 : rowRec.Enums.Length); r++) {
                retStr += @"<tr>";
                retStr += @"<td align=""center"" valign=""center"">";
                retStr += (rowRec == null) ? report.Title : rowRec.Enums[r].Key;
                retStr += @"</td>";

                for (int c = 0; c < colRec.Enums.Length; c++) {
                    // A null row parameter asks for row -1; overflowing values are drawn red and
                    // missing values as the space entity.
                    assReportValue reportV = test.SolveReportValue(tabIdx, (rowRec == null) ? -1 : r, c);
                    if (reportV != null && reportV.Overflow)
                        retStr += @"<td style=""color:#ff0000"" align=""center"" valign=""center"" class=""num"">";
                    else
                        retStr += @"<td align=""center"" valign=""center"" class=""num"">";

                    if (reportV != null)
                        retStr += reportV.Value.ToString();
                    else
                        retStr += _htmlSpace;

                    retStr += @"</td>";
                }
                retStr += @"</tr>";
            }

            retStr += @"</table>";
            return retStr;
        }

        private string _createFoldTableHTML(assTest test, assEnumerateParam rowRec, assEnumerateParam colRec, int tabIdx = -1) {
            return "";
        }

        /// <summary>
        /// Starts _fillTRFWord at highest priority with the target path and then blocks in the
        /// modal AnalyzeDlg, which receives this form. The worker reports failure only through
        /// _analyzeErrMsg, rethrown here so one message box covers every error. The success box is
        /// skipped when CmdCenter.IsReplay is true.
        /// </summary>
        public bool OutputTRF(string fullPath) {
            try {
                // Reset before the thread starts, since the worker writes these fields and a
                // previous run may have left them set.
                _analyzeAbort = false;
                analyzeProgress = 0;
                _analyzeErrMsg = null;

                _analyzeThread = new System.Threading.Thread(_fillTRFWord);
                _analyzeThread.Priority = ThreadPriority.Highest;
                _analyzeThread.Start(fullPath);

                _analyzeDlg = new AnalyzeDlg(this);
                _analyzeDlg.ShowDialog();
                _analyzeDlg = null;

                if (_analyzeErrMsg != null)
                    throw new Exception(_analyzeErrMsg);
            }
            catch (Exception ex) {
                MessageBox.Show(ex.Message, "Generate TRF Word File Failed");
                return false;
            }

            if (!CmdCenter.IsReplay())
                MessageBox.Show(fullPath, "Integration Questionnaire & Report Table to TRF Word File Succeed");
            return true;
        }

        /// <summary>
        /// Null means the last export succeeded; set by the worker and read by OutputTRF once the
        /// dialog returns.
        /// </summary>
        private string _analyzeErrMsg;
        /// <summary>
        /// Set by AbortAnalyzing and checked by the worker before each comment, which then fails
        /// with "Aborted by user".
        /// </summary>
        private bool _analyzeAbort = false;
        private System.Threading.Thread _refreshThread;
        private System.Threading.Thread _analyzeThread;
        private AnalyzeDlg _analyzeDlg;
        /// <summary>
        /// Percentage from 0 to 100 written by the worker; analyzeMsg holds the text of the current
        /// step.
        /// </summary>
        public int analyzeProgress { get; protected set; }
        public string analyzeMsg { get; protected set; }
        public bool IsAnalyzing() {
            return _analyzeThread != null && _analyzeThread.IsAlive;
        }

        public void AbortAnalyzing() {
            _analyzeAbort = true;
        }

        /// <summary>
        /// Fills a Word copy of the template: the cloned template is copied to the target path and
        /// opened, and each comment's text is evaluated with iSolveOneCommentExp, the result
        /// replacing the text the comment is anchored to, in red when it failed. Deferred comments
        /// are retried in passes as in iPerformSecondRun, rows marked for deletion are removed
        /// after the main loop, and then all comments are deleted, the file saved and Word left
        /// visible. On any exception the message gets the current step text and the partly filled
        /// file is closed and deleted.
        /// </summary>
        private void _fillTRFWord(object wrdFilePath) {
            analyzeMsg = "Clone golden TRF Word File ...";
            string sTRF = Standard.GetCloneTRF(null);
            if (!File.Exists(sTRF)) {
                _analyzeErrMsg = "Can't clone Golden TRF Word File!\n\nPlease use Cloud Library to update TRF Generator.";
                return;
            }

            string wordPath = (string)wrdFilePath;
            try {
                // Overwrite is allowed, so an existing file at the chosen path is replaced.
                File.Copy(sTRF, wordPath, true);
            }
            catch(Exception ex){
                _analyzeErrMsg = "Clone Golden TRF Word File Failed:\n" + ex.ToString();
                return;
            }

            analyzeMsg = "Open cloned Word File ...";
            Word.Application wrdApp = null;
            Word._Document wrdDoc = null;
            string sErrMsg = null;
            if (!_openWordFile(wordPath, out wrdApp, out wrdDoc, out sErrMsg)) {
                _analyzeErrMsg = sErrMsg;
                return;
            }

            RDCAParser rdcaParser = null;
            iPrepareRDCAParser(ref rdcaParser);

            List<Word.Comment> removeRowComments = null;
            List<Word.Comment> retryComments = null;

            assTest localVarTest = null;
            List<KeyValuePair<string, string>> localVars = null;

            int i = 0;
            try {
                Word.Comments wrdComments = wrdDoc.Comments;
                int j = 0;
                // Word collections are 1-based, so the loop runs from 1 through Count, which is
                // read again on each check.
                for (i = 1; i <= wrdComments.Count; i++) {
                    if (_analyzeAbort)
                        throw new Exception("Aborted by user");

                    Word.Comment comt = wrdComments[i];
                    analyzeMsg = @"" + i.ToString() + @" / " + wrdComments.Count.ToString() + @" : " + comt.Range.Text;
                    assTest test;
                    bool bNextRequire = false;
                    bool bFailValue = false;
                    // isHTML is left false here, so "$CLAUSE" is built in plain form.
                    string sSolve = iSolveOneCommentExp(comt.Range.Text, out test, rdcaParser, out bNextRequire, ref localVars, ref localVarTest, out bFailValue);
                    if (bNextRequire) {
                        if (retryComments == null)
                            retryComments = new List<Word.Comment>();
                        retryComments.Add(comt);
                        continue;
                    }

                    // Null results become a single space rather than the HTML space entity.
                    if (sSolve == null)
                        sSolve = @" ";

                    if (sSolve.StartsWith("CDCA_Table$")) {
                        string tableTxt = _solveTextParamFile(sSolve.Substring(11));
                        if (tableTxt != null) {
                            Word._Document tableDoc = null;
                            if (_openRtfFile(tableTxt, wrdApp, out tableDoc)) {
                                try {
                                    Word.Tables tables = tableDoc.Tables;
                                    if (tables.Count > 0) {
                                        // The first table of the parameter's file is copied
                                        // through the clipboard and pasted over the comment's
                                        // anchored range, so the clipboard's prior content is
                                        // replaced.
                                        tables[1].Range.Select();
                                        tableDoc.ActiveWindow.Selection.Copy();
                                        object start = comt.Scope.Start;
                                        object end = comt.Scope.End;
                                        wrdDoc.Range(ref start, ref end).Select();
                                        wrdDoc.ActiveWindow.Selection.Paste();
                                    }
                                }
                                catch { }
                            }

                            // The table document is closed without saving and its COM reference
                            // released whether or not the paste worked.
                            if (tableDoc != null) {
                                tableDoc.Close(false, Type.Missing, Type.Missing);
                                if (Marshal.IsComObject(tableDoc)) Marshal.ReleaseComObject(tableDoc);
                            }
                        }
                    }
                    else if (sSolve == @"TABLE") {
                        object rngStart = comt.Scope.Start;
                        object rngEnd = comt.Scope.End;
                        Word.Range rng = wrdDoc.Range(ref rngStart, ref rngEnd);

                        // _fillTRFTable writes the report into the range the comment is anchored
                        // to.
                        _fillTRFTable(wrdDoc, rng, test);
                    }
                    else if (sSolve == "DELETE_ROW") {
                        if (removeRowComments == null)
                            removeRowComments = new List<Word.Comment>();
                        removeRowComments.Add(comt);
                    }
                    else {
                        comt.Scope.Text = sSolve;
                        if (bFailValue)
                            comt.Scope.Font.Color = Word.WdColor.wdColorRed;
                    }

                    // j counts handled comments across both loops, and the result is capped at 100
                    // percent.
                    analyzeProgress = 100 * (++j) / wrdComments.Count;
                    if (analyzeProgress > 100)
                        analyzeProgress = 100;
                }

                if (removeRowComments != null) {
                    foreach (Word.Comment removeRowComment in removeRowComments) {
                        // Deletion waits until every comment has been visited; each marked
                        // comment's range is selected and the table rows in it deleted.
                        object rngStart = removeRowComment.Scope.Start;
                        object rngEnd = removeRowComment.Scope.End;
                        wrdDoc.Range(ref rngStart, ref rngEnd).Select();
                        wrdApp.Selection.Rows.Delete();
                    }
                }

                if (retryComments != null) {
                    int nLastRemainCount;
                    // Same stopping rule as iPerformSecondRun: stop when all are solved or a pass
                    // solves none; the rest keep their text until DeleteAllComments.
                    do {
                        nLastRemainCount = retryComments.Count;
                        List<Word.Comment> nextLoopCleanUp = null;
                        foreach (Word.Comment retryComment in retryComments) {
                            assTest test;
                            bool bNextRequire = false;
                            bool bFailValue = false;
                            string sSolve = iSolveOneCommentExp(retryComment.Range.Text, out test, rdcaParser, out bNextRequire, ref localVars, ref localVarTest, out bFailValue);
                            if (!bNextRequire) {
                                if (sSolve == null)
                                    sSolve = @" ";
                                retryComment.Scope.Text = sSolve;
                                if (bFailValue)
                                    retryComment.Scope.Font.Color = Word.WdColor.wdColorRed;

                                analyzeProgress = 100 * (++j) / wrdComments.Count;
                                if (analyzeProgress > 100)
                                    analyzeProgress = 100;

                                if (nextLoopCleanUp == null)
                                    nextLoopCleanUp = new List<Word.Comment>();
                                nextLoopCleanUp.Add(retryComment);
                            }
                        }

                        if (nextLoopCleanUp != null) {
                            foreach (Word.Comment remove in nextLoopCleanUp)
                                retryComments.Remove(remove);
                        }
                    } while (retryComments.Count > 0 && retryComments.Count < nLastRemainCount);
                }

                // Comments are removed only after all values are written, since their ranges
                // locate the slots.
                wrdDoc.DeleteAllComments();
                wrdDoc.Save();

                wrdApp.Visible = true;
                wrdApp.Activate();
            }
            catch (Exception ex) {
                _analyzeErrMsg = analyzeMsg + @":" + "\n" + ex.Message;
                // The ref overload also deletes the output file after closing it.
                _cleanWordAP(ref wrdApp, ref wrdDoc);
                return;
            }

            // On success only the COM references are released; Word stays open with the filled
            // document.
            if (Marshal.IsComObject(wrdDoc)) Marshal.ReleaseComObject(wrdDoc);
            wrdDoc = null;
            if (Marshal.IsComObject(wrdApp)) Marshal.ReleaseComObject(wrdApp);
            wrdApp = null;
            GC.Collect();
        }

        /// <summary>
        /// Reads the document's full name before closing so the file can be deleted once Word lets
        /// go of it, and clears the caller's variables through ref.
        /// </summary>
        private void _cleanWordAP(ref Word.Application wrdApp, ref Word._Document wrdDoc) {
            try {
                string wordFile = null;
                if (wrdDoc != null) {
                    wordFile = wrdDoc.FullName;
                    wrdDoc.Close(false);
                    wrdDoc = null;
                }

                if (wrdApp != null) {
                    object saveChgopt = false;
                    ((Word._Application)wrdApp).Quit(ref saveChgopt);
                    wrdApp = null;
                }

                if (!string.IsNullOrEmpty(wordFile))
                    File.Delete(wordFile);
            }
            catch {
            }
        }

        /// <summary>
        /// Opens the file in the Word instance already running; failure just returns false and
        /// leaves wrdDoc null.
        /// </summary>
        private bool _openRtfFile(string rtfFile, Word.Application wrdApp, out Word._Document wrdDoc) {
            wrdDoc = null;
            try {
                object fileName = rtfFile;

                wrdDoc = wrdApp.Documents.Open(ref fileName, ref _missing, ref _missing, ref _missing, ref _missing, ref _missing, ref _missing, ref _missing, ref _missing, ref _missing, ref _missing, ref _missing, ref _missing, ref _missing, ref _missing, ref _missing);
                wrdDoc.TrackRevisions = false;
                return true;
            }
            catch {
            }

            return false;
        }

        /// <summary>
        /// Holds components such as the tooltip and is disposed with the form.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Panel panelLeft;
        private Splitter splitter1;
        private Panel panelRight;
        private Splitter splitter2;
        private Panel panelUp;
        private Splitter splitter3;
        private Button button_CollapseParam;
        private Button button_Collapse;
        private Button button_Expand;
        private Button button_Hide;
        private TabControl tabControl_GlobalParam;
        private TabPage tabPage_GlobalParam;
        private TreeView treeView_GlobalParam;
        private TreeView treeView_Standard;
        private ToolTip toolTip_Button;
        private Button buttonHideTRF;
        private Panel panelDown;
        private TabControl tabControl_Test;
        private TabPage tabPage_Report;
        private Panel panelReport;
        private TabPage tabPage_Describe;
        private TextBox textBox_Describe;
        private TabPage tabPage_Procedure;
        private TextBox textBox_Procedure;
        private TabPage tabPage_Pass;
        private TextBox textBox_Pass;
        private TabPage tabPage_Diagram;
        private PictureBox pictureBox_Diagram;
        private TabControl tabControl_TRF;
        private TabPage tabPage_TRF;
        private WebBrowser webBrowser1;
        private Button button_CleanQuestionnaire;
        private ProgressBar progressBar_GenTRF;
        private Button button_Refresh;
        private Button button_WordTRF;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Docking is processed in reverse order of Controls.Add, so panelLeft, added last, docks
        /// to the left first and panelDown, added first, fills the remaining space.
        /// button_CollapseParam, button_Expand and button_Collapse get their Click handlers in the
        /// constructor rather than here.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.panelLeft = new Panel();
            this.button_CleanQuestionnaire = new Button();
            this.button_CollapseParam = new Button();
            this.button_Collapse = new Button();
            this.button_Expand = new Button();
            this.button_Hide = new Button();
            this.tabControl_GlobalParam = new TabControl();
            this.tabPage_GlobalParam = new TabPage();
            this.treeView_GlobalParam = new TreeView();
            this.splitter1 = new Splitter();
            this.panelRight = new Panel();
            this.button_WordTRF = new Button();
            this.button_Refresh = new Button();
            this.progressBar_GenTRF = new ProgressBar();
            this.tabControl_TRF = new TabControl();
            this.tabPage_TRF = new TabPage();
            this.webBrowser1 = new WebBrowser();
            this.buttonHideTRF = new Button();
            this.splitter2 = new Splitter();
            this.panelUp = new Panel();
            this.treeView_Standard = new TreeView();
            this.splitter3 = new Splitter();
            this.toolTip_Button = new ToolTip(this.components);
            this.panelDown = new Panel();
            this.tabControl_Test = new TabControl();
            this.tabPage_Report = new TabPage();
            this.panelReport = new Panel();
            this.tabPage_Describe = new TabPage();
            this.textBox_Describe = new TextBox();
            this.tabPage_Procedure = new TabPage();
            this.textBox_Procedure = new TextBox();
            this.tabPage_Pass = new TabPage();
            this.textBox_Pass = new TextBox();
            this.tabPage_Diagram = new TabPage();
            this.pictureBox_Diagram = new PictureBox();
            this.panelLeft.SuspendLayout();
            this.tabControl_GlobalParam.SuspendLayout();
            this.tabPage_GlobalParam.SuspendLayout();
            this.panelRight.SuspendLayout();
            this.tabControl_TRF.SuspendLayout();
            this.tabPage_TRF.SuspendLayout();
            this.panelUp.SuspendLayout();
            this.panelDown.SuspendLayout();
            this.tabControl_Test.SuspendLayout();
            this.tabPage_Report.SuspendLayout();
            this.tabPage_Describe.SuspendLayout();
            this.tabPage_Procedure.SuspendLayout();
            this.tabPage_Pass.SuspendLayout();
            this.tabPage_Diagram.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Diagram)).BeginInit();
            this.SuspendLayout();
            // 
            // panelLeft
            // 
            this.panelLeft.BorderStyle = BorderStyle.Fixed3D;
            this.panelLeft.Controls.Add(this.button_CleanQuestionnaire);
            this.panelLeft.Controls.Add(this.button_CollapseParam);
            this.panelLeft.Controls.Add(this.button_Collapse);
            this.panelLeft.Controls.Add(this.button_Expand);
            this.panelLeft.Controls.Add(this.button_Hide);
            this.panelLeft.Controls.Add(this.tabControl_GlobalParam);
            this.panelLeft.Dock = DockStyle.Left;
            this.panelLeft.Location = new Point(0, 0);
            this.panelLeft.Margin = new Padding(0);
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Size = new Size(250, 468);
            this.panelLeft.TabIndex = 0;
            // 
            // button_CleanQuestionnaire
            // 
            this.button_CleanQuestionnaire.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.button_CleanQuestionnaire.BackgroundImage = Resources.brush_icon_48;
            this.button_CleanQuestionnaire.BackgroundImageLayout = ImageLayout.Stretch;
            this.button_CleanQuestionnaire.Location = new Point(159, 428);
            this.button_CleanQuestionnaire.Name = "button_CleanQuestionnaire";
            this.button_CleanQuestionnaire.Size = new Size(40, 40);
            this.button_CleanQuestionnaire.TabIndex = 14;
            this.toolTip_Button.SetToolTip(this.button_CleanQuestionnaire, "Clean Questionnaire Setting");
            this.button_CleanQuestionnaire.UseVisualStyleBackColor = true;
            this.button_CleanQuestionnaire.Click += new EventHandler(this.button_CleanQuestionnaire_Click);
            // 
            // button_CollapseParam
            // 
            this.button_CollapseParam.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.button_CollapseParam.BackgroundImage = Resources.folder_arrow_icon_48;
            this.button_CollapseParam.BackgroundImageLayout = ImageLayout.Stretch;
            this.button_CollapseParam.Location = new Point(39, 428);
            this.button_CollapseParam.Name = "button_CollapseParam";
            this.button_CollapseParam.Size = new Size(40, 40);
            this.button_CollapseParam.TabIndex = 13;
            this.toolTip_Button.SetToolTip(this.button_CollapseParam, "Collapse to Parameter");
            this.button_CollapseParam.UseVisualStyleBackColor = true;
            // 
            // button_Collapse
            // 
            this.button_Collapse.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.button_Collapse.BackgroundImage = Resources.folder_icon_48;
            this.button_Collapse.BackgroundImageLayout = ImageLayout.Stretch;
            this.button_Collapse.Location = new Point(119, 428);
            this.button_Collapse.Name = "button_Collapse";
            this.button_Collapse.Size = new Size(40, 40);
            this.button_Collapse.TabIndex = 12;
            this.toolTip_Button.SetToolTip(this.button_Collapse, "Collapse All");
            this.button_Collapse.UseVisualStyleBackColor = true;
            // 
            // button_Expand
            // 
            this.button_Expand.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.button_Expand.BackgroundImage = Resources.folder_open_icon_48;
            this.button_Expand.BackgroundImageLayout = ImageLayout.Stretch;
            this.button_Expand.Location = new Point(79, 428);
            this.button_Expand.Name = "button_Expand";
            this.button_Expand.Size = new Size(40, 40);
            this.button_Expand.TabIndex = 11;
            this.toolTip_Button.SetToolTip(this.button_Expand, "Expand All");
            this.button_Expand.UseVisualStyleBackColor = true;
            // 
            // button_Hide
            // 
            this.button_Hide.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.button_Hide.BackgroundImage = Resources.playback_prev_icon_48;
            this.button_Hide.BackgroundImageLayout = ImageLayout.Stretch;
            this.button_Hide.Location = new Point(-1, 428);
            this.button_Hide.Name = "button_Hide";
            this.button_Hide.Size = new Size(40, 40);
            this.button_Hide.TabIndex = 10;
            this.button_Hide.UseVisualStyleBackColor = true;
            // 
            // tabControl_GlobalParam
            // 
            this.tabControl_GlobalParam.Alignment = TabAlignment.Left;
            this.tabControl_GlobalParam.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.tabControl_GlobalParam.Controls.Add(this.tabPage_GlobalParam);
            this.tabControl_GlobalParam.Location = new Point(0, 0);
            this.tabControl_GlobalParam.Margin = new Padding(0);
            this.tabControl_GlobalParam.Multiline = true;
            this.tabControl_GlobalParam.Name = "tabControl_GlobalParam";
            this.tabControl_GlobalParam.Padding = new Point(0, 0);
            this.tabControl_GlobalParam.SelectedIndex = 0;
            this.tabControl_GlobalParam.Size = new Size(244, 428);
            this.tabControl_GlobalParam.TabIndex = 9;
            // 
            // tabPage_GlobalParam
            // 
            this.tabPage_GlobalParam.Controls.Add(this.treeView_GlobalParam);
            this.tabPage_GlobalParam.Location = new Point(32, 4);
            this.tabPage_GlobalParam.Name = "tabPage_GlobalParam";
            this.tabPage_GlobalParam.Padding = new Padding(3);
            this.tabPage_GlobalParam.Size = new Size(208, 420);
            this.tabPage_GlobalParam.TabIndex = 0;
            this.tabPage_GlobalParam.Text = "Questionnaire";
            this.tabPage_GlobalParam.UseVisualStyleBackColor = true;
            // 
            // treeView_GlobalParam
            // 
            this.treeView_GlobalParam.Dock = DockStyle.Fill;
            this.treeView_GlobalParam.DrawMode = TreeViewDrawMode.OwnerDrawText;
            this.treeView_GlobalParam.HideSelection = false;
            this.treeView_GlobalParam.Location = new Point(3, 3);
            this.treeView_GlobalParam.Margin = new Padding(0);
            this.treeView_GlobalParam.Name = "treeView_GlobalParam";
            this.treeView_GlobalParam.ShowRootLines = false;
            this.treeView_GlobalParam.Size = new Size(202, 414);
            this.treeView_GlobalParam.TabIndex = 0;
            this.treeView_GlobalParam.AfterSelect += new TreeViewEventHandler(this.treeView_GlobalParam_AfterSelect);
            // 
            // splitter1
            // 
            this.splitter1.BackColor = SystemColors.ControlDarkDark;
            this.splitter1.Cursor = Cursors.SizeWE;
            this.splitter1.Location = new Point(250, 0);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new Size(6, 468);
            this.splitter1.TabIndex = 1;
            this.splitter1.TabStop = false;
            this.splitter1.SplitterMoving += new SplitterEventHandler(this.splitter_SplitterMoving);
            this.splitter1.SplitterMoved += new SplitterEventHandler(this.splitter_SplitterMoved);
            // 
            // panelRight
            // 
            this.panelRight.BorderStyle = BorderStyle.Fixed3D;
            this.panelRight.Controls.Add(this.button_WordTRF);
            this.panelRight.Controls.Add(this.button_Refresh);
            this.panelRight.Controls.Add(this.progressBar_GenTRF);
            this.panelRight.Controls.Add(this.tabControl_TRF);
            this.panelRight.Controls.Add(this.buttonHideTRF);
            this.panelRight.Dock = DockStyle.Right;
            this.panelRight.Font = new Font("Microsoft Sans Serif", 12F);
            this.panelRight.Location = new Point(701, 0);
            this.panelRight.Margin = new Padding(6);
            this.panelRight.Name = "panelRight";
            this.panelRight.Size = new Size(363, 468);
            this.panelRight.TabIndex = 2;
            // 
            // button_WordTRF
            // 
            this.button_WordTRF.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.button_WordTRF.BackgroundImage = Resources.ExportWord1;
            this.button_WordTRF.BackgroundImageLayout = ImageLayout.Stretch;
            this.button_WordTRF.Location = new Point(152, 428);
            this.button_WordTRF.Name = "button_WordTRF";
            this.button_WordTRF.Size = new Size(40, 40);
            this.button_WordTRF.TabIndex = 15;
            this.toolTip_Button.SetToolTip(this.button_WordTRF, "Generate Word TRF");
            this.button_WordTRF.UseVisualStyleBackColor = true;
            this.button_WordTRF.Click += new EventHandler(this.button_WordTRF_Click);
            // 
            // button_Refresh
            // 
            this.button_Refresh.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.button_Refresh.Enabled = false;
            this.button_Refresh.Image = Resources.refresh_icon_16;
            this.button_Refresh.ImageAlign = ContentAlignment.MiddleLeft;
            this.button_Refresh.Location = new Point(192, 428);
            this.button_Refresh.Name = "button_Refresh";
            this.button_Refresh.Size = new Size(130, 26);
            this.button_Refresh.TabIndex = 14;
            this.button_Refresh.Text = "Refreshing";
            this.toolTip_Button.SetToolTip(this.button_Refresh, "Synchronize Questionnaire & Report Table to TRF");
            this.button_Refresh.UseVisualStyleBackColor = true;
            this.button_Refresh.Click += new EventHandler(this.button_Refresh_Click);
            // 
            // progressBar_GenTRF
            // 
            this.progressBar_GenTRF.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.progressBar_GenTRF.Location = new Point(193, 455);
            this.progressBar_GenTRF.Name = "progressBar_GenTRF";
            this.progressBar_GenTRF.Size = new Size(128, 10);
            this.progressBar_GenTRF.TabIndex = 13;
            // 
            // tabControl_TRF
            // 
            this.tabControl_TRF.Alignment = TabAlignment.Right;
            this.tabControl_TRF.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.tabControl_TRF.Controls.Add(this.tabPage_TRF);
            this.tabControl_TRF.DrawMode = TabDrawMode.OwnerDrawFixed;
            this.tabControl_TRF.Font = new Font("Microsoft Sans Serif", 14F);
            this.tabControl_TRF.Location = new Point(0, 0);
            this.tabControl_TRF.Margin = new Padding(0);
            this.tabControl_TRF.Multiline = true;
            this.tabControl_TRF.Name = "tabControl_TRF";
            this.tabControl_TRF.Padding = new Point(0, 0);
            this.tabControl_TRF.SelectedIndex = 0;
            this.tabControl_TRF.Size = new Size(362, 428);
            this.tabControl_TRF.TabIndex = 12;
            this.tabControl_TRF.DrawItem += new DrawItemEventHandler(this.tabControl_TRF_DrawItem);
            this.tabControl_TRF.MouseClick += new MouseEventHandler(this.tabControl_TRF_MouseClick);
            // 
            // tabPage_TRF
            // 
            this.tabPage_TRF.Controls.Add(this.webBrowser1);
            this.tabPage_TRF.Location = new Point(4, 4);
            this.tabPage_TRF.Name = "tabPage_TRF";
            this.tabPage_TRF.Padding = new Padding(3);
            this.tabPage_TRF.Size = new Size(326, 420);
            this.tabPage_TRF.TabIndex = 0;
            this.tabPage_TRF.Text = "Test Report Form";
            this.tabPage_TRF.UseVisualStyleBackColor = true;
            // 
            // webBrowser1
            // 
            this.webBrowser1.Dock = DockStyle.Fill;
            this.webBrowser1.Location = new Point(3, 3);
            this.webBrowser1.MinimumSize = new Size(20, 20);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.Size = new Size(320, 414);
            this.webBrowser1.TabIndex = 13;
            this.webBrowser1.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(this.webBrowser1_DocumentCompleted);
            // 
            // buttonHideTRF
            // 
            this.buttonHideTRF.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonHideTRF.BackgroundImage = Resources.playback_next_icon_48;
            this.buttonHideTRF.BackgroundImageLayout = ImageLayout.Stretch;
            this.buttonHideTRF.Location = new Point(322, 428);
            this.buttonHideTRF.Name = "buttonHideTRF";
            this.buttonHideTRF.Size = new Size(40, 40);
            this.buttonHideTRF.TabIndex = 11;
            this.toolTip_Button.SetToolTip(this.buttonHideTRF, "Hide Test Report Form");
            this.buttonHideTRF.UseVisualStyleBackColor = true;
            this.buttonHideTRF.Click += new EventHandler(this.buttonHideTRF_Click);
            // 
            // splitter2
            // 
            this.splitter2.BackColor = SystemColors.ControlDarkDark;
            this.splitter2.Cursor = Cursors.SizeWE;
            this.splitter2.Dock = DockStyle.Right;
            this.splitter2.Location = new Point(695, 0);
            this.splitter2.Margin = new Padding(6);
            this.splitter2.Name = "splitter2";
            this.splitter2.Size = new Size(6, 468);
            this.splitter2.TabIndex = 3;
            this.splitter2.TabStop = false;
            this.splitter2.SplitterMoving += new SplitterEventHandler(this.splitter_SplitterMoving);
            this.splitter2.SplitterMoved += new SplitterEventHandler(this.splitter_SplitterMoved);
            // 
            // panelUp
            // 
            this.panelUp.BorderStyle = BorderStyle.Fixed3D;
            this.panelUp.Controls.Add(this.treeView_Standard);
            this.panelUp.Dock = DockStyle.Top;
            this.panelUp.Location = new Point(256, 0);
            this.panelUp.Name = "panelUp";
            this.panelUp.Padding = new Padding(3);
            this.panelUp.Size = new Size(439, 183);
            this.panelUp.TabIndex = 4;
            // 
            // treeView_Standard
            // 
            this.treeView_Standard.Dock = DockStyle.Fill;
            this.treeView_Standard.FullRowSelect = true;
            this.treeView_Standard.HideSelection = false;
            this.treeView_Standard.Location = new Point(3, 3);
            this.treeView_Standard.Name = "treeView_Standard";
            this.treeView_Standard.ShowRootLines = false;
            this.treeView_Standard.Size = new Size(429, 173);
            this.treeView_Standard.TabIndex = 1;
            this.treeView_Standard.AfterSelect += new TreeViewEventHandler(this.treeView_Standard_AfterSelect);
            // 
            // splitter3
            // 
            this.splitter3.BackColor = SystemColors.ControlDark;
            this.splitter3.Cursor = Cursors.SizeNS;
            this.splitter3.Dock = DockStyle.Top;
            this.splitter3.Location = new Point(256, 183);
            this.splitter3.Name = "splitter3";
            this.splitter3.Size = new Size(439, 6);
            this.splitter3.TabIndex = 5;
            this.splitter3.TabStop = false;
            this.splitter3.SplitterMoving += new SplitterEventHandler(this.splitter_SplitterMoving);
            this.splitter3.SplitterMoved += new SplitterEventHandler(this.splitter_SplitterMoved);
            // 
            // panelDown
            // 
            this.panelDown.Controls.Add(this.tabControl_Test);
            this.panelDown.Dock = DockStyle.Fill;
            this.panelDown.Location = new Point(256, 189);
            this.panelDown.Name = "panelDown";
            this.panelDown.Padding = new Padding(3, 3, 3, 5);
            this.panelDown.Size = new Size(439, 279);
            this.panelDown.TabIndex = 6;
            // 
            // tabControl_Test
            // 
            this.tabControl_Test.Alignment = TabAlignment.Bottom;
            this.tabControl_Test.Controls.Add(this.tabPage_Report);
            this.tabControl_Test.Controls.Add(this.tabPage_Describe);
            this.tabControl_Test.Controls.Add(this.tabPage_Procedure);
            this.tabControl_Test.Controls.Add(this.tabPage_Pass);
            this.tabControl_Test.Controls.Add(this.tabPage_Diagram);
            this.tabControl_Test.Dock = DockStyle.Fill;
            this.tabControl_Test.Font = new Font("Microsoft Sans Serif", 15F);
            this.tabControl_Test.ImageList = this.imageList_Node;
            this.tabControl_Test.Location = new Point(3, 3);
            this.tabControl_Test.Name = "tabControl_Test";
            this.tabControl_Test.SelectedIndex = 0;
            this.tabControl_Test.ShowToolTips = true;
            this.tabControl_Test.Size = new Size(433, 271);
            this.tabControl_Test.TabIndex = 8;
            // 
            // tabPage_Report
            // 
            this.tabPage_Report.Controls.Add(this.panelReport);
            this.tabPage_Report.ImageKey = "Report";
            this.tabPage_Report.Location = new Point(4, 4);
            this.tabPage_Report.Name = "tabPage_Report";
            this.tabPage_Report.Padding = new Padding(3);
            this.tabPage_Report.Size = new Size(425, 233);
            this.tabPage_Report.TabIndex = 0;
            this.tabPage_Report.Text = "Report";
            this.tabPage_Report.UseVisualStyleBackColor = true;
            // 
            // panelReport
            // 
            this.panelReport.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.panelReport.AutoScroll = true;
            this.panelReport.AutoScrollMinSize = new Size(20, 0);
            this.panelReport.Location = new Point(3, 3);
            this.panelReport.Name = "panelReport";
            this.panelReport.Size = new Size(419, 227);
            this.panelReport.TabIndex = 1;
            // 
            // tabPage_Describe
            // 
            this.tabPage_Describe.Controls.Add(this.textBox_Describe);
            this.tabPage_Describe.ImageKey = "Describe";
            this.tabPage_Describe.Location = new Point(4, 4);
            this.tabPage_Describe.Name = "tabPage_Describe";
            this.tabPage_Describe.Padding = new Padding(3);
            this.tabPage_Describe.Size = new Size(425, 233);
            this.tabPage_Describe.TabIndex = 1;
            this.tabPage_Describe.Text = "Description";
            this.tabPage_Describe.UseVisualStyleBackColor = true;
            // 
            // textBox_Describe
            // 
            this.textBox_Describe.BackColor = SystemColors.Control;
            this.textBox_Describe.Dock = DockStyle.Fill;
            this.textBox_Describe.Location = new Point(3, 3);
            this.textBox_Describe.Multiline = true;
            this.textBox_Describe.Name = "textBox_Describe";
            this.textBox_Describe.ReadOnly = true;
            this.textBox_Describe.Size = new Size(419, 227);
            this.textBox_Describe.TabIndex = 1;
            // 
            // tabPage_Procedure
            // 
            this.tabPage_Procedure.Controls.Add(this.textBox_Procedure);
            this.tabPage_Procedure.ImageKey = "Procedure";
            this.tabPage_Procedure.Location = new Point(4, 4);
            this.tabPage_Procedure.Name = "tabPage_Procedure";
            this.tabPage_Procedure.Size = new Size(425, 233);
            this.tabPage_Procedure.TabIndex = 2;
            this.tabPage_Procedure.Text = "Procedure";
            this.tabPage_Procedure.UseVisualStyleBackColor = true;
            // 
            // textBox_Procedure
            // 
            this.textBox_Procedure.Dock = DockStyle.Fill;
            this.textBox_Procedure.Location = new Point(0, 0);
            this.textBox_Procedure.Multiline = true;
            this.textBox_Procedure.Name = "textBox_Procedure";
            this.textBox_Procedure.ReadOnly = true;
            this.textBox_Procedure.ScrollBars = ScrollBars.Vertical;
            this.textBox_Procedure.Size = new Size(425, 233);
            this.textBox_Procedure.TabIndex = 1;
            // 
            // tabPage_Pass
            // 
            this.tabPage_Pass.Controls.Add(this.textBox_Pass);
            this.tabPage_Pass.ImageKey = "Pass";
            this.tabPage_Pass.Location = new Point(4, 4);
            this.tabPage_Pass.Name = "tabPage_Pass";
            this.tabPage_Pass.Size = new Size(425, 233);
            this.tabPage_Pass.TabIndex = 3;
            this.tabPage_Pass.Text = "Pass Criterion";
            this.tabPage_Pass.UseVisualStyleBackColor = true;
            // 
            // textBox_Pass
            // 
            this.textBox_Pass.Dock = DockStyle.Fill;
            this.textBox_Pass.Location = new Point(0, 0);
            this.textBox_Pass.Multiline = true;
            this.textBox_Pass.Name = "textBox_Pass";
            this.textBox_Pass.ReadOnly = true;
            this.textBox_Pass.Size = new Size(425, 233);
            this.textBox_Pass.TabIndex = 1;
            // 
            // tabPage_Diagram
            // 
            this.tabPage_Diagram.Controls.Add(this.pictureBox_Diagram);
            this.tabPage_Diagram.ImageKey = "Diagram";
            this.tabPage_Diagram.Location = new Point(4, 4);
            this.tabPage_Diagram.Name = "tabPage_Diagram";
            this.tabPage_Diagram.Size = new Size(425, 233);
            this.tabPage_Diagram.TabIndex = 4;
            this.tabPage_Diagram.Text = "Diagram";
            this.tabPage_Diagram.UseVisualStyleBackColor = true;
            // 
            // pictureBox_Diagram
            // 
            this.pictureBox_Diagram.Dock = DockStyle.Fill;
            this.pictureBox_Diagram.Location = new Point(0, 0);
            this.pictureBox_Diagram.Name = "pictureBox_Diagram";
            this.pictureBox_Diagram.Size = new Size(425, 233);
            this.pictureBox_Diagram.SizeMode = PictureBoxSizeMode.Zoom;
            this.pictureBox_Diagram.TabIndex = 0;
            this.pictureBox_Diagram.TabStop = false;
            // 
            // TRFChild
            // 
            this.AutoScaleDimensions = new SizeF(11F, 24F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1064, 468);
            this.Controls.Add(this.panelDown);
            this.Controls.Add(this.splitter3);
            this.Controls.Add(this.panelUp);
            this.Controls.Add(this.splitter2);
            this.Controls.Add(this.panelRight);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.panelLeft);
            this.Font = new Font("Microsoft Sans Serif", 14F);
            this.Margin = new Padding(6);
            this.Name = "TRFChild";
            this.Text = "TRFChild";
            this.FormClosing += new FormClosingEventHandler(this.TRFChild_FormClosing);
            this.FormClosed += new FormClosedEventHandler(this.TRFChild_FormClosed);
            this.Load += new EventHandler(this.TRFChild_Load);
            this.Shown += new EventHandler(this.TRFChild_Shown);
            this.panelLeft.ResumeLayout(false);
            this.tabControl_GlobalParam.ResumeLayout(false);
            this.tabPage_GlobalParam.ResumeLayout(false);
            this.panelRight.ResumeLayout(false);
            this.tabControl_TRF.ResumeLayout(false);
            this.tabPage_TRF.ResumeLayout(false);
            this.panelUp.ResumeLayout(false);
            this.panelDown.ResumeLayout(false);
            this.tabControl_Test.ResumeLayout(false);
            this.tabPage_Report.ResumeLayout(false);
            this.tabPage_Describe.ResumeLayout(false);
            this.tabPage_Describe.PerformLayout();
            this.tabPage_Procedure.ResumeLayout(false);
            this.tabPage_Procedure.PerformLayout();
            this.tabPage_Pass.ResumeLayout(false);
            this.tabPage_Pass.PerformLayout();
            this.tabPage_Diagram.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Diagram)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
