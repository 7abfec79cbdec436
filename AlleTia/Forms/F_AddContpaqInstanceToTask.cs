using System.Windows.Forms;

namespace AlleTia.Forms
{
    public partial class F_AddContpaqInstanceToTask : Form
    {
    }
}
