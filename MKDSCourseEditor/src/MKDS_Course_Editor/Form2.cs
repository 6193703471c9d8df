using System.Windows.Forms;

namespace MKDS_Course_Editor
{
    /// <summary>The empty form the hidden Tools > Form2 item opens.</summary>
    public partial class Form2 : Form
    {
        public Form2()
        {
            InitializeComponent();
        }
    }
}
