using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using BriteLor;
using Xunit;

namespace UniStdAssist.Tests
{
    /// <summary>
    /// Drives the program's windows as a user does: the shown main window, the commands the
    /// windows register with CmdCenter, and modal dialogs answered from a timer.
    /// </summary>
    public static class Driver
    {
        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        /// <summary>Handles the window messages for a while.</summary>
        public static void Pump(int milliseconds = 200)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            do
            {
                Application.DoEvents();
                Thread.Sleep(10);
            } while (DateTime.Now < end);
        }

        /// <summary>Handles the window messages until the condition holds, 20 s at most.</summary>
        public static void PumpUntil(Func<bool> condition)
        {
            for (int i = 0; i < 2000 && !condition(); i++)
                Pump(10);
        }

        /// <summary>A shown main window with the standard's window open and active.</summary>
        public static AssistantMDI OpenStandard(string dirName)
        {
            Assert.NotNull(SampleLibrary.Manager);
            AssistantMDI mdi = new AssistantMDI();
            mdi.Show();
            Pump();
            CmdCenter.RunCmd("CMD_AssistantMDI_NewMdiChild", dirName);
            Pump();
            return mdi;
        }

        /// <summary>
        /// Runs start, which opens modal windows, and calls step with the open forms every 50 ms
        /// until step returns true. A step that opens a modal window must post that action
        /// (Post), or no later step runs while the window is open.
        /// </summary>
        public static void WhileModal(Action start, Func<Form[], bool> step, int timeoutSeconds = 60)
        {
            bool done = false;
            DateTime deadline = DateTime.Now.AddSeconds(timeoutSeconds);
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                if (done)
                    return;
                if (DateTime.Now > deadline)
                {
                    timer.Stop();
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).Reverse().ToArray())
                        f.Close();
                    return;
                }
                done = step(Application.OpenForms.Cast<Form>().ToArray());
            };
            timer.Start();
            start();
            timer.Stop();
            Assert.True(done, "the modal windows did not reach the expected end");
        }

        /// <summary>Runs the action from the message loop, after the current step.</summary>
        public static void Post(Control control, Action action)
        {
            control.BeginInvoke(action);
        }

        /// <summary>
        /// Starts the run of the selected test from a report cell and answers the run window:
        /// runtime variables get the value, Continue is pressed when offered, the result editor
        /// that opens at the end is cancelled, and the window is closed when the run ends.
        /// inspect sees the run window on every step; runParams fills the run parameters that
        /// LocalParamDlg asks for before the run, and OK is pressed.
        /// </summary>
        public static void RunTest(int col, int row, decimal variableValue, Action<Form> inspect = null, Action<Form> runParams = null)
        {
            CmdCenter.RunCmd("EVT_cellLabel_Click", col, row);
            bool pressed = false;
            WhileModal(() => CmdCenter.RunCmd("CMD_toolStripMenuItem_Play_Click"), forms =>
            {
                Form local = forms.FirstOrDefault(f => f is LocalParamDlg);
                if (local != null)
                {
                    runParams(local);
                    Post(local, () => Find<Button>(local, "button_OK").PerformClick());
                    return false;
                }
                Form edit = forms.FirstOrDefault(f => f is EditCellDlg);
                if (edit != null)
                {
                    edit.DialogResult = DialogResult.Cancel;
                    return false;
                }
                Form run = forms.FirstOrDefault(f => f is TestRunDlgBase);
                if (run == null)
                    return false;
                if (inspect != null)
                    inspect(run);
                Button cont = Find<Button>(run, "button_PromptContinue");
                NumericUpDown value = Find<NumericUpDown>(run, "numericUpDown_PromptValue");
                if (Find<Button>(run, "button_Close").Text == "Close")
                {
                    run.Close();
                    return true;
                }
                if (cont.Enabled && !pressed)
                {
                    if (value.Visible)
                        value.Value = variableValue;
                    pressed = true;
                    Post(run, () => { pressed = false; cont.PerformClick(); });
                }
                return false;
            });
        }
    }
}
