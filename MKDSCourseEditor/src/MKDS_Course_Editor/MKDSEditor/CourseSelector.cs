using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NSMBe4;
using SharpNitroLib.NDS;

namespace MKDS_Course_Editor.MKDSEditor
{
    /// <summary>
    /// Lists the courses of the picked file and opens the chosen one in the CourseEditor. The file is
    /// either a ROM, whose /data/Course/*.carc archives are the courses, or a file in the unpack
    /// folder of a course already unpacked (beside its course_model.nsbmd), which is the one course.
    /// </summary>
    public partial class CourseSelector : Form
    {
        private NDSRom rom;
        private List<string> courses = new List<string>();

        public CourseSelector(string file)
        {
            InitializeComponent();
            if (File.Exists(Path.GetDirectoryName(file) + "\\course_model.nsbmd"))
                courses.Add(Path.GetDirectoryName(Path.GetDirectoryName(file)));
            else
            {
                rom = NDSRom.FromFile(file);
                courses.AddRange(rom.Filenames.Where(n => n.StartsWith("/data/Course/") && n.EndsWith(".carc") && !n.EndsWith("Tex.carc")).OrderBy(n => n));
            }
            foreach (string c in courses)
                listBox1.Items.Add(Path.GetFileNameWithoutExtension(c));
        }

        /// <summary>
        /// Writes a .carc of the ROM to a new temp folder, decompresses it and unpacks it into the
        /// folder's unpack folder, as the main window does; returns the folder.
        /// </summary>
        private string Unpack(string name)
        {
            string path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\MKDS temp\" + Guid.NewGuid().ToString();
            Directory.CreateDirectory(path + "\\unpack");
            File.WriteAllBytes(path + "\\" + Path.GetFileName(name).Replace("carc", "NARC"), ROM.LZ77_Decompress(rom.GetFileData(name)));
            narc.unpack(path + "\\" + Path.GetFileName(name).Replace("carc", "NARC"), path + "\\unpack");
            return path;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            int i = listBox1.SelectedIndex;
            if (i < 0)
                return;
            string path = courses[i], path2 = path, path3 = path;
            if (rom != null)
            {
                // The course, its textures (the Tex archive beside it, if any) and the map objects
                // shared by all courses (itembox.nsbmd).
                path = Unpack(courses[i]);
                string tex = courses[i].Replace(".carc", "Tex.carc");
                path2 = rom.Filenames.Contains(tex) ? Unpack(tex) : path;
                path3 = Unpack(rom.Filenames.First(n => n.EndsWith("/MapObj.carc")));
            }
            new CourseEditor(path, path2, path3, i).Show();
            Close();
        }
    }
}
