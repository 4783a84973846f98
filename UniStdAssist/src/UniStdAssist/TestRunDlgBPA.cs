using System.Collections.Generic;

namespace UniStdAssist
{
    /// <summary>
    /// Test-run window for BPA devices. Their routines run on worker threads (SDK_BPA sets
    /// UseThread) and the test resumes when each one completes, so the plain run window serves.
    /// </summary>
    public class TestRunDlgBPA : TestRunDlg
    {
        public TestRunDlgBPA(assTest test,
            KeyValuePair<int, object>[] paramArray, MDIChild parent)
            : base(test, paramArray, parent)
        {
        }
    }
}
