/*
 * xUnit tests for the program's graphics readers, writers and editor windows. Each test builds
 * small inputs in memory or in a temporary directory, then either passes them through the file
 * code or opens a form. Forms are driven through their private fields and handlers by reflection,
 * and modal dialogs are answered by a timer. The test then checks pixels or bytes against the
 * input. The directory exists for one test instance, from the constructor until Dispose. A dialog
 * must be answered with Answer before the call that opens it, because the opening call blocks
 * until the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using MKDS_Course_Editor;
using PluginInterface;
using Tinke;
using Xunit;

namespace Tests
{
    public class GraphicsTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets its own directory under a
        /// fresh GUID and the fixed file names used below never collide.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public GraphicsTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            // The recursive delete also removes every file a test wrote into the directory.
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Scales 5-bit channel values by 8 so each colour is one that BGR555 decoding produces
        /// exactly; for example Grid(31, 0, 0) is red 248, green 0, blue 0, which the BGR555 test
        /// checks.
        /// </summary>
        static Color Grid(int r, int g, int b)
        {
            return Color.FromArgb(r * 8, g * 8, b * 8);
        }

        /// <summary>
        /// Tests use these six colours as a small palette indexed 0 to 5, which covers every value
        /// the tile functions in the first test produce.
        /// </summary>
        static readonly Color[] Colors = { Grid(31, 0, 0), Grid(0, 31, 0), Grid(0, 0, 31), Grid(5, 10, 15), Grid(31, 31, 31), Grid(1, 2, 3) };

        static object Field(object o, string name)
        {
            // Reads an instance field of any visibility; a misspelt name makes GetField return
            // null, so the test fails here with a NullReferenceException.
            return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        static void Call(object o, string name, params object[] args)
        {
            // Only non-public instance methods are searched, so the event handlers and overridden
            // On... methods are invoked directly, with args matching their parameters.
            o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, args);
        }

        /// <summary>Once the next dialog is open, runs the action and presses the named button.</summary>
        static void Answer(string button, Action whileOpen = null)
        {
            // A Windows Forms timer ticks through the UI thread's message loop, which keeps
            // running inside a modal dialog's own loop, so the tick can find the dialog while the
            // caller is still blocked in ShowDialog.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer() { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // Until a modal form is open this returns without stopping the timer, so the check
                // repeats every 50 ms.
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
                if (dialog == null)
                    return;
                // Stopping before the action and the click means the button is pressed once and
                // the action runs once, even if the dialog takes a while to close.
                timer.Stop();
                whileOpen?.Invoke();
                // First throws if no button carries exactly that text, which would surface as an
                // exception in the tick.
                dialog.Controls.OfType<Button>().First(b => b.Text == button).PerformClick();
            };
            timer.Start();
        }

        static IEnumerable<Control> All(Control c)
        {
            // Depth-first walk that yields each control before its own descendants; Edit relies on
            // it to find the in-place text box anywhere under the grid.
            return c.Controls.Cast<Control>().SelectMany(k => new[] { k }.Concat(All(k)));
        }

        /// <summary>
        /// Builds an in-memory graphic with all tiles in one row, so nTilesX equals the tile count
        /// and nTilesY is 1. Every tile gets palette 0 because the new byte array starts zeroed. A
        /// tiled value of 0 or 1 selects the storage layout, as LinearGraphicIsStoredRowByRow
        /// shows.
        /// </summary>
        static NCGR Graphic(ColorDepth depth, uint tiled, params byte[][] tiles)
        {
            NCGR g = new NCGR();
            g.rahc = new RAHC() { depth = depth, nTilesX = (ushort)tiles.Length, nTilesY = 1, unknown1 = 0x10, tiledFlag = tiled };
            g.rahc.tileData = new Tiles() { tiles = tiles, nPaleta = new byte[tiles.Length] };
            return g;
        }

        /// <summary>A cell file of one cell holding the given OAM words (three a object).</summary>
        static byte[] Ncer(params ushort[] oam)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);
            // The same size goes into the file header and into the KBEC section, so both are kept
            // equal here.
            uint size = (uint)(0x20 + 8 + oam.Length * 2);
            Cabecera.Escribir(bw, "RECN", size);
            bw.Write(Encoding.ASCII.GetBytes("KBEC"));
            bw.Write(size);
            bw.Write((ushort)1);
            bw.Write((ushort)0);
            bw.Write(0x18u);
            bw.Write(new byte[16]);
            // Each object takes three 16-bit words, so the count is oam.Length / 3; Ncer(0, 0, 0)
            // gives one object at the origin with palette 0.
            bw.Write((ushort)(oam.Length / 3));
            bw.Write((ushort)0);
            bw.Write(0u);
            // BinaryWriter writes each word little-endian, low byte first.
            foreach (ushort a in oam)
                bw.Write(a);
            return ms.ToArray();
        }

        [Fact]
        public void CreatorFilesComposeToThePicture()
        {
            // Eight tiles: A, A mirrored, A upside down, solid, A, solid, another, A mirrored.
            Func<int, int, int> a = (x, y) => (x + 2 * y) % 5;
            // a gives values 0 to 4 in a pattern with no mirror symmetry; row 0 reads
            // 0,1,2,3,4,0,1,2, while its mirror reads 2,1,0,4,3,2,1,0. The mirrored and flipped
            // copies therefore really differ from A.
            Func<int, int, int>[] tiles = {
                a, (x, y) => a(7 - x, y), (x, y) => a(x, 7 - y), (x, y) => 5,
                a, (x, y) => 5, (x, y) => x * y % 3, (x, y) => a(7 - x, y) };
            // The picture is 4 by 2 tiles, and tile t occupies column t % 4 and row t / 4, each
            // 8x8 pixel p at (p % 8, p / 8).
            Bitmap picture = new Bitmap(32, 16);
            for (int t = 0; t < 8; t++)
                for (int p = 0; p < 64; p++)
                    picture.SetPixel((t % 4) * 8 + p % 8, (t / 4) * 8 + p / 8, Colors[tiles[t](p % 8, p / 8)]);

            string name = Path.Combine(dir, "bg");
            NSCR_Creator.Generate(picture, name + ".nclr", name + ".ncgr", name + ".nscr", true, name + ".pal");

            NCGR ncgr = Imagen_NCGR.Leer(name + ".ncgr");
            NSCR nscr = Imagen_NSCR.Leer(name + ".nscr");
            NCLR nclr = Imagen_NCLR.Leer(name + ".nclr");
            // Of the eight tiles only A, the solid tile and the x * y one are stored; mirrors,
            // flips and repeats must all be expressed through the screen map.
            Assert.Equal(3, ncgr.rahc.tileData.tiles.Length);
            // Modificar_Tile expands the three stored tiles back into one tile per screen entry,
            // applying flips. The tile counts then come from the screen size: 32 / 8 = 4 across
            // and 16 / 8 = 2 down.
            ncgr.rahc.tileData = Imagen_NSCR.Modificar_Tile(nscr, ncgr.rahc.tileData);
            ncgr.rahc.nTilesX = (ushort)(nscr.section.width / 8);
            ncgr.rahc.nTilesY = (ushort)(nscr.section.height / 8);
            Bitmap shown = Imagen_NCGR.Crear_Imagen(ncgr, nclr);
            for (int y = 0; y < 16; y++)
                for (int x = 0; x < 32; x++)
                    Assert.Equal(picture.GetPixel(x, y).ToArgb(), shown.GetPixel(x, y).ToArgb());
            // The separate .pal output must hold the same colours as palette 0 of the palette
            // file, decoded from BGR555.
            Assert.Equal(nclr.pltt.paletas[0].colores, Convertir.BGR555(File.ReadAllBytes(name + ".pal")));
        }

        [Fact]
        public void GraphicWriteReadRoundTrip()
        {
            // A fixed seed makes the random 4-bit tile values, 0 to 15, the same on every run.
            Random r = new Random(4);
            byte[][] tiles = Enumerable.Range(0, 3).Select(i => Enumerable.Range(0, 64).Select(p => (byte)r.Next(16)).ToArray()).ToArray();
            byte[] file = Imagen_NCGR.Write(Graphic(ColorDepth.Depth4Bit, 0, tiles));
            NCGR back = Imagen_NCGR.Leer(file);
            Assert.Equal(tiles, back.rahc.tileData.tiles);
            Assert.Equal(ColorDepth.Depth4Bit, back.rahc.depth);
            // Writing the read-back graphic must reproduce the first file byte for byte, so no
            // header field is lost or changed by reading.
            Assert.Equal(file, Imagen_NCGR.Write(back));
        }

        [Fact]
        public void LinearGraphicIsStoredRowByRow()
        {
            byte[] t0 = Enumerable.Range(0, 64).Select(p => (byte)p).ToArray();
            byte[] t1 = Enumerable.Range(0, 64).Select(p => (byte)(100 + p)).ToArray();
            byte[] file = Imagen_NCGR.Write(Graphic(ColorDepth.Depth8Bit, 1, t0, t1));
            // The first picture row is row 0 of tile 0, then row 0 of tile 1.
            Assert.Equal(t0.Take(8).Concat(t1.Take(8)), file.Skip(0x30).Take(16));
            // Reading converts the row-by-row data back into the two 8x8 tiles.
            Assert.Equal(new[] { t0, t1 }, Imagen_NCGR.Leer(file).rahc.tileData.tiles);
        }

        [Fact]
        public void Bgr555DecodeIsTheInverseOfTheEditorEncode()
        {
            nclr_e encoder = new nclr_e();
            // Covers all 32768 15-bit values, passed as low byte then high byte; every decoded
            // colour must be opaque and re-encode to the same value.
            for (int v = 0; v < 0x8000; v++)
            {
                Color c = Convertir.BGR555((byte)v, (byte)(v >> 8));
                Assert.Equal(255, c.A);
                Assert.Equal(v, encoder.encodeColor(c.ToArgb(), encoder.BGR555));
            }
            // 0x001F decodes to red and 0x7C00 to blue, which places red in the low five bits and
            // blue in bits 10 to 14.
            Assert.Equal(new[] { Grid(31, 0, 0), Grid(0, 0, 31) }, Convertir.BGR555(new byte[] { 0x1F, 0x00, 0x00, 0x7C }));
        }

        [Fact]
        public void CellRendersWithTransparentSurroundings()
        {
            NCLR nclr = Imagen_NCLR.Leer(WritePalette());
            // Row 0 of the tile (pixels 0 to 7) uses colour 0 and the other seven rows use colour
            // 2.
            byte[] tile = Enumerable.Range(0, 64).Select(p => (byte)(p < 8 ? 0 : 2)).ToArray();
            NCGR ncgr = Imagen_NCGR.Leer(Imagen_NCGR.Write(Graphic(ColorDepth.Depth4Bit, 0, tile)));
            // One 8x8 object at (-4, -4), palette 1, flipped upside down.
            NCER ncer = Imagen_NCER.Leer(Ncer(0xFC, 0x1FC | 0x2000, 0x1000));

            // The asserts place the cell origin at (256, 128) in the returned bitmap. The object
            // at (-4, -4) therefore covers x 252 to 259 and y 124 to 131, and (260, 128) lies just
            // outside it.
            Bitmap cell = Imagen_NCER.Obtener_Imagen(ncer.cebk.banks[0], ncer.cebk.block_size, ncgr, nclr, false, false, false, false, true);
            Assert.Equal(0, cell.GetPixel(0, 0).A);
            Assert.Equal(0, cell.GetPixel(256 + 4, 128).A);
            // Because of the vertical flip, the object's top row (y 124) shows the tile's last
            // row, colour 2 of palette 1, which is Grid(18, 13, 9) from WritePalette.
            Assert.Equal(nclr.pltt.paletas[1].colores[2].ToArgb(), cell.GetPixel(256 - 4, 128 - 4).ToArgb());
            // The bottom row (y 131) shows tile row 0. Colour 0 inside the object comes out as the
            // opaque palette colour, unlike the transparent surroundings.
            Assert.Equal(nclr.pltt.paletas[1].colores[0].ToArgb(), cell.GetPixel(256 - 4, 128 + 3).ToArgb());
        }

        /// <summary>Two 16-colour palettes (32 colours) written by the palette editor.</summary>
        string WritePalette()
        {
            string file = Path.Combine(dir, "p.nclr");
            // Colour i is Grid(i, 31 - i, i / 2) for i from 0 to 31; colours 16 to 31 form palette
            // 1.
            new nclr_e().Write(file, Enumerable.Range(0, 32).Select(i => Grid(i, 31 - i, i / 2)).ToArray(), false);
            return file;
        }

        [Fact]
        public void PaletteEditorSavesWhatItShows()
        {
            Color[] colors = Enumerable.Range(0, 20).Select(i => Grid(i, i, 31 - i)).ToArray();
            nclr_e editor = new nclr_e(colors, false, 7);
            editor.Show();
            Application.DoEvents();
            nclr_viewer grid = (nclr_viewer)Field(editor, "nlcr_viewer1");
            // The 20 colours go to an editor whose constructor also takes the value 7, which must
            // come back as pltt.unknown1 after saving.
            Assert.Equal(colors, grid.getPallete());

            // Colour 3 changed, then the window widened, which lays the swatches out again.
            Call(grid.Controls[3], "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 4, 4, 0));
            // Answer is armed before toolStripButton3_Click, which opens the colour dialog; the
            // action sets the dialog's colour before OK is pressed.
            Answer("OK", () => ((ColorDialog)Field(editor, "colorDialog1")).Color = Colors[0]);
            Call(editor, "toolStripButton3_Click", null, EventArgs.Empty);
            editor.Width += 40;
            Application.DoEvents();
            colors[3] = Colors[0];
            // After the relayout caused by widening, swatch 3 must still show the chosen colour,
            // so relayout keeps the edited palette.
            Assert.Equal(Colors[0], grid.Controls[3].BackColor);

            string file = Path.Combine(dir, "e.nclr");
            ((SaveFileDialog)Field(editor, "saveFileDialog1")).FileName = file;
            Answer("Save");
            Call(editor, "toolStripButton5_Click", null, EventArgs.Empty);
            editor.Close();
            NCLR back = Imagen_NCLR.Leer(file);
            Assert.Equal(7u, back.pltt.unknown1);
            Assert.Equal(ColorDepth.Depth4Bit, back.pltt.profundidad);
            // Exactly the 20 shown colours come back across the saved palettes, including the
            // edited colour 3.
            Assert.Equal(colors, back.pltt.paletas.SelectMany(p => p.colores));
        }

        /// <summary>A TEXS block of 16-colour 8x8 textures "tex0", "tex1"...: the left half colour 1, the right half colour
        /// 2 of a palette of its own (texture k's colour i is grey i + 4k); the one at index direct is a red
        /// direct-colour texture, with no palette.</summary>
        string Texs(int count = 1, int direct = -1)
        {
            MemoryStream block = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(block);
            Action<string> tag = s => bw.Write(Encoding.ASCII.GetBytes(s));
            Action<string> named = s => { tag("NAME"); bw.Write(s.Length); tag(s); };
            for (int k = 0; k < count; k++)
            {
                // NAME entries are the tag, an int length and the ASCII characters; the 16-colour
                // textures also name their palette as the texture name plus "_pl".
                tag("TEXO"); bw.Write(40); bw.Write(new byte[8]); named("tex" + k);
                if (k != direct)
                    named("tex" + k + "_pl");
                tag("IMGO"); bw.Write(68); named("tex" + k);
                // Format 7 is the DS direct-colour texture format and 3 the 16-colour one,
                // followed by the 8 by 8 size.
                bw.Write(k == direct ? 7 : 3); bw.Write((short)8); bw.Write((short)8); bw.Write((short)0); bw.Write((byte)0); bw.Write((byte)0);
                // Data size is 128 bytes for direct colour (64 pixels of 2 bytes) and 32 bytes for
                // 16 colours (64 pixels of 4 bits).
                bw.Write(k == direct ? 128 : 32); bw.Write(0); bw.Write(0);
                // Each 16-colour row is 4 bytes with two pixels per byte; the first two bytes
                // (0x11) give pixels 0 to 3 colour 1 and the next two (0x22) give pixels 4 to 7
                // colour 2. The direct texture writes 32 words of two 0x801F pixels, opaque red.
                for (int i = 0; i < 32; i++)
                    if (k == direct)
                        bw.Write(0x801F801Fu);
                    else
                        bw.Write((byte)(i % 4 < 2 ? 0x11 : 0x22));
                if (k == direct)
                    continue;
                tag("PLTO"); bw.Write(56); named("tex" + k + "_pl"); bw.Write(32); bw.Write(0);
                for (int i = 0; i < 16; i++)
                    bw.Write((ushort)((i + 4 * k) * 0x421));
            }
            byte[] records = block.ToArray();

            MemoryStream ms = new MemoryStream();
            bw = new BinaryWriter(ms);
            bw.Write(Encoding.ASCII.GetBytes("HEAD"));
            bw.Write(Encoding.ASCII.GetBytes("TEXS"));
            // The length covers the records plus the eight bytes of counts written next.
            bw.Write(records.Length + 8);
            bw.Write((short)count); bw.Write((short)count); bw.Write(count);
            bw.Write(records);
            bw.Write(Encoding.ASCII.GetBytes("TAIL"));
            string file = Path.Combine(dir, "t.bin");
            File.WriteAllBytes(file, ms.ToArray());
            return file;
        }

        [Fact]
        public void TexsOpensAndSavesUnchanged()
        {
            string file = Texs();
            byte[] original = File.ReadAllBytes(file);
            TEXS_ form = new TEXS_(file);
            form.Show();
            Application.DoEvents();
            ListBox list = (ListBox)Field(form, "listBox1");
            Assert.Equal(new object[] { "tex0" }, list.Items.Cast<object>());
            list.SelectedIndex = 0;
            Bitmap shown = (Bitmap)((PictureBox)Field(form, "pictureBox1")).Image;
            // Pixel (0, 0) has colour 1 of tex0's palette, 0x0421, and pixel (7, 7) has colour 2,
            // 0x0842.
            Assert.Equal(Convertir.BGR555(0x21, 0x04).ToArgb(), shown.GetPixel(0, 0).ToArgb());
            Assert.Equal(Convertir.BGR555(0x42, 0x08).ToArgb(), shown.GetPixel(7, 7).ToArgb());

            Call(form, "toolStripButton2_Click", null, EventArgs.Empty);
            form.Close();
            // Saving without changes must leave the file byte-identical.
            Assert.Equal(original, File.ReadAllBytes(file));
        }

        [Fact]
        public void TexsFileOfOddLengthWithoutTheTagOpensEmpty()
        {
            string file = Path.Combine(dir, "odd.bin");
            File.WriteAllBytes(file, Encoding.ASCII.GetBytes("HEAD_TEXS"));
            // Read runs on a pool thread with a ten-second limit, so a parse that never ends fails
            // the test instead of hanging it.
            Assert.True(System.Threading.Tasks.Task.Run(() => TEXS_.Read(file)).Wait(10000));
            TEXS_ form = new TEXS_(file);
            form.Show();
            Application.DoEvents();
            Assert.Empty(((ListBox)Field(form, "listBox1")).Items);
            form.Close();
        }

        /// <summary>A picture of four 4x4 squares in the given colours, left to right, top to bottom.</summary>
        string Picture(string name, params Color[] squares)
        {
            Bitmap picture = new Bitmap(8, 8);
            for (int p = 0; p < 64; p++)
                picture.SetPixel(p % 8, p / 8, squares[(p / 32) * 2 + p % 8 / 4]);
            string file = Path.Combine(dir, name);
            picture.Save(file, System.Drawing.Imaging.ImageFormat.Png);
            return file;
        }

        [Fact]
        public void TexsImportsShowAndReadBackUpright()
        {
            string file = Texs();
            TEXS_ form = new TEXS_(file);
            form.Show();
            Application.DoEvents();
            ((ListBox)Field(form, "listBox1")).SelectedIndex = 0;
            Action<TEXS_, Color[]> shows = (f, squares) =>
            {
                Bitmap shown = (Bitmap)((PictureBox)Field(f, "pictureBox1")).Image;
                for (int i = 0; i < 4; i++)
                    Assert.Equal(squares[i].ToArgb(), shown.GetPixel(i % 2 * 4 + 1, i / 2 * 4 + 2).ToArgb());
            };
            // Import in the texture's own format (16 colours), as 16 colours, then as 4x4 texels
            // (encoded on a worker), each of a new picture, saved and opened again.
            string[] imports = { "toolStripButton3_Click", "colorPaletteTextureToolStripMenuItem1_Click", "x4TexelCompressedTextureToolStripMenuItem_Click" };
            for (int k = 0; k < imports.Length; k++)
            {
                // Rotating the colours by k makes every import differ from the picture already
                // stored, so a stale texture would fail the check.
                Color[] squares = Enumerable.Range(0, 4).Select(i => Colors[(i + k) % 4]).ToArray();
                // Not named .png: Mono's file dialog makes thumbnails of pictures on a thread
                // that can deadlock with its closing.
                Import(form, imports[k], Picture(k + ".pic", squares));
                shows(form, squares);
                Call(form, "toolStripButton2_Click", null, EventArgs.Empty);

                // A new form on the saved file checks that the import was written, not just shown.
                TEXS_ back = new TEXS_(file);
                back.Show();
                Application.DoEvents();
                ((ListBox)Field(back, "listBox1")).SelectedIndex = 0;
                shows(back, squares);
                back.Close();
            }
            form.Close();
        }

        /// <summary>Imports the file into the selected texture by the named menu item and waits for its worker, if
        /// any; then, if given, presses the button of the dialog that the import opens.</summary>
        static void Import(TEXS_ form, string item, string file, string answer = null)
        {
            ((OpenFileDialog)Field(form, "openFileDialog1")).FileName = file;
            // Armed before the menu call, which blocks in the open-file dialog until the timer
            // presses Open.
            Answer("Open");
            Call(form, item, null, EventArgs.Empty);
            if (answer != null)
                Answer(answer);
            // Waits until the worker field bwr is cleared, at most 500 polls of 10 ms, about five
            // seconds. DoEvents lets the worker's completion and the timer ticks run on this
            // thread.
            for (int wait = 0; wait < 500 && Field(form, "bwr") != null; wait++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
        }

        static void Shows(TEXS_ form, int index, params Color[] squares)
        {
            ((ListBox)Field(form, "listBox1")).SelectedIndex = index;
            Bitmap shown = (Bitmap)((PictureBox)Field(form, "pictureBox1")).Image;
            for (int i = 0; i < 4; i++)
                Assert.Equal(squares[i].ToArgb(), shown.GetPixel(i % 2 * 4 + 1, i / 2 * 4 + 2).ToArgb());
        }

        [Fact]
        public void TexsConvertedToAndFromDirectColourSaveAndReopen()
        {
            string file = Texs(3, 1);
            // Recomputes the grey that Texs writes as colour i of texture k, decoded the way the
            // form is expected to decode it.
            Func<int, int, Color> grey = (k, i) => Convertir.BGR555((byte)((i + 4 * k) * 0x421), (byte)((i + 4 * k) * 0x421 >> 8));
            Color[] a = { Colors[0], Colors[1], Colors[2], Colors[3] }, b = { Colors[3], Colors[0], Colors[1], Colors[2] };
            Func<TEXS_> reopen = () =>
            {
                TEXS_ f = new TEXS_(file);
                f.Show();
                Application.DoEvents();
                return f;
            };
            // tex1, direct colour, made 16 colours; then tex0, of 16 colours, made direct colour.
            TEXS_ form = reopen();
            ((ListBox)Field(form, "listBox1")).SelectedIndex = 1;
            Import(form, "colorPaletteTextureToolStripMenuItem1_Click", Picture("a.pic", a));
            Call(form, "toolStripButton2_Click", null, EventArgs.Empty);
            form.Close();
            form = reopen();
            Shows(form, 1, a);
            // tex1 had no palette while direct; after becoming 16-colour, the saved file names its
            // palette "tex1_pl".
            Assert.Equal("tex1_pl", TEXS_.Read(file).TEXO[1].PalName);
            // tex0 still shows its original greys before it is converted.
            Shows(form, 0, grey(0, 1), grey(0, 2), grey(0, 1), grey(0, 2));
            Import(form, "directColorTextureToolStripMenuItem_Click", Picture("b.pic", b));
            Call(form, "toolStripButton2_Click", null, EventArgs.Empty);
            form.Close();
            form = reopen();
            Shows(form, 0, b);
            Shows(form, 1, a);
            // tex2 is never imported into, so it must keep its original 16-colour greys through
            // both saves.
            Shows(form, 2, grey(2, 1), grey(2, 2), grey(2, 1), grey(2, 2));

            // A file that is no picture is reported, and the texture and the buttons stay as they were.
            Import(form, "directColorTextureToolStripMenuItem_Click", file, "OK");
            Assert.False(((ToolStripButton)Field(form, "toolStripButton4")).Enabled);
            Shows(form, 2, grey(2, 1), grey(2, 2), grey(2, 1), grey(2, 2));
            form.Close();
        }

        /// <summary>Opens a layout of objects of the one cell, an 8x8 object of colour 3 at the cell origin.</summary>
        BNCL Layout(byte[] layout)
        {
            // The tile is colour 3 everywhere and the cell is one 8x8 object at its origin with
            // palette 0, so every object is drawn as an 8x8 square of Grid(3, 28, 1).
            string nclr = WritePalette(), ncgr = Path.Combine(dir, "c.ncgr"), ncer = Path.Combine(dir, "c.ncer"), bncl = Path.Combine(dir, "l.bncl");
            File.WriteAllBytes(ncgr, Imagen_NCGR.Write(Graphic(ColorDepth.Depth4Bit, 0, Enumerable.Repeat((byte)3, 64).ToArray())));
            File.WriteAllBytes(ncer, Ncer(0, 0, 0));
            File.WriteAllBytes(bncl, layout);
            BNCL form = new BNCL(bncl, ncer, ncgr, nclr);
            form.Show();
            Application.DoEvents();
            return form;
        }

        /// <summary>Types the text into the grid's object item of the given label.</summary>
        static void Edit(PropertyGridEx.PropertyGridEx grid, string label, string text)
        {
            GridItem root = grid.SelectedGridItem;
            while (root.Parent != null)
                root = root.Parent;
            grid.SelectedGridItem = root.GridItems["Object"].GridItems[label];
            // Takes the first text box found anywhere under the grid, which is expected to be the
            // in-place editor of the item just selected.
            TextBox box = All(grid).OfType<TextBox>().First();
            box.Text = text;
            // Sends Enter to the box's grandparent so the typed text is committed as an edit.
            Call(box.Parent.Parent, "ProcessDialogKey", Keys.Enter);
        }

        [Fact]
        public void LayoutEditorOpensSelectsAndSaves()
        {
            // Header "JNCL" then a 16-bit object count of 2 at offset 6; each object is 8 bytes
            // starting with 16-bit x and y. The first object is at (100, 50); the second's x word
            // has 0x20 in its upper byte.
            byte[] layout = { (byte)'J', (byte)'N', (byte)'C', (byte)'L', 0, 0, 2, 0,
                100, 0, 50, 0, 0, 0, 0, 0,
                200, 0x20, 20, 0, 0, 0, 0, 0 };
            BNCL form = Layout(layout);
            Bitmap painted = new Bitmap(form.ClientSize.Width, form.ClientSize.Height);
            form.DrawToBitmap(painted, new Rectangle(Point.Empty, painted.Size));
            // (104, 54) lies inside the first object, which covers x 100 to 107 and y 50 to 57.
            Assert.Equal(Grid(3, 28, 1).ToArgb(), painted.GetPixel(104, 54).ToArgb());
            Assert.Equal(Grid(3, 28, 1).ToArgb(), painted.GetPixel(195, 24).ToArgb());

            // Clicking the first object fills the grid with its position.
            Call(form, "BNCL_MouseUp", null, new MouseEventArgs(MouseButtons.Left, 1, 104, 54, 0));
            PropertyGridEx.PropertyGridEx grid = (PropertyGridEx.PropertyGridEx)Field(form, "propertyGridEx1");
            // Grid items 1 and 2 hold the selected object's X and Y.
            Assert.Equal(100, grid.Item[1].Value);
            Assert.Equal(50, grid.Item[2].Value);
            Assert.False(grid.Item[1].IsReadOnly);

            // A new X typed into the grid is saved.
            Edit(grid, "X Position", "120");
            Call(form, "toolStripButton1_Click_1", null, EventArgs.Empty);
            form.Close();
            layout[8] = 120;
            // Only byte 8, the first object's x, may change, and the second object must be saved
            // unchanged.
            Assert.Equal(layout, File.ReadAllBytes(Path.Combine(dir, "l.bncl")));
        }

        [Fact]
        public void LayoutEditorClicksAtEdgesDeletesAndKeepsCellsInRange()
        {
            byte[] layout = { (byte)'J', (byte)'N', (byte)'C', (byte)'L', 0, 0, 2, 0,
                100, 0, 50, 0, 0, 0, 0, 0,
                100, 0, 100, 0, 0, 0, 0, 0 };
            BNCL form = Layout(layout);
            PropertyGridEx.PropertyGridEx grid = (PropertyGridEx.PropertyGridEx)Field(form, "propertyGridEx1");
            // Just past the first object's last column, then on the second object, which is deleted; a second
            // delete has nothing selected.
            Call(form, "BNCL_MouseUp", null, new MouseEventArgs(MouseButtons.Left, 1, 108, 54, 0));
            Call(form, "BNCL_MouseUp", null, new MouseEventArgs(MouseButtons.Left, 1, 104, 104, 0));
            Call(form, "toolStripButton3_Click", null, EventArgs.Empty);
            Call(form, "toolStripButton3_Click", null, EventArgs.Empty);
            // Item 3 being read-only after two deletes shows that the second delete found nothing
            // selected.
            Assert.True(grid.Item[3].IsReadOnly);

            // The cell file has one cell, so cell 1 is refused.
            Call(form, "BNCL_MouseUp", null, new MouseEventArgs(MouseButtons.Left, 1, 104, 54, 0));
            Edit(grid, "Cell Number", "1");
            // Cell number stays 0 because the cell file has only cell 0.
            Assert.Equal(0, grid.Item[3].Value);
            // Painting after the refused edit must not throw.
            form.DrawToBitmap(new Bitmap(form.ClientSize.Width, form.ClientSize.Height), form.ClientRectangle);
            Call(form, "toolStripButton1_Click_1", null, EventArgs.Empty);
            form.Close();
            layout[6] = 1;
            // The count at offset 6 drops to 1 and the file ends after the first object, 16 bytes
            // in all.
            Assert.Equal(layout.Take(16), File.ReadAllBytes(Path.Combine(dir, "l.bncl")));
        }

        [Fact]
        public void PaletteGridWithoutAHandlerTakesClicksAndFreesOldSwatches()
        {
            nclr_viewer grid = new nclr_viewer() { Colors = new List<Color>(Colors) };
            Control first = grid.Controls[0];
            // Pressing a swatch when no handler is attached must not throw.
            Call(first, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 4, 4, 0));
            grid.Width += 40;
            // Widening rebuilds the swatches, so the old first swatch must be disposed rather than
            // left behind.
            Assert.True(first.IsDisposed);
            Assert.Equal(Colors, grid.getPallete());
        }

        [Fact]
        public void RawPictureIsLaidOutByItsScreen()
        {
            // Two 4 bpp tiles: tile 0 all colour 1, tile 1 colour 2 down its left column.
            byte[] gfx = new byte[64];
            for (int i = 0; i < 32; i++)
                gfx[i] = 0x11;
            for (int row = 0; row < 8; row++)
                gfx[32 + row * 4] = 0x02;
            string g = Path.Combine(dir, "a_ncg.bin"), p = Path.Combine(dir, "a_ncl.bin"), s = Path.Combine(dir, "a_nsc.bin");
            File.WriteAllBytes(g, gfx);
            // Palette colour i is the grey i * 0x421, written as 16 little-endian words.
            File.WriteAllBytes(p, Enumerable.Range(0, 16).SelectMany(i => BitConverter.GetBytes((ushort)(i * 0x421))).ToArray());
            // The map: tile 1 mirrored, then tile 0.
            File.WriteAllBytes(s, new byte[] { 0x01, 0x04, 0x00, 0x00 });

            MKDS_Course_Editor.Pictures.Picture form = new MKDS_Course_Editor.Pictures.Picture(g, p, MKDS_Course_Editor.UI.GraphicsControl.GraphicsType.Raw, s);
            form.Show();
            Application.DoEvents();
            Bitmap shown = (Bitmap)((PictureBox)Field(Field(form, "graphicsControl1"), "pictureBox1")).Image;
            form.Close();
            // The flip moves tile 1's colour-2 column to x 7, so (0, 0) shows colour 0 and (7, 5)
            // shows colour 2, 0x0842.
            Assert.Equal(Convertir.BGR555(0x00, 0x00).ToArgb(), shown.GetPixel(0, 0).ToArgb());
            Assert.Equal(Convertir.BGR555(0x42, 0x08).ToArgb(), shown.GetPixel(7, 5).ToArgb());
            // x 8 is the first column of the second map entry, tile 0, whose colour 1 is 0x0421.
            Assert.Equal(Convertir.BGR555(0x21, 0x04).ToArgb(), shown.GetPixel(8, 0).ToArgb());
        }

        [Fact]
        public void TexelEncoderOutputDecodesToThePicture()
        {
            // Four 4x4 blocks: four colours, two colours with transparent pixels, one colour, and
            // two colours again.
            Bitmap picture = new Bitmap(8, 8);
            for (int y = 0; y < 8; y++)
                for (int x = 0; x < 8; x++)
                {
                    int block = (y / 4) * 2 + x / 4;
                    // Block 0 uses four colours by (x + y) % 4; block 1 is transparent where (x +
                    // y) % 3 is 0 and otherwise Colors[4] or Colors[5]; block 2 is solid; block 3
                    // alternates two colours by x * y.
                    Color c = block == 0 ? Colors[(x + y) % 4] : block == 1 ? ((x + y) % 3 == 0 ? Color.Transparent : Colors[4 + x % 2])
                        : block == 2 ? Colors[3] : Colors[(x * y) % 2];
                    picture.SetPixel(x, y, c);
                }
            System.ComponentModel.BackgroundWorker worker = new System.ComponentModel.BackgroundWorker() { WorkerReportsProgress = true };
            // The texeler is built with 1024 as its palette limit; the next test shows
            // finalPalette reaching exactly that length.
            MKDS_Course_Editor.NSBMD.ImageTexeler texeler = new MKDS_Course_Editor.NSBMD.ImageTexeler(picture, 1024, ref worker, false);

            Bitmap decoded = new Bitmap(8, 8);
            // Decodes the encoder's texel data, block data and palette with the form's own private
            // 4x4 texel decoder into an 8x8 bitmap.
            Call(new TEXS_("unused"), "convert_4x4texel_b", texeler.texdata, 8, 8, texeler.f5data, texeler.finalPalette, decoded);
            for (int y = 0; y < 8; y++)
                for (int x = 0; x < 8; x++)
                {
                    Color c = picture.GetPixel(x, y);
                    // Transparent pixels are compared by alpha alone, since their colour channels
                    // carry no meaning; every other pixel must match exactly.
                    Assert.Equal(c.A == 0 ? 0 : c.ToArgb(), c.A == 0 ? decoded.GetPixel(x, y).A : decoded.GetPixel(x, y).ToArgb());
                }
        }

        [Fact]
        public void TexelBlocksPastThePaletteBudgetTakeTheNearestStoredPalette()
        {
            // 256 plain blocks of distinct colours fill the 1024 colours; then 32 blocks with
            // transparent corners, whose mode has no palette stored, each near a plain block's colour.
            Func<int, Color> plain = i => Color.FromArgb(i % 16 * 16, i / 16 * 16, 128);
            Bitmap picture = new Bitmap(128, 36);
            for (int y = 0; y < 36; y++)
                for (int x = 0; x < 128; x++)
                {
                    int block = y / 4 * 32 + x / 4;
                    // The picture is 32 by 9 blocks, 288 in all. Blocks 256 to 287 reuse a plain
                    // block's red and green with blue 136 instead of 128. For example block 256
                    // picks plain((1792 + 3) % 256), which is plain(3) = (48, 0, 128).
                    Color c = block < 256 ? plain(block) : x % 4 == 0 && y % 4 == 0 ? Color.Transparent : Color.FromArgb(plain((block * 7 + 3) % 256).R, plain((block * 7 + 3) % 256).G, 136);
                    picture.SetPixel(x, y, c);
                }
            System.ComponentModel.BackgroundWorker worker = new System.ComponentModel.BackgroundWorker() { WorkerReportsProgress = true };
            MKDS_Course_Editor.NSBMD.ImageTexeler texeler = new MKDS_Course_Editor.NSBMD.ImageTexeler(picture, 1024, ref worker, false);
            Assert.Equal(1024, texeler.finalPalette.Length);

            Bitmap decoded = new Bitmap(128, 36);
            Call(new TEXS_("unused"), "convert_4x4texel_b", texeler.texdata, 128, 36, texeler.f5data, texeler.finalPalette, decoded);
            for (int y = 0; y < 36; y++)
                for (int x = 0; x < 128; x++)
                {
                    Color c = picture.GetPixel(x, y), d = decoded.GetPixel(x, y);
                    Assert.Equal(c.A, d.A);
                    // Borrowing the nearest stored palette costs at most the blue difference of 8,
                    // so the summed channel error is allowed up to 8, and alpha must match
                    // exactly.
                    Assert.True(c.A == 0 || Math.Abs(c.R - d.R) + Math.Abs(c.G - d.G) + Math.Abs(c.B - d.B) <= 8, x + "," + y);
                }
        }
    }
}
