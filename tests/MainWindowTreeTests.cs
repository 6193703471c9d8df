/*
 * Tests drive the main window through its private dialogs, menus, tree and panel by reflection,
 * over NARC archives packed into a temporary folder. Each test shows a Form1 and opens archives
 * with Open. It then raises tree clicks by calling the protected TreeView handlers directly. Where
 * a click opens a modal window, a WinForms Timer is started first so that it can act on that
 * window while the click is blocked.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MKDS_Course_Editor;
using Xunit;

namespace Tests
{
    public class MainWindowTreeTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own folder; Dispose
        /// deletes it with everything packed or unpacked in it.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public MainWindowTreeTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Reads a private instance field of the form; a wrong name makes GetField return null, so
        /// the cast call throws.
        /// </summary>
        static T Field<T>(Form1 f, string name)
        {
            return (T)typeof(Form1).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f);
        }

        /// <summary>Opens a NARC of one file through the file dialog of the given menu item.</summary>
        void Open(Form1 f, string dialog, string menuItem, string archive, string file)
        {
            // The archive holds the folder archive + "_files", so files already placed there are
            // packed alongside the new one.
            string src = Path.Combine(dir, archive + "_files");
            Directory.CreateDirectory(src);
            File.WriteAllBytes(Path.Combine(src, file), new byte[] { 1, 2, 3 });
            narc.pack(src, Path.Combine(dir, archive));
            FileDialog d = Field<FileDialog>(f, dialog);
            d.InitialDirectory = dir;
            // The menu click shows the dialog modally and does not return until it closes, so this
            // timer, running on the same message loop, types the path and presses the open button.
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                ComboBox name = (ComboBox)typeof(FileDialog).GetField("fileNameComboBox", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(d);
                // Early ticks can come before the dialog is built or visible; they are skipped and
                // the timer keeps polling.
                if (name.FindForm() == null || !name.FindForm().Visible)
                    return;
                // Stopped before the click so the dialog is answered only once.
                timer.Stop();
                name.Text = Path.Combine(dir, archive);
                ((Button)typeof(FileDialog).GetField("openSaveButton", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(d)).PerformClick();
            };
            timer.Start();
            Field<ToolStripItem>(f, menuItem).PerformClick();
        }

        [Fact]
        public void RightClickMenuOpensTheFileOfItsOwnPane()
        {
            using (Form1 f = new Form1())
            {
                f.Show();
                // Two archives are opened through two different dialogs and menu items, so the
                // tree holds files of two panes.
                Open(f, "openFileDialog1", "openToolStripMenuItem1", "one.narc", "a.mr");
                Open(f, "openFileDialog2", "openTextureToolStripMenuItem", "two.narc", "b.mr");
                // The second archive was opened last; a file of the first is right-clicked.
                TreeView tree = Field<TreeView>(f, "treeView1");
                // Raises a right click on the first tree node as if from the mouse.
                typeof(TreeView).GetMethod("OnNodeMouseClick", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(tree, new object[] { new TreeNodeMouseClickEventArgs(tree.Nodes[0], MouseButtons.Right, 1, 0, 0) });
                string shown = null;
                // The context menu item opens its editor modally, so the timer records the
                // editor's title and closes it; shown stays null if no modal form appears.
                Timer close = new Timer { Interval = 100 };
                close.Tick += (s, e) =>
                {
                    Form editor = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Modal);
                    if (editor == null)
                        return;
                    close.Stop();
                    shown = editor.Text;
                    editor.Close();
                };
                close.Start();
                Field<ContextMenuStrip>(f, "contextMenuStrip3").Items[0].PerformClick();
                Assert.Equal("a.mr - Hex Editor", shown);
            }
        }

        [Fact]
        public void GraphicEditsGoToTheGraphicShownNotTheOneLastClicked()
        {
            string src = Path.Combine(dir, "g.narc_files");
            Directory.CreateDirectory(src);
            using (System.Drawing.Bitmap picture = new System.Drawing.Bitmap(16, 8))
            {
                // b.ncgr starts as a byte copy of a.ncgr, so only a write shows which one was
                // edited.
                NSCR_Creator.Generate(picture, Path.Combine(src, "pal.nclr"), Path.Combine(src, "a.ncgr"), Path.Combine(src, "s.nscr"), false, null);
                File.Copy(Path.Combine(src, "a.ncgr"), Path.Combine(src, "b.ncgr"));
            }
            using (Form1 f = new Form1())
            {
                f.Show();
                // Open packs g.narc_files, which already holds the generated files, so x.bin joins
                // them in one archive.
                Open(f, "openFileDialog1", "openToolStripMenuItem1", "g.narc", "x.bin");
                TreeView tree = Field<TreeView>(f, "treeView1");
                Func<string, TreeNodeMouseClickEventArgs> node = n => new TreeNodeMouseClickEventArgs(tree.Nodes.Cast<TreeNode>().Single(x => x.Text == n), MouseButtons.Left, 1, 0, 0);
                MethodInfo click = typeof(TreeView).GetMethod("OnNodeMouseClick", BindingFlags.Instance | BindingFlags.NonPublic);
                click.Invoke(tree, new object[] { node("pal.nclr") });
                typeof(TreeView).GetMethod("OnNodeMouseDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tree, new object[] { node("a.ncgr") });
                // Another graphic is picked, then a pixel of the one shown is painted.
                click.Invoke(tree, new object[] { node("b.ncgr") });
                Tinke.iNCGR shown = (Tinke.iNCGR)Field<Panel>(f, "panel1").Controls[0];
                // A left press at (0, 0) on the picture of the displayed control paints a pixel.
                typeof(Tinke.iNCGR).GetMethod("pic_MouseDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(shown, new object[] { null, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0) });
                // The picked b.ncgr must stay untouched in the unpacked folder, while a.ncgr, the
                // one shown, must differ.
                Assert.Equal(File.ReadAllBytes(Path.Combine(src, "b.ncgr")), File.ReadAllBytes(f.path + "\\unpack\\b.ncgr"));
                Assert.NotEqual(File.ReadAllBytes(Path.Combine(src, "a.ncgr")), File.ReadAllBytes(f.path + "\\unpack\\a.ncgr"));
            }
        }
    }
}
