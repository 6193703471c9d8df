using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace MKDS_Course_Editor
{
    /// <summary>
    /// NARC archives: a header, FATB (file start/end offsets into GMIF), FNTB (folder and file
    /// names) and GMIF (the file data). unpack writes the files under their names and, beside the
    /// folder, a list of its folders and files in archive order ("unpack.txt" for "unpack"),
    /// which pack reads back so the file IDs stay the same.
    /// </summary>
    public class narc
    {
        static readonly Encoding Names = Encoding.GetEncoding(28591);

        /// <summary>
        /// An unpacked folder: its sub-folders and files in archive order, and where it is on disk.
        /// </summary>
        public class directory
        {
            public string Name;
            public string Path;
            public List<directory> Directories = new List<directory>();
            public List<string> Files = new List<string>();

            static readonly Dictionary<string, int> Icons = new Dictionary<string, int>
            {
                { ".nsbtx", 1 }, { ".nsbmd", 2 }, { ".nsbtp", 4 }, { ".nsbta", 4 }, { ".nkm", 5 }, { ".kcl", 6 },
                { ".nclr", 7 }, { ".ncgr", 8 }, { ".nscr", 9 }, { ".ncer", 10 }, { ".nanr", 11 }
            };

            /// <summary>
            /// The nodes of this folder's contents, named so that FullPath is the path under the
            /// unpack folder. Files get the icon of their extension and fileMenu (modelMenu for
            /// models), and are blue when still LZ77-compressed; a name with no dot gets the folder
            /// icon, as in the main window's tree.
            /// </summary>
            public TreeNode[] getNodes(ContextMenuStrip modelMenu, ContextMenuStrip fileMenu)
            {
                List<TreeNode> nodes = new List<TreeNode>();
                foreach (directory d in Directories)
                    nodes.Add(new TreeNode(d.Name, 3, 3, d.getNodes(modelMenu, fileMenu)));
                foreach (string f in Files)
                {
                    TreeNode n = new TreeNode(f);
                    if (!f.Contains("."))
                        n.ImageIndex = n.SelectedImageIndex = 3;
                    else
                    {
                        string ext = System.IO.Path.GetExtension(f).ToLower();
                        n.ContextMenuStrip = ext == ".nsbmd" ? modelMenu : fileMenu;
                        if (Icons.ContainsKey(ext)) n.ImageIndex = n.SelectedImageIndex = Icons[ext];
                        if (libWiiSharp.Lz77.IsLz77Compressed(System.IO.Path.Combine(Path, f))) n.ForeColor = Color.Blue;
                    }
                    nodes.Add(n);
                }
                return nodes.ToArray();
            }
        }

        /// <summary>
        /// Writes every file of the archive under outDir in its folders. Files of an archive
        /// without names are called by their number.
        /// </summary>
        public static directory unpack(string narcFile, string outDir)
        {
            byte[] b = File.ReadAllBytes(narcFile);
            int fat = BitConverter.ToUInt16(b, 12);
            int count = BitConverter.ToUInt16(b, fat + 8);
            int fnt = fat + BitConverter.ToInt32(b, fat + 4);
            int gmif = fnt + BitConverter.ToInt32(b, fnt + 4);
            string[] files = new string[count];
            SortedDictionary<int, string> dirs = new SortedDictionary<int, string>();
            directory root = ReadDirectory(b, fnt + 8, 0, "", outDir, "", fat + 12, gmif + 8, files, dirs);
            for (int i = 0; i < count; i++)
                if (files[i] == null)
                {
                    files[i] = i.ToString("D4") + ".bin";
                    root.Files.Add(files[i]);
                    WriteFile(b, fat + 12, gmif + 8, i, Path.Combine(outDir, files[i]));
                }
            File.WriteAllLines(outDir.TrimEnd('\\', '/') + ".txt", dirs.Values.Concat(files).ToArray());
            return root;
        }

        static directory ReadDirectory(byte[] b, int table, int id, string name, string dir, string rel,
            int fatEntries, int data, string[] files, SortedDictionary<int, string> dirs)
        {
            Directory.CreateDirectory(dir);
            directory d = new directory { Name = name, Path = dir };
            int p = table + BitConverter.ToInt32(b, table + id * 8);
            int file = BitConverter.ToUInt16(b, table + id * 8 + 4);
            for (int len = b[p++]; len != 0; len = b[p++])
            {
                string entry = Names.GetString(b, p, len & 0x7F);
                p += len & 0x7F;
                if (len > 0x80)
                {
                    int sub = BitConverter.ToUInt16(b, p) & 0xFFF;
                    p += 2;
                    dirs[sub] = rel + entry + "\\";
                    d.Directories.Add(ReadDirectory(b, table, sub, entry, Path.Combine(dir, entry), rel + entry + "\\", fatEntries, data, files, dirs));
                }
                else
                {
                    files[file] = rel + entry;
                    d.Files.Add(entry);
                    WriteFile(b, fatEntries, data, file++, Path.Combine(dir, entry));
                }
            }
            return d;
        }

        static void WriteFile(byte[] b, int fatEntries, int data, int id, string path)
        {
            int start = BitConverter.ToInt32(b, fatEntries + id * 8);
            int end = BitConverter.ToInt32(b, fatEntries + id * 8 + 4);
            byte[] f = new byte[end - start];
            Array.Copy(b, data + start, f, 0, f.Length);
            File.WriteAllBytes(path, f);
        }

        /// <summary>
        /// Builds a NARC from the folder: folders and files keep the order of the list that
        /// unpack wrote; ones not in it follow by name, each file after the others of its folder.
        /// </summary>
        public static void pack(string inDir, string narcFile)
        {
            string listFile = inDir.TrimEnd('\\', '/') + ".txt";
            Dictionary<string, int> rank = new Dictionary<string, int>();
            if (File.Exists(listFile))
                foreach (string line in File.ReadAllLines(listFile))
                    rank[line] = rank.Count;
            List<string> dirs = new List<string>();
            Dictionary<string, string> onDisk = new Dictionary<string, string>();
            Walk(inDir, "", dirs, onDisk);
            Func<string, int> order = s => rank.ContainsKey(s) ? rank[s] : int.MaxValue;
            dirs = dirs.OrderBy(order).ThenBy(s => s, StringComparer.Ordinal).ToList();
            dirs.Insert(0, "");
            List<string> files = onDisk.Keys.OrderBy(order).ThenBy(s => s, StringComparer.Ordinal)
                .GroupBy(Parent).SelectMany(g => g).ToList();

            // FNTB: one 8-byte entry per folder, then each folder's names (files, then folders).
            MemoryStream names = new MemoryStream();
            BinaryWriter nw = new BinaryWriter(names);
            int[] offsets = new int[dirs.Count];
            for (int i = 0; i < dirs.Count; i++)
            {
                offsets[i] = dirs.Count * 8 + (int)names.Length;
                foreach (string f in files.Where(f => Parent(f) == dirs[i]))
                {
                    byte[] n = Names.GetBytes(f.Substring(dirs[i].Length));
                    nw.Write((byte)n.Length);
                    nw.Write(n);
                }
                for (int j = 1; j < dirs.Count; j++)
                    if (Parent(dirs[j].TrimEnd('\\')) == dirs[i])
                    {
                        byte[] n = Names.GetBytes(dirs[j].Substring(dirs[i].Length).TrimEnd('\\'));
                        nw.Write((byte)(0x80 | n.Length));
                        nw.Write(n);
                        nw.Write((ushort)(0xF000 | j));
                    }
                nw.Write((byte)0);
            }
            MemoryStream fnt = new MemoryStream();
            BinaryWriter tw = new BinaryWriter(fnt);
            for (int i = 0; i < dirs.Count; i++)
            {
                int first = files.FindIndex(f => Parent(f) == dirs[i]);
                if (first < 0) first = files.FindIndex(f => f.StartsWith(dirs[i], StringComparison.Ordinal));
                tw.Write(offsets[i]);
                tw.Write((ushort)(first < 0 ? files.Count : first));
                tw.Write((ushort)(i == 0 ? dirs.Count : 0xF000 | dirs.IndexOf(Parent(dirs[i].TrimEnd('\\')))));
            }
            names.WriteTo(fnt);
            while (fnt.Length % 4 != 0) fnt.WriteByte(0xFF);

            // GMIF: the files one after another, each padded to 4 bytes.
            MemoryStream gmif = new MemoryStream();
            int[] start = new int[files.Count], end = new int[files.Count];
            for (int i = 0; i < files.Count; i++)
            {
                byte[] f = File.ReadAllBytes(onDisk[files[i]]);
                start[i] = (int)gmif.Length;
                gmif.Write(f, 0, f.Length);
                end[i] = (int)gmif.Length;
                while (gmif.Length % 4 != 0) gmif.WriteByte(0xFF);
            }

            int fatSize = 12 + files.Count * 8;
            MemoryStream o = new MemoryStream();
            BinaryWriter w = new BinaryWriter(o);
            w.Write(Encoding.ASCII.GetBytes("NARC"));
            w.Write((ushort)0xFFFE);
            w.Write((ushort)0x0100);
            w.Write(16 + fatSize + 8 + (int)fnt.Length + 8 + (int)gmif.Length);
            w.Write((ushort)16);
            w.Write((ushort)3);
            w.Write(Encoding.ASCII.GetBytes("BTAF"));
            w.Write(fatSize);
            w.Write((ushort)files.Count);
            w.Write((ushort)0);
            for (int i = 0; i < files.Count; i++)
            {
                w.Write(start[i]);
                w.Write(end[i]);
            }
            w.Write(Encoding.ASCII.GetBytes("BTNF"));
            w.Write(8 + (int)fnt.Length);
            w.Write(fnt.ToArray());
            w.Write(Encoding.ASCII.GetBytes("GMIF"));
            w.Write(8 + (int)gmif.Length);
            w.Write(gmif.ToArray());
            File.WriteAllBytes(narcFile, o.ToArray());
        }

        /// <summary>The folder part of a relative path ("a\b\" for "a\b\c"), "" at the top.</summary>
        static string Parent(string rel)
        {
            return rel.Substring(0, rel.LastIndexOf('\\') + 1);
        }

        static void Walk(string dir, string rel, List<string> dirs, Dictionary<string, string> files)
        {
            foreach (string f in Directory.GetFiles(dir))
                files[rel + Path.GetFileName(f)] = f;
            foreach (string d in Directory.GetDirectories(dir))
            {
                string r = rel + Path.GetFileName(d) + "\\";
                dirs.Add(r);
                Walk(d, r, dirs, files);
            }
        }
    }
}
