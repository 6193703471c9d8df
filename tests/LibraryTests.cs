/*
 * Exercises several libraries through xUnit tests: the GlassBar control's mouse and keyboard
 * handling, layout overflow, loading animation and item ownership; DWM value types and per-window
 * event hooks; a COM event provider wired to a hand-built connection point; the NDS ROM and NARC
 * readers, fed byte-exact images built in memory; and UserControl1's painting and design-time
 * mouse handling. Tests that need a live control add it to a form, then ShowUntil shows the form
 * and runs messages until layout is visible. ClickBar and PressControl subclass the controls only
 * to reach their protected input handlers, so input is simulated without a real mouse or keyboard.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices.ComTypes;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using GlassLib;
using SharpNitroLib.NARC;
using SharpNitroLib.NDS;
using SmartControlDesigner;
using VIAShapePluginLib;
using Xunit;

namespace Tests
{
    public class LibraryTests
    {
        /// <summary>
        /// Subclass that makes GlassBar's protected mouse and key handlers callable from the tests.
        /// </summary>
        class ClickBar : GlassBar
        {
            /// <summary>
            /// Sends a left-button down and then up at the same client point, with a click count of
            /// 1, so the bar sees one complete click there.
            /// </summary>
            public void Press(Point at)
            {
                MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, at.X, at.Y, 0);
                OnMouseDown(e);
                OnMouseUp(e);
            }

            // Tab (Shift+Tab going back) and Enter as the form hands them to the bar.
            public bool Tab(bool forward) { return ProcessTabKey(forward); }

            /// <summary>
            /// Sends Return down and up and returns the item that ItemClicked reported, or null if
            /// the event was not raised. The handler is attached only for these two calls, so
            /// presses made later in a test are not recorded into this call's variable. If the
            /// event fires more than once, the last item wins.
            /// </summary>
            public GlassBarItem Enter()
            {
                GlassBarItem hit = null;
                GlassBarItemEventHandler clicked = item => hit = item;
                ItemClicked += clicked;
                OnKeyDown(new KeyEventArgs(Keys.Return));
                OnKeyUp(new KeyEventArgs(Keys.Return));
                ItemClicked -= clicked;
                return hit;
            }
        }

        /// <summary>
        /// Adds a bar to the form with one item per text, each with a 24 by 24 image, and waits
        /// until the last item has been placed. At least one text is needed: with none, the wait
        /// would index item -1.
        /// </summary>
        static ClickBar ShowBar(Form form, bool secondaries, params string[] texts)
        {
            ClickBar bar = new ClickBar { ShowSecondaryCommandButtons = secondaries };
            foreach (string text in texts)
                bar.Items.Add(new GlassBarItem(text, new Bitmap(24, 24)));
            form.Controls.Add(bar);
            // The wait ends once the last item has a positive X, which the tests take to mean the
            // whole row has been laid out.
            ShowUntil(form, () => bar.Items[texts.Length - 1].ClientRectangle.X > 0);
            return bar;
        }

        /// <summary>
        /// Shows the form, then runs pending window messages in rounds of about 10 ms until done
        /// returns true, for at most 200 rounds. Running out of rounds is not an error here; the
        /// caller's asserts decide what a timeout means, and the animation test relies on reaching
        /// it.
        /// </summary>
        static void ShowUntil(Form form, Func<bool> done)
        {
            form.Show();
            for (int i = 0; i < 200 && !done(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        [Fact]
        public void GlassBarReportsTheClickedItem()
        {
            using (Form form = new Form { ClientSize = new Size(480, 200) })
            {
                ClickBar bar = new ClickBar();
                GlassBarItem open = new GlassBarItem("Open", new Bitmap(24, 24));
                GlassBarItem save = new GlassBarItem("Save", new Bitmap(24, 24));
                bar.Items.AddRange(new[] { open, save });
                List<GlassBarItem> clicked = new List<GlassBarItem>();
                bar.ItemClicked += item => clicked.Add(item);
                form.Controls.Add(bar);
                // Both items' bounds are read only after Save has a positive X.
                ShowUntil(form, () => save.ClientRectangle.X > 0);

                Rectangle r = save.ClientRectangle;
                Assert.True(r.X >= open.ClientRectangle.Right, "items are laid out left to right");
                // Aims at the middle of Save: for a rectangle at X 45 with width 40, the X is 45 +
                // 20 = 65, and Y is found the same way.
                Point center = new Point(r.X + r.Width / 2, r.Y + r.Height / 2);
                // The real cursor is moved to the same point, converted to screen coordinates,
                // before the simulated press.
                Cursor.Position = bar.PointToScreen(center);
                bar.Press(center);
                Assert.Equal(new[] { save }, clicked);
            }
        }

        [Fact]
        public void GlassBarTabVisitsTheMainButtonAndEachItemOnce()
        {
            using (Form form = new Form { ClientSize = new Size(480, 200) })
            {
                ClickBar bar = ShowBar(form, false, "A", "B", "C", "D");
                List<GlassBarItem> visited = new List<GlassBarItem>();
                // Tab(true) returns false once focus moves past the bar's last stop, which ends
                // the loop. Each stop reached is activated with Enter, and what it reports is
                // recorded.
                while (bar.Tab(true))
                    visited.Add(bar.Enter());
                // Four items plus the main button make five distinct entries, so a stop that is
                // visited twice or skipped fails here.
                Assert.Equal(5, visited.Distinct().Count());
                // Of the recorded entries, those that are items of the bar must appear in Items
                // order, A to D.
                Assert.Equal(bar.Items.Cast<GlassBarItem>(), visited.Where(i => bar.Items.IndexOf(i) >= 0));
            }
        }

        [Fact]
        public void GlassBarTabGoesOnWhenAnItemOnTheLeftIsDisabled()
        {
            using (Form form = new Form { ClientSize = new Size(480, 200) })
            {
                // Secondary command buttons are shown here. The asserts fix the Shift+Tab order
                // from the start: the first press reaches E and the second reaches D.
                ClickBar bar = ShowBar(form, true, "A", "B", "C", "D", "E");
                bar.Tab(false);
                bar.Tab(false);
                Assert.Same(bar.Items[3], bar.Enter());
                // The next key comes before the bar is laid out again.
                bar.Items[0].Enabled = false;
                // With A disabled, a forward Tab from D must still return true and land on E, even
                // though the layout has not been redone.
                Assert.True(bar.Tab(true));
                Assert.Same(bar.Items[4], bar.Enter());
            }
        }

        [Fact]
        public void GlassBarShiftTabLeavesAnItemPushedIntoOverflow()
        {
            using (Form form = new Form { ClientSize = new Size(480, 200) })
            {
                // Items are 40 wide with a 1 pixel separator; the rest of the bar and its margins
                // take 163, so 300 leaves room for three of the five.
                ClickBar bar = ShowBar(form, true, "A", "B", "C", "D", "E");
                // After MinimumButtons is set to 0 and a Shift+Tab focuses E, the form is narrowed
                // so that E no longer fits.
                bar.MinimumButtons = 0;
                bar.Tab(false);
                Assert.Same(bar.Items[4], bar.Enter());
                int x = bar.Items[0].ClientRectangle.X;
                // 300 minus 163 leaves 137 pixels. Three items at 41 each use 123; a fourth would
                // need 164, so D and E leave the row.
                form.ClientSize = new Size(300, 200);
                // A change in item 0's X is taken as the sign that the narrower layout has been
                // applied.
                ShowUntil(form, () => bar.Items[0].ClientRectangle.X != x);
                // Shift+Tab from E, now out of the row, must step to C, the last item still shown.
                Assert.True(bar.Tab(false));
                Assert.Same(bar.Items[2], bar.Enter());
            }
        }

        [Fact]
        public void GlassBarLoadingAnimationTurnedOnAgainKeepsRunning()
        {
            using (Form form = new Form { ClientSize = new Size(480, 200) })
            {
                ClickBar bar = ShowBar(form, true, "A", "B");
                // On, off and on again in immediate succession, with no messages run between the
                // calls.
                bar.LoadingAnimationEnabled = true;
                bar.LoadingAnimationEnabled = false;
                bar.LoadingAnimationEnabled = true;
                // Waits up to the full 200 rounds for the animation to switch itself off. The test
                // passes only if that wait times out with the property still true.
                ShowUntil(form, () => !bar.LoadingAnimationEnabled);
                Assert.True(bar.LoadingAnimationEnabled);
            }
        }

        [Fact]
        public void GlassBarItemSetThroughTheIndexerMovesTheOwner()
        {
            GlassBar bar = new GlassBar();
            GlassBarItem old = new GlassBarItem("Old", new Bitmap(24, 24));
            GlassBarItem item = new GlassBarItem("New", new Bitmap(24, 24));
            bar.Items.Add(old);
            // Replacing slot 0 through the indexer must give ownership to the new item and clear
            // it on the item removed.
            bar.Items[0] = item;
            Assert.Same(bar, item.Owner);
            Assert.Null(old.Owner);
        }

        [Fact]
        public void DwmValuesHashAndClearAsTheyCompare()
        {
            // A separately built value with the same arguments must be found in the set, which
            // needs equal values to give equal hash codes.
            HashSet<DwmColorization> colors = new HashSet<DwmColorization> { new DwmColorization(0x89FFFFFF, false) };
            Assert.Contains(new DwmColorization(0x89FFFFFF, false), colors);

            DwmMargins margins = DwmMargins.EntireWindow;
            margins.IsEntireWindow = false;
            Assert.Equal(DwmMargins.None, margins);
        }

        [Fact]
        public void DwmEventsForAWindowHandleHookIt()
        {
            using (Form form = new Form())
            {
                // Reading form.Handle creates the window. The events object for that handle must
                // report Handled after AddHandlers, and the handlers are removed before the form
                // is disposed.
                GlassLib.DwmHelpers.EventsAttributes events = Dwm.Events[form.Handle];
                events.AddHandlers();
                Assert.True(events.Handled);
                events.RemoveHandlers();
            }
        }

        // The plug-in server's part: one connection point that calls OnEvent on its advised sinks.
        class EventSource : IConnectionPointContainer, IConnectionPoint
        {
            /// <summary>
            /// Advised sinks, keyed by their cookie.
            /// </summary>
            public readonly Dictionary<int, _VIAShapePluginEventsInterface> Sinks = new Dictionary<int, _VIAShapePluginEventsInterface>();

            public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP)
            {
                // Only the events interface's GUID is answered, with this object acting as the
                // single connection point; any other GUID gets null.
                ppCP = riid == typeof(_VIAShapePluginEventsInterface).GUID ? this : null;
            }

            public void Advise(object pUnkSink, out int pdwCookie)
            {
                // Each cookie is the current sink count plus 100, so the first two advises get 100
                // and 101.
                pdwCookie = Sinks.Count + 100;
                Sinks.Add(pdwCookie, (_VIAShapePluginEventsInterface)pUnkSink);
            }

            public void Unadvise(int dwCookie) { Sinks.Remove(dwCookie); }
            /// <summary>
            /// Iterates over a copy of the sinks, so a sink that unadvises while it is being called
            /// does not change the dictionary during the loop.
            /// </summary>
            public void Fire() { foreach (var sink in Sinks.Values.ToList()) sink.OnEvent(); }
            public void GetConnectionInterface(out Guid pIID) { throw new NotSupportedException(); }
            public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC) { throw new NotSupportedException(); }
            public void EnumConnections(out IEnumConnections ppEnum) { throw new NotSupportedException(); }
            public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum) { throw new NotSupportedException(); }
        }

        [Fact]
        public void VIAShapeEventReachesAdvisedHandlersOnly()
        {
            EventSource source = new EventSource();
            // The provider works against this in-process container only; no COM server is
            // involved.
            _VIAShapePluginEventsInterface_EventProvider provider = new _VIAShapePluginEventsInterface_EventProvider(source);
            int first = 0, second = 0;
            _VIAShapePluginEventsInterface_OnEventEventHandler one = () => first++;
            provider.add_OnEvent(one);
            provider.add_OnEvent(() => second++);
            source.Fire();
            // Removing the first handler must unadvise only its own sink. After the second Fire,
            // first stays at 1 while second reaches 2, and one sink remains.
            provider.remove_OnEvent(one);
            source.Fire();
            Assert.Equal(1, first);
            Assert.Equal(2, second);
            Assert.Single(source.Sinks);
        }

        [Fact]
        public void VIAShapeProviderUnadvisesItsHandlersWhenDisposed()
        {
            EventSource source = new EventSource();
            _VIAShapePluginEventsInterface_EventProvider provider = new _VIAShapePluginEventsInterface_EventProvider(source);
            int calls = 0;
            provider.add_OnEvent(() => calls++);
            provider.add_OnEvent(() => calls++);
            // Disposing must unadvise every sink the provider added, so the later Fire calls
            // nothing and the dictionary ends up empty.
            provider.Dispose();
            source.Fire();
            Assert.Equal(0, calls);
            Assert.Empty(source.Sinks);
        }

        [Fact]
        public void NDSRomListsFilesAndReadsTheirData()
        {
            // Root: subdirectory "d" (0xF001) before file "a.bin"; "d" holds "b.bin". File IDs
            // belong to files only: a.bin is 0, b.bin is 1.
            byte[] root = Bytes(0x81, 'd', 0x01, 0xF0, 5, "a.bin", 0);
            // In a subtable, a length byte with 0x80 set (0x81) starts a directory entry with a
            // one-character name, followed by its ID low byte first. A plain length (5) starts a
            // file name, and a 0 byte ends the subtable.
            byte[] sub = Bytes(5, "b.bin", 0);
            MemoryStream fnt = new MemoryStream();
            BinaryWriter w = new BinaryWriter(fnt);
            // The main table has one 8-byte entry per directory: subtable offset, first file ID,
            // then the directory count for the root. The root's subtable starts at 16, right after
            // both entries.
            w.Write(16u); w.Write((ushort)0); w.Write((ushort)2);
            // The entry for directory 0xF001: its subtable follows the root's, its first file ID
            // is 1, and its parent is the root, 0xF000.
            w.Write(16u + (uint)root.Length); w.Write((ushort)1); w.Write((ushort)0xF000);
            w.Write(root); w.Write(sub);
            byte[][] files = { Encoding.ASCII.GetBytes("first"), Encoding.ASCII.GetBytes("second!") };

            MemoryStream rom = new MemoryStream();
            w = new BinaryWriter(rom);
            // A 12-byte title padded with zeros, then the game code at offset 12.
            w.Write(Encoding.ASCII.GetBytes("TITLE\0\0\0\0\0\0\0ABCD"));
            // The FNT goes at 0x200, the FAT right after it, and the file data right after the
            // FAT's two 8-byte entries.
            uint fntOffset = 0x200, fatOffset = fntOffset + (uint)fnt.Length, data = fatOffset + 16;
            // Header offset 0x40 holds the FNT offset and size, then the FAT offset and size.
            rom.Position = 0x40;
            w.Write(fntOffset); w.Write((uint)fnt.Length); w.Write(fatOffset); w.Write(16u);
            rom.Position = fntOffset;
            w.Write(fnt.ToArray());
            // FAT entries are start and end offsets: "first" spans data to data + 5, and "second!"
            // spans data + 5 to data + 12. The writer is already at fatOffset because the FNT was
            // written starting at fntOffset.
            w.Write(data); w.Write(data + 5); w.Write(data + 5); w.Write(data + 12);
            w.Write(files[0]); w.Write(files[1]);
            rom.Position = 0;

            NDSRom nds = new NDSRom(rom);
            Assert.Equal("ABCD", nds.Header.Gamecode);
            // Names come back as full paths from the root, so b.bin is listed under /d/.
            Assert.Equal(new[] { "/a.bin", "/d/b.bin" }, nds.Filenames.OrderBy(n => n));
            Assert.Equal(files[0], nds.GetFileData("/a.bin"));
            Assert.Equal(files[1], nds.GetFileData("/d/b.bin"));
        }

        [Fact]
        public void NARCReaderReturnsEachEntrysData()
        {
            byte[][] entries = { Encoding.ASCII.GetBytes("hello"), new byte[0], Encoding.ASCII.GetBytes("world") };
            MemoryStream fatb = new MemoryStream(), img = new MemoryStream();
            BinaryWriter w = new BinaryWriter(fatb);
            w.Write((uint)entries.Length);
            foreach (byte[] e in entries)
            {
                // Each entry is a start and end offset into the image section: hello runs 0 to 5,
                // the empty entry 5 to 5, and world 5 to 10.
                w.Write((uint)img.Position); w.Write((uint)(img.Position + e.Length));
                img.Write(e, 0, e.Length);
            }

            MemoryStream narc = new MemoryStream();
            w = new BinaryWriter(narc);
            // NARC header: magic, byte-order mark 0xFFFE, version 0x100, total size left at 0,
            // header size 16 and three sections.
            w.Write(NitroFileType.NARC); w.Write((ushort)0xFFFE); w.Write((ushort)0x100); w.Write(0u); w.Write((ushort)16); w.Write((ushort)3);
            // Sections in order: the allocation table, a minimal name table (offset 4, first file
            // 0, one directory, no names) and the file image.
            foreach (var frame in new[] { ("BTAF", fatb.ToArray()), ("BTNF", Bytes(4, 0, 0, 0, 0, 0, 1, 0)), ("GMIF", img.ToArray()) })
            {
                // Each section is its magic, then its size including this 8-byte heading, then its
                // body.
                w.Write(Encoding.ASCII.GetBytes(frame.Item1)); w.Write((uint)frame.Item2.Length + 8); w.Write(frame.Item2);
            }
            narc.Position = 0;

            NARC read = new NARCReader(narc).Read();
            Assert.Equal(3, read.FileCount);
            // Every index, the empty entry included, must return exactly the bytes written for it.
            for (uint i = 0; i < entries.Length; i++)
                Assert.Equal(entries[i], read.GetFileData(i));
        }

        [Fact]
        public void UserControl1PaintsItemsLowestZOrderOnTop()
        {
            Bitmap red = new Bitmap(40, 40);
            using (Graphics g = Graphics.FromImage(red))
                g.Clear(Color.Red);
            using (Form form = new Form { ClientSize = new Size(304, 288) })
            {
                UserControl1 control = new UserControl1 { Dock = DockStyle.Fill };
                // The red image covers 20 to 60 and the blue rectangle 40 to 140, so they overlap
                // from 40 to 60.
                control.Images.Add(new ImageItem { Image = red, Bounds = new Rectangle(20, 20, 40, 40), ZOrder = 1 });
                control.Rects.Add(new RectItem { Color = Color.Blue, Bounds = new Rectangle(40, 40, 100, 100), ZOrder = 2 });
                form.Controls.Add(control);
                ShowUntil(form, () => form.Visible && control.IsHandleCreated);

                Bitmap shot = new Bitmap(control.Width, control.Height);
                control.DrawToBitmap(shot, new Rectangle(Point.Empty, shot.Size));
                // At (50, 50) both items overlap, and red, with the lower ZOrder, must win. (100,
                // 100) is inside the blue rectangle only, and (2, 100) is outside both, where the
                // background must be black.
                Assert.Equal(Color.Red.ToArgb(), shot.GetPixel(50, 50).ToArgb());
                Assert.Equal(Color.Blue.ToArgb(), shot.GetPixel(100, 100).ToArgb());
                Assert.Equal(Color.Black.ToArgb(), shot.GetPixel(2, 100).ToArgb());
            }
        }

        public class PressControl : UserControl1
        {
            public void Press(bool down, int x, int y)
            {
                MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
                // Under Mono selecting an item in the designer and the designer's SetCursor throw
                // after the state this test looks at is set; the exceptions are let pass.
                try
                {
                    if (down) OnMouseDown(e); else OnMouseUp(e);
                }
                catch (InvalidCastException) { }
                catch (EntryPointNotFoundException) { }
            }
        }

        [Fact]
        public void DesignerClickOnTheSelectedItemKeepsItsBounds()
        {
            using (DesignSurface surface = new DesignSurface())
            {
                // Loading with a Form root gives the surface a designer host. Creating the control
                // through that host sites it on the surface.
                surface.BeginLoad(typeof(Form));
                IDesignerHost host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                PressControl control = (PressControl)host.CreateComponent(typeof(PressControl));
                ((Form)host.RootComponent).Controls.Add(control);
                RectItem rect = new RectItem { Bounds = new Rectangle(20, 20, 40, 40) };
                control.Rects.Add(rect);
                // The first press and release land on the rectangle, with no movement in between.
                control.Press(true, 30, 30);
                control.Press(false, 30, 30);
                // Moved elsewhere (as by the property grid), then pressed and released without a drag.
                rect.Bounds = new Rectangle(100, 100, 40, 40);
                control.Press(true, 110, 110);
                control.Press(false, 110, 110);
                // A press and release at the same point must neither drag nor reset the rectangle,
                // so its bounds stay as last set.
                Assert.Equal(new Rectangle(100, 100, 40, 40), rect.Bounds);
            }
        }

        /// <summary>
        /// Builds a byte array from mixed parts. Strings add their ASCII bytes, and everything else
        /// goes through Convert.ToByte, so a char such as 'd' adds its code and a number outside 0
        /// to 255 throws OverflowException.
        /// </summary>
        static byte[] Bytes(params object[] parts)
        {
            List<byte> bytes = new List<byte>();
            foreach (object p in parts)
            {
                if (p is string s) bytes.AddRange(Encoding.ASCII.GetBytes(s));
                else bytes.Add(Convert.ToByte(p));
            }
            return bytes.ToArray();
        }
    }
}
