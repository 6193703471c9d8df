/*
 * Exercises the editor's sound code end to end. Helpers build inputs in fresh temporary paths:
 * sine WAVs through NAudio, a small MIDI, and hand-packed SWAR, SSAR, SDAT, BAA and CWAV bytes.
 * Each test runs them through the converters, readers or MusicPlayer, then compares bytes, samples
 * or event lists with what went in. Six of the tests also open the matching viewer form through
 * Show and check the list or tree it fills. Layouts are packed little-endian by Bytes and Nitro,
 * with every offset worked out by hand from the sizes before it; the BAA tests then flip their
 * ints to big-endian.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using MKDS_Course_Editor;
using MKDS_Course_Editor.Players;
using NAudio.Midi;
using NAudio.Wave;
using Xunit;

namespace Tests
{
    public class SoundTests
    {
        /// <summary>
        /// Returns a unique path in the temp folder ending in the given extension, which may be
        /// empty; no file is created here.
        /// </summary>
        static string Temp(string ext)
        {
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ext);
        }

        /// <summary>A WAV of a sine per channel, written by NAudio.</summary>
        static string Wav(int bits, int channels, int samples)
        {
            // Channel c carries a sine stepping 0.05 * (c + 1) per sample at amplitude 12000,
            // interleaved frame by frame at 22050 Hz.
            string path = Temp(".wav");
            using (WaveFileWriter w = new WaveFileWriter(path, new WaveFormat(22050, bits, channels)))
                for (int i = 0; i < samples; i++)
                    for (int c = 0; c < channels; c++)
                    {
                        short s = (short)(12000 * Math.Sin(i * (c + 1) * 0.05));
                        // 8-bit WAV is unsigned, so the top byte of the 16-bit value is offset by
                        // 128: i = 10, c = 0 gives 5753, then 22 + 128 = 150. 16-bit goes through
                        // WriteSample as a float in [-1, 1).
                        if (bits == 8) w.WriteByte((byte)((s >> 8) + 128)); else w.WriteSample(s / 32768f);
                    }
            return path;
        }

        /// <summary>
        /// With tolerance 0 the bytes must match exactly. Otherwise each little-endian 16-bit
        /// sample may differ by at most tolerance, which only suits 16-bit data.
        /// </summary>
        static void AssertClose(byte[] expected, byte[] actual, int tolerance)
        {
            Assert.Equal(expected.Length, actual.Length);
            if (tolerance == 0) { Assert.Equal(expected, actual); return; }
            for (int i = 0; i < expected.Length / 2; i++)
                Assert.InRange(BitConverter.ToInt16(actual, i * 2) - BitConverter.ToInt16(expected, i * 2), -tolerance, tolerance);
        }

        static void Show(Form form)
        {
            // Shows the form without blocking and pumps pending messages, so its load and layout
            // handlers have run before the caller reads its controls.
            form.Show();
            Application.DoEvents();
        }

        /// <summary>
        /// Type selects the SWAV encoding in the order the form names them (0 PCM8, 1 PCM16, 2
        /// IMA-ADPCM). Both PCM cases must come back bit-exact; the lossy ADPCM case may drift by
        /// up to 300 per sample.
        /// </summary>
        [Theory]
        [InlineData(8, 0, 0)]
        [InlineData(16, 1, 0)]
        [InlineData(16, 2, 300)]
        public void WavToSwavToWav(int bits, int type, int tolerance)
        {
            string wav = Wav(bits, 1, 800), swav = Temp(".swav"), back = Temp(".wav");
            // Going through a file in both directions puts the SWAV writer and reader on the path,
            // not only the converters.
            SDAT.SWAV.Write(SDAT.SWAV.ConvertToSWAV(SDAT.WAV.Read(wav), type), swav);
            SDAT.WAV.EscribirArchivo(SDAT.SWAV.ConvertirAWAV(SDAT.SWAV.LeerArchivo(swav)), back);
            AssertClose(SDAT.WAV.Read(wav).data, SDAT.WAV.Read(back).data, tolerance);

            swav form = new swav(swav);
            Show(form);
            Assert.Equal(new[] { "PCM8", "PCM16", "IMA-ADPCM" }[type], ((ListView)form.Controls[0]).Items[0].SubItems[1].Text);
            form.Close();
        }

        [Theory]
        [InlineData(8)]
        [InlineData(16)]
        public void WavToStrmToWav(int bits)
        {
            // A stereo source of 1500 frames; STRM conversion must return the samples unchanged at
            // both bit depths.
            string wav = Wav(bits, 2, 1500), strm = Temp(".strm"), back = Temp(".wav");
            SDAT.STRM.Write(SDAT.STRM.ConvertToSTRM(SDAT.WAV.Read(wav)), strm);
            SDAT.WAV.EscribirArchivo(SDAT.STRM.ConvertirAWAV(SDAT.STRM.LeerArchivo(strm)), back);
            Assert.Equal(SDAT.WAV.Read(wav).data, SDAT.WAV.Read(back).data);

            strm form = new strm(strm);
            Show(form);
            // Row seven's value matches the 1500 samples per channel written above.
            Assert.Equal("1500", ((ListView)form.Controls[0]).Items[6].SubItems[1].Text);
            form.Close();
        }

        /// <summary>A SWAR of the given SWAV files (their wave info and data).</summary>
        static byte[] Swar(params string[] swavs)
        {
            MemoryStream m = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(m);
            // Header: magic, byte-order mark and version, a size patched at the end, then header
            // size 0x10 and block count 1 packed as one int.
            bw.Write(Encoding.ASCII.GetBytes("SWAR"));
            bw.Write(0x0100FEFF);
            bw.Write(0);
            bw.Write(0x00010010);
            bw.Write(Encoding.ASCII.GetBytes("DATA"));
            bw.Write(0);
            bw.Write(new byte[32]);
            bw.Write(swavs.Length);
            // Wave data starts after the 0x10 header, the DATA tag and size, 32 reserved bytes,
            // the count and one offset per wave: 0x38 + 4 + 4n, so 0x44 for two waves.
            int offset = 0x3C + swavs.Length * 4;
            // Skipping 0x18 drops each SWAV's 0x10-byte file header plus the 8-byte tag and size
            // before its wave info.
            List<byte[]> waves = swavs.Select(s => File.ReadAllBytes(s).Skip(0x18).ToArray()).ToList();
            foreach (byte[] w in waves) { bw.Write(offset); offset += w.Length; }
            foreach (byte[] w in waves) bw.Write(w);
            // Patches the total size at 8 and the DATA size at 0x14, which counts everything after
            // the 0x10 header. With no waves these are 0x3C and 0x2C.
            bw.Seek(8, SeekOrigin.Begin);
            bw.Write((int)m.Length);
            bw.Seek(0x14, SeekOrigin.Begin);
            bw.Write((int)m.Length - 0x10);
            return m.ToArray();
        }

        [Fact]
        public void SwarSplitsIntoSwavs()
        {
            // Two SWAVs that differ in encoding and channel count are packed into one SWAR and
            // split again. Each part must re-serialise byte for byte as the file it came from.
            string a = Temp(".swav"), b = Temp(".swav"), swar = Temp(".swar");
            SDAT.SWAV.Write(SDAT.SWAV.ConvertToSWAV(SDAT.WAV.Read(Wav(16, 1, 400)), 1), a);
            SDAT.SWAV.Write(SDAT.SWAV.ConvertToSWAV(SDAT.WAV.Read(Wav(8, 2, 96)), 0), b);
            File.WriteAllBytes(swar, Swar(a, b));

            SDAT.SWAV.ArchivoSWAV[] swavs = SDAT.SWAR.ConvertirASWAV(SDAT.SWAR.LeerArchivo(swar));
            Assert.Equal(2, swavs.Length);
            string out0 = Temp(""), out1 = Temp("");
            SDAT.SWAV.EscribirArchivo(swavs[0], out0);
            SDAT.SWAV.EscribirArchivo(swavs[1], out1);
            Assert.Equal(File.ReadAllBytes(a), File.ReadAllBytes(out0));
            Assert.Equal(File.ReadAllBytes(b), File.ReadAllBytes(out1));

            swar form = new swar(swar);
            Show(form);
            ListBox list = form.Controls.OfType<ListBox>().Single();
            // Entries are named by two-digit index in archive order.
            Assert.Equal(new object[] { "SWAV00", "SWAV01" }, list.Items.Cast<object>().ToArray());
            form.Close();
        }

        /// <summary>A MIDI (96 ticks a quarter): tempo 150 on its own track; 60 and 64 on channel 1, 67 on channel 2.</summary>
        static string Midi()
        {
            // Format 1 at 96 ticks a quarter. 400000 microseconds a quarter is 60,000,000 /
            // 400,000 = 150 beats a minute.
            MidiEventCollection events = new MidiEventCollection(1, 96);
            events.AddTrack(new List<MidiEvent> { new TempoEvent(400000, 0), new MetaEvent(MetaEventType.EndTrack, 0, 0) });
            // Arguments are absolute time, channel, key, velocity and length. The releases land at
            // 96 for 60, 48 + 48 = 96 for 67, and 192 for 64; the track below lists events in that
            // time order.
            NoteOnEvent n1 = new NoteOnEvent(0, 1, 60, 100, 96), n2 = new NoteOnEvent(96, 1, 64, 90, 96), n3 = new NoteOnEvent(48, 2, 67, 80, 48);
            events.AddTrack(new List<MidiEvent> { new PatchChangeEvent(0, 1, 5), n1, n3, n1.OffEvent, n2, n3.OffEvent, n2.OffEvent, new MetaEvent(MetaEventType.EndTrack, 0, 192) });
            string path = Temp(".mid");
            MidiFile.Export(path, events);
            return path;
        }

        static bool NoteOn(MusicPlayer.MidiEvent e)
        {
            // The status sits in the low byte, the key in bits 8 to 15 and the velocity above
            // them. A 0x9n status with velocity 0 counts as a release, not a note-on.
            return (e.Message & 0xF0) == 0x90 && (e.Message >> 16) != 0;
        }

        static int Key(MusicPlayer.MidiEvent e)
        {
            return (int)(e.Message >> 8) & 0x7F;
        }

        [Fact]
        public void MidiBecomesSseqThatPlaysItsNotesInOrder()
        {
            string sseqPath = Temp(".sseq");
            // The expected ticks are the MIDI ones halved (48 becomes 24, 96 becomes 48). MIDI
            // channel 1 lands on track 0 and channel 2 on track 1.
            new sseq().midiToSSEQ(Midi(), sseqPath);

            MusicPlayer player = new MusicPlayer();
            player.LoadSSEQ(File.ReadAllBytes(sseqPath));
            MusicPlayer.MidiEvent[] notes = player.Events.Where(e => NoteOn(e)).ToArray();
            Assert.Equal(new[] { 60, 67, 64 }, notes.Select(e => Key(e)));
            Assert.Equal(new[] { 0, 24, 48 }, notes.Select(e => e.Tick));
            Assert.Equal(new[] { 0, 1, 0 }, notes.Select(e => e.Track));
            // The first event with an empty message carries the tempo, 150 from the MIDI's tempo
            // track.
            Assert.Equal(150, player.Events.First(e => e.Message == 0).Tempo);
            // Program 5 on the first channel shows as status 0xC0 with the program in the first
            // data byte, at tick 0.
            Assert.Contains(player.Events, e => e.Message == 0xC0 + (5 << 8) && e.Tick == 0);
            // Key 64's only event that is not a note-on is its release, at MIDI tick 192 halved.
            Assert.Equal(96, player.Events.Single(e => Key(e) == 64 && !NoteOn(e)).Tick);

            sseq form = new sseq(sseqPath, player);
            Show(form);
            // The viewer lists one row per player event. After playing and closing, the bytes it
            // hands back must still equal the file.
            Assert.Equal(player.Events.Count, ((ListView)form.Controls[0]).Items.Count);
            player.Play();
            form.Close();
            Assert.Equal(File.ReadAllBytes(sseqPath), form.getBytes());
        }
    
        [Fact]
        public void PlayerFollowsCallsLoopsAndEndsOnTheLoopBack()
        {
            // Load reads this raw sequence from offset 0. The expected events are key 62 at tick
            // 0, then key 60 at ticks 5 and 15, and no further note-ons once the loop comes back
            // round.
            byte[] data = { 0xC7, 1, 0x95, 16, 0, 0, 0xD4, 2, 60, 100, 10, 0xFC, 0x94, 0, 0, 0, 62, 100, 5, 0xFD };
            MusicPlayer player = new MusicPlayer();
            player.Load(data, 0);
            MusicPlayer.MidiEvent[] notes = player.Events.Where(e => NoteOn(e)).ToArray();
            Assert.Equal(new[] { 62, 60, 60 }, notes.Select(e => Key(e)));
            Assert.Equal(new[] { 0, 5, 15 }, notes.Select(e => e.Tick));
        }

        /// <summary>A Nitro file header and one block per (magic, contents), each block's size in its header.</summary>
        static byte[] Nitro(string magic, params object[] blocks)
        {
            MemoryStream m = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(m);
            bw.Write(Encoding.ASCII.GetBytes(magic));
            bw.Write(0x0100FEFF);
            bw.Write(0);
            bw.Write((short)0x10);
            // Arguments alternate tag and contents, so half their count is the block count.
            bw.Write((short)(blocks.Length / 2));
            for (int i = 0; i < blocks.Length; i += 2)
            {
                byte[] b = (byte[])blocks[i + 1];
                bw.Write(Encoding.ASCII.GetBytes((string)blocks[i]));
                // Each block's size counts its own 8-byte tag and size along with the contents.
                bw.Write(b.Length + 8);
                bw.Write(b);
            }
            bw.Seek(8, SeekOrigin.Begin);
            bw.Write((int)m.Length);
            return m.ToArray();
        }

        static byte[] Bytes(params object[] values)
        {
            // Packs values little-endian by runtime type. Integer literals take 4 bytes, so shorts
            // and bytes need casts. Strings go in as raw ASCII without BinaryWriter's length
            // prefix, and anything else must be a byte array or the cast throws.
            MemoryStream m = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(m);
            foreach (object v in values)
                if (v is int) bw.Write((int)v);
                else if (v is short) bw.Write((short)v);
                else if (v is byte) bw.Write((byte)v);
                else if (v is string) bw.Write(Encoding.ASCII.GetBytes((string)v));
                else bw.Write((byte[])v);
            return m.ToArray();
        }

        [Fact]
        public void SdatBrowserListsItsEntriesAndPlaysASequenceOfItsArchive()
        {
            string sseqPath = Temp(".sseq");
            new sseq().midiToSSEQ(Midi(), sseqPath);
            // 0x2C equals the position just past the archive's 12-byte record (0x10 header, 8-byte
            // block header, two ints), where the four trailing bytes sit. Playing its one entry
            // must give a single note, key 72.
            byte[] ssar = Nitro("SSAR", "DATA", Bytes(0x2C, 1, 0, (short)0, (byte)100, (byte)64, (byte)64, (byte)0, (short)0, (byte)72, (byte)100, (byte)48, (byte)0xFF));
            // FAT order fixes the file indices: 0 the sequence, 1 the archive, 2 sixteen zero
            // bytes, 3 an empty SWAR, 4 eight zero bytes.
            byte[][] files = { File.ReadAllBytes(sseqPath), ssar, new byte[16], Swar(), new byte[8] };

            string names = "SEQ_A\0ARC_A\0SUB_A\0BANK_A\0WAVE_A\0STRM_A\0\0\0";
            int[] n = new int[6];
            // Name offsets count from the SYMB tag and start at 0x78, giving 0x78, 0x7E, 0x84,
            // 0x8A, 0x91 and 0x98.
            for (int i = 0, at = 0x78; i < 6; at += names.Split('\0')[i].Length + 1, i++) n[i] = at;
            // Lists begin at 0x40, past the 8-byte block header, 32 bytes of offsets and 24
            // reserved. Each offset points at the next list: sequence 0x40, archive 0x48 with its
            // sub-list at 0x54, bank 0x5C, wave archive 0x64, one empty list at 0x6C shared by
            // three kinds, streams 0x70.
            byte[] symb = Bytes(0x40, 0x48, 0x5C, 0x64, 0x6C, 0x6C, 0x6C, 0x70, new byte[24], 1, n[0], 1, n[1], 0x54, 1, n[2], 1, n[3], 1, n[4], 0, 1, n[5], names);
            // INFO uses the same shape, but its lists point at records at 0x6C, 0x78, 0x7C, 0x88
            // and 0x8C. The records' leading shorts, 0 to 4, follow the FAT order.
            byte[] info = Bytes(0x40, 0x48, 0x50, 0x58, 0x60, 0x60, 0x60, 0x64, new byte[24], 1, 0x6C, 1, 0x78, 1, 0x7C, 1, 0x88, 0, 1, 0x8C,
                (short)0, (short)0, (short)0, (byte)100, (byte)64, (byte)64, (byte)0, (short)0, (short)1, (short)0,
                (short)2, (short)0, (short)3, (short)-1, (short)-1, (short)-1, (short)3, (short)0, (short)4, (short)0, (byte)100, (byte)64, (byte)0, new byte[5]);
            // Blocks follow the 0x40 header back to back. FAT takes 12 bytes plus 16 per file and
            // the FILE header takes 16, after which at2 walks the file positions.
            int symbAt = 0x40, infoAt = symbAt + symb.Length + 8, fatAt = infoAt + info.Length + 8, fileAt = fatAt + 12 + files.Length * 16, at2 = fileAt + 16;
            List<object> fat = new List<object> { "FAT ", 12 + files.Length * 16, files.Length };
            // Each entry holds an absolute position and the unpadded length. Positions advance by
            // the length rounded up to 4, so a 10-byte file would take 12.
            foreach (byte[] f in files) { fat.AddRange(new object[] { at2, f.Length, 0, 0 }); at2 += (f.Length + 3) / 4 * 4; }
            // Header: total size at the padded end, offset and size of SYMB, INFO, FAT and FILE,
            // then 16 reserved bytes, 0x40 in all.
            List<object> all = new List<object> { "SDAT", 0x0100FEFF, at2, (short)0x40, (short)4, symbAt, symb.Length + 8, infoAt, info.Length + 8, fatAt, 12 + files.Length * 16, fileAt, at2 - fileAt, new byte[16],
                "SYMB", symb.Length + 8, symb, "INFO", info.Length + 8, info };
            all.AddRange(fat);
            all.AddRange(new object[] { "FILE", at2 - fileAt, files.Length, 0 });
            // Padding matches the rounding used for the FAT positions.
            foreach (byte[] f in files) all.Add(f.Concat(new byte[(4 - f.Length % 4) % 4]).ToArray());

            MusicPlayer player = new MusicPlayer();
            sdat_ form = new sdat_(Bytes(all.ToArray()), "test.sdat", player);
            Show(form);
            TreeView tree = form.Controls.OfType<TreeView>().Single();
            // Kinds with an empty list get no root node; each root lists its entries by name.
            Assert.Equal(new[] { "Sequences/SEQ_A", "Sequence Archives/ARC_A", "Banks/BANK_A", "Wave Archives/WAVE_A", "Streams/STRM_A" },
                tree.Nodes.Cast<TreeNode>().Select(r => r.Text + "/" + string.Join(",", r.Nodes.Cast<TreeNode>().Select(c => c.Text))));
            // Selects ARC_A's sub-sequence and presses the first tool button, which plays it
            // through the shared player.
            tree.SelectedNode = tree.Nodes[1].Nodes[0].Nodes[0];
            Assert.Equal("SUB_A", tree.SelectedNode.Text);
            form.Controls.OfType<ToolStrip>().Single().Items[0].PerformClick();
            Assert.Equal(new[] { 72 }, player.Events.Where(e => NoteOn(e)).Select(e => Key(e)));
            form.Close();
        }

        [Fact]
        public void BaaSplitsIntoItsFiles()
        {
            string path = Temp(".baa");
            // An AA_< tag, a bst entry spanning 0x30 to 0x38, a ws entry holding 0x38 between two
            // zeros, the >_AA tag, padding, the 8-byte bst body, then a WSYS block of length 16.
            byte[] baa = Bytes("AA_<", "bst ", 0x30, 0x38, "ws  ", 0, 0x38, 0, ">_AA", new byte[12], new byte[8], "WSYS", 16, new byte[8], new byte[4]);
            // Flips each int after the first tag to big-endian; tag words start at or above 'A'
            // and stay as text. Stopping at 0x20 spares >_AA, whose '>' is below 'A'.
            for (int i = 4; i < 0x20; i += 4)
                if (baa[i] < 'A') Array.Reverse(baa, i, 4);
            // The WSYS length at 0x3C is flipped on its own.
            Array.Reverse(baa, 0x3C, 4);
            File.WriteAllBytes(path, baa);

            MKDS_Course_Editor.GCN.Sound.BAA form = new MKDS_Course_Editor.GCN.Sound.BAA(path);
            Show(form);
            // Each row reads index, trimmed tag and size. The 8 is 0x38 - 0x30; 16 appears only as
            // the length after WSYS.
            Assert.Equal(new[] { "0 bst 8", "1 ws 16" }, ((ListView)form.Controls[0]).Items.Cast<ListViewItem>()
                .Select(it => string.Join(" ", it.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(x => x.Text))));
            form.Close();
        }

        [Fact]
        public void BaaOfALengthNotAMultipleOfFourIsReadToItsEnd()
        {
            string path = Temp(".baa");
            // Same shape with a bst entry from 0x20 to 0x28 and two trailing bytes, so the file is
            // 42 bytes long.
            byte[] baa = Bytes("AA_<", "bst ", 0x20, 0x28, ">_AA", new byte[12], new byte[8], new byte[2]);
            for (int i = 4; i < 0x10; i += 4)
                if (baa[i] < 'A') Array.Reverse(baa, i, 4);
            File.WriteAllBytes(path, baa);

            // The reader type is found by name, and its static ReadBAA is invoked through
            // reflection.
            Type baad = typeof(MKDS_Course_Editor.GCN.Sound.BAA).Assembly.GetType("MKDS_Course_Editor.GCN.Sound.BAAD");
            // A task with a 10-second wait makes a read that never reaches the end fail the test
            // instead of hanging it.
            var read = System.Threading.Tasks.Task.Run(() => (System.Collections.IList)baad.GetMethod("ReadBAA").Invoke(null, new object[] { path }));
            Assert.True(read.Wait(10000), "the archive is read to its end");
            Assert.Equal(1, read.Result.Count);
        }

        [Theory]
        [InlineData(1)]
        [InlineData(2)]
        public void CwavConvertsToWav(int encoding)
        {
            // Encoding 1 stores plain 16-bit samples and encoding 2 DSP-ADPCM. 28 samples a
            // channel fill two 14-sample ADPCM frames.
            const int count = 28;
            short[][] expected = new short[2][];
            List<object> data = new List<object>(), adpcm = new List<object>();
            for (int c = 0; c < 2; c++)
            {
                // ADPCM values stay in -8..7, so each fits a signed nibble. PCM values run from
                // -500 up to 2200 on channel 0 and up to 4900 on channel 1.
                expected[c] = new short[count];
                for (int i = 0; i < count; i++)
                    expected[c][i] = (short)(encoding == 1 ? i * 100 * (c + 1) - 500 : (i + c) % 16 - 8);
                if (encoding == 1)
                    data.AddRange(expected[c].Cast<object>());
                else
                    for (int f = 0; f < 2; f++)
                    {
                        // A DSP-ADPCM frame with scale 1 and zero coefficients decodes to its nibbles.
                        data.Add((byte)0);
                        // Nibbles pack high first: channel 0's first two samples, -8 and -7, give
                        // 0x89.
                        for (int i = f * 14; i < f * 14 + 14; i += 2)
                            data.Add((byte)((expected[c][i] & 0xF) << 4 | expected[c][i + 1] & 0xF));
                    }
                // 46 zero bytes of ADPCM info per channel: 32 coefficient bytes, three shorts and
                // 8 more bytes.
                adpcm.AddRange(new object[] { new byte[32], (short)0, (short)0, (short)0, new byte[8] });
            }
            // Each channel's samples are contiguous: 56 bytes as PCM, or 16 as ADPCM (two 8-byte
            // frames). The ADPCM info follows a 20-byte table header and two 20-byte channel
            // records.
            int channelBytes = encoding == 1 ? count * 2 : 16, adpcmAt = 20 + 40;
            // Each offset is relative to the record holding it. Channel records sit at 20 and 40,
            // so their ADPCM offsets subtract those to reach adpcmAt and adpcmAt + 46; PCM zeroes
            // the reference type.
            byte[] table = Bytes(2, (short)0x7100, (short)0, 20, (short)0x7100, (short)0, 40,
                (short)0x1F00, (short)0, 0, (short)(encoding == 1 ? 0 : 0x300), (short)0, adpcmAt - 20, 0,
                (short)0x1F00, (short)0, channelBytes, (short)(encoding == 1 ? 0 : 0x300), (short)0, adpcmAt + 46 - 40, 0, Bytes(adpcm.ToArray()));
            // The 0x1C-byte INFO header carries the encoding, the 32000 Hz rate and the sample
            // count ahead of the table.
            byte[] info = Bytes("INFO", 0x1C + table.Length, (byte)encoding, (byte)0, (short)0, 32000, 0, count, 0, table);
            byte[] samples = Bytes(data.ToArray());
            int dataAt = 0x40 + info.Length;
            string path = Temp(".bcwav");
            // (short)-257 is 0xFEFF. The 0x40-byte header holds 20 bytes of fields, two 12-byte
            // block references (INFO at 0x40, DATA right after it) and 0x14 of padding.
            File.WriteAllBytes(path, Bytes("CWAV", (short)-257, (short)0x40, 0x02010000, dataAt + 8 + samples.Length, (short)2, (short)0,
                (short)0x7000, (short)0, 0x40, info.Length, (short)0x7001, (short)0, dataAt, 8 + samples.Length, new byte[0x14], info, "DATA", 8 + samples.Length, samples));

            _3DSExplorer.Modules.CWAVContext context = new _3DSExplorer.Modules.CWAVContext();
            context.Open(File.OpenRead(path));
            context.Activate(path, 0, null);
            // Reads back the .wav beside the source, which Activate is expected to have written.
            SDAT.WAV.ArchivoWAV wav = SDAT.WAV.Read(Path.ChangeExtension(path, ".wav"));
            Assert.Equal(2, (int)wav.channels);
            Assert.Equal(32000u, wav.sampleRate);
            // The WAV is interleaved 16-bit, so sample i of channel c sits at byte (i * 2 + c) *
            // 2.
            for (int i = 0; i < count; i++)
                for (int c = 0; c < 2; c++)
                    Assert.Equal(expected[c][i], BitConverter.ToInt16(wav.data, (i * 2 + c) * 2));
        }
    }
}
