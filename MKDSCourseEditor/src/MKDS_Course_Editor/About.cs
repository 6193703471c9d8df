/*
 * Fills the About labels from the name and version recorded in the form's own assembly, read once
 * when the form is constructed.
 */
using System.Reflection;
using System.Windows.Forms;

namespace MKDS_Course_Editor
{
    /// <summary>The About box: the program's name and version.</summary>
    public partial class About : Form
    {
        public About()
        {
            // Runs first because it creates label1 and label2, which the lines below fill.
            InitializeComponent();
            AssemblyName name = typeof(About).Assembly.GetName();
            label1.Text = name.Name;
            label2.Text = "Version " + name.Version;
        }
    }
}
