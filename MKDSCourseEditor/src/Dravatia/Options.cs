/*
 * Shows the four stored patch settings as check boxes; OK hands their states to a new
 * NdsIconBuilder through SetOptions and closes, while Cancel closes without passing anything on.
 */
using System;
using System.Windows.Forms;

namespace Dravatia
{
    /// <summary>
    /// The patch preferences applied to the header when changes are applied.
    /// </summary>
    public partial class Options : Form
    {
        public Options()
        {
            InitializeComponent();
            // Each box starts from its saved user setting, so the dialog opens showing the current
            // choices.
            checkBox1.Checked = Properties.Settings.Default.checksum;
            checkBox2.Checked = Properties.Settings.Default.headersize;
            checkBox3.Checked = Properties.Settings.Default.unitcode;
            checkBox4.Checked = Properties.Settings.Default.forcelogo;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            new NdsIconBuilder().SetOptions(checkBox1.Checked, checkBox2.Checked, checkBox3.Checked, checkBox2.Checked, checkBox4.Checked);
            Close();
        }

        private void button2_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
