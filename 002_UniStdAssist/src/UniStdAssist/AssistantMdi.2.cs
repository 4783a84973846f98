using System.Windows.Forms;

namespace UniStdAssist
{
    public partial class AssistantMDI : Form
    {
    }
}
