using System;
using System.Drawing;
using System.Windows.Forms;

namespace UniStdAssist
{
    /// <summary>
    /// Entry of one variable of a text parameter. It is the EnumOtherDlg form with the
    /// parameter's title and postfix, so it also logs and replays through the EnumOtherDlg
    /// commands. The integer and range checks on the result are made by the caller.
    /// </summary>
    public partial class TextParamDlg : EnumOtherDlg
    {
        /// <summary>
        /// 对话框初始化。
        /// </summary>
        /// <param name="location">显示位置。</param>
        /// <param name="param">文本参数，提供标题和单位。</param>
        /// <param name="value">变量的当前值，null代表没有初始值。</param>
        /// <param name="prompt">变量的输入说明，加在标题之后。</param>
        public TextParamDlg(Point location, assTextParam param, string value, string prompt)
            : base(location, _solveTitle(param.Title, prompt), param.Postfix, value)
        {
            InitializeComponent();
        }

        /// <summary>
        /// A prompt follows the title after " - ", as the file and folder pickers of text
        /// parameters show it.
        /// </summary>
        static string _solveTitle(string title, string prompt)
        {
            if (prompt != null && prompt.Length > 0)
            {
                return title + " - " + prompt;
            }
            return title;
        }
    }
}
