using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace MKDS_Course_Editor
{
    /// <summary>
    /// Makes the program the opener of the checked file types: each extension points at a file
    /// type named after the program, whose open command starts the program with the file. The keys
    /// go to the user's own classes (Software\Classes), so no administrator rights are needed.
    /// </summary>
    public partial class Associations : Form
    {
        string[] extensions = Properties.Resources.Extensions.Split(';');
        string[] descriptions = Properties.Resources.ExtDesc.Split(';');

        public Associations()
        {
            InitializeComponent();
            for (int i = 0; i < extensions.Length; i++)
                checkedListBox1.Items.Add(extensions[i] + "  " + descriptions[i], true);
        }

        private void button1_Click(object sender, EventArgs e)
        {
            using (RegistryKey classes = Registry.CurrentUser.CreateSubKey("Software\\Classes"))
            {
                foreach (int i in checkedListBox1.CheckedIndices)
                {
                    string type = typeof(Associations).Namespace + extensions[i];
                    using (RegistryKey key = classes.CreateSubKey(extensions[i]))
                        key.SetValue("", type);
                    using (RegistryKey key = classes.CreateSubKey(type))
                        key.SetValue("", descriptions[i]);
                    using (RegistryKey key = classes.CreateSubKey(type + "\\shell\\open\\command"))
                        key.SetValue("", "\"" + Application.ExecutablePath + "\" \"%1\"");
                }
            }
            Close();
        }
    }
}
