/*
 * Packs a folder of nested files into a NARC and checks the unpacked files and the resulting tree.
 * Make writes the source files and a listing beside the folder that gives their archive order. One
 * test checks bytes, order and repacking. The other turns the unpacked directory into tree nodes
 * and checks their paths, menus and look.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MKDS_Course_Editor;
using Xunit;

namespace Tests
{
    public class NarcTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Backslash paths are converted to the local separator before use.
        /// </summary>
        static readonly string[] Files = { "z.bin", "course_model.nsbmd", "sub\\b.nclr", "sub\\deep\\c.nkm" };

        string Make()
        {
            string src = Path.Combine(dir, "src");
            for (int i = 0; i < Files.Length; i++)
            {
                string f = Path.Combine(src, Files[i].Replace('\\', Path.DirectorySeparatorChar));
                Directory.CreateDirectory(Path.GetDirectoryName(f));
                // The model is LZ77-compressed, so its node must come out blue.
                File.WriteAllBytes(f, i == 1 ? NSMBe4.ROM.LZ77_FastCompress(new byte[40]) : Enumerable.Repeat((byte)i, 5 + i).ToArray());
            }
            // Archive order that is not the name order.
            File.WriteAllLines(src + ".txt", new[] { "sub\\", "sub\\deep\\" }.Concat(Files));
            return src;
        }

        [Fact]
        public void PackThenUnpackKeepsNamesFoldersBytesAndOrder()
        {
            string src = Make(), narcFile = Path.Combine(dir, "a.narc"), outDir = Path.Combine(dir, "unpack");
            narc.pack(src, narcFile);
            narc.directory root = narc.unpack(narcFile, outDir);

            foreach (string f in Files)
            {
                string rel = f.Replace('\\', Path.DirectorySeparatorChar);
                Assert.Equal(File.ReadAllBytes(Path.Combine(src, rel)), File.ReadAllBytes(Path.Combine(outDir, rel)));
            }
            // The root files must come back in listing order, z.bin before course_model.nsbmd.
            Assert.Equal(new[] { "z.bin", "course_model.nsbmd" }, root.Files);
            Assert.Equal("sub", root.Directories.Single().Name);

            // Packing the unpacked folder again gives the same archive: file IDs are kept.
            narc.pack(outDir, Path.Combine(dir, "b.narc"));
            // Repacking the unpacked folder must give a byte-identical archive.
            Assert.Equal(File.ReadAllBytes(narcFile), File.ReadAllBytes(Path.Combine(dir, "b.narc")));
        }

        [Fact]
        public void NodesMatchUnpackedPaths()
        {
            string narcFile = Path.Combine(dir, "a.narc"), outDir = Path.Combine(dir, "unpack");
            narc.pack(Make(), narcFile);
            var modelMenu = new ContextMenuStrip();
            var fileMenu = new ContextMenuStrip();
            var tree = new TreeView();
            tree.Nodes.AddRange(narc.unpack(narcFile, outDir).getNodes(modelMenu, fileMenu));

            TreeNode model = tree.Nodes.Cast<TreeNode>().Single(n => n.Text == "course_model.nsbmd");
            Assert.Equal(modelMenu, model.ContextMenuStrip);
            Assert.Equal(2, model.ImageIndex);
            Assert.Equal(Color.Blue, model.ForeColor);
            TreeNode nkm = tree.Nodes.Cast<TreeNode>().Single(n => n.Text == "sub").Nodes[0].Nodes[0];
            // The tree joins node texts with its default backslash separator, so FullPath equals
            // the relative path in the archive.
            Assert.Equal("sub\\deep\\c.nkm", nkm.FullPath);
            Assert.True(File.Exists(Path.Combine(outDir, nkm.FullPath.Replace('\\', Path.DirectorySeparatorChar))));
            Assert.Equal(fileMenu, nkm.ContextMenuStrip);
            Assert.Equal(5, nkm.ImageIndex);
            // The uncompressed map file gets the file menu and does not get the blue colour.
            Assert.NotEqual(Color.Blue, nkm.ForeColor);
        }
    }
}
