/*
 * Loads an SSEQ file into the MusicPlayer passed in, lists its decoded events in Tick, Track and
 * Event columns, and lets Play and Stop drive that player. midiToSSEQ converts a MIDI file to an
 * SSEQ. It builds the event data in memory, using WriteVarLen for variable-length values, and then
 * writes it after SSEQ and DATA headers. The parameterless constructor leaves file and player
 * null, and the closing handler checks player before stopping it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MKDS_Course_Editor.Players;
using NAudio.Midi;

namespace MKDS_Course_Editor
{
    public partial class sseq : Form
    {
        /// <summary>
        /// The raw SSEQ bytes as read, returned unchanged by getBytes.
        /// </summary>
        byte[] file;
        MusicPlayer player;

        public sseq(string path, MusicPlayer midi)
        {
            InitializeComponent();
            file = File.ReadAllBytes(path);
            player = midi;
            // Loading first fills player.Events, which the list is built from.
            player.LoadSSEQ(file);
            listView1.BeginUpdate();
            foreach (MusicPlayer.MidiEvent e in player.Events)
                listView1.Items.Add(new ListViewItem(e.ToString().Split('\t')));
            listView1.EndUpdate();
        }

        public sseq()
        {
            InitializeComponent();
        }

        public byte[] getBytes()
        {
            return file;
        }

        /// <summary>
        /// Writes the MIDI file as an SSEQ: one track per MIDI channel in use (the tempo changes go
        /// on the first), times scaled to 48 ticks a quarter note, rests between the events.
        /// </summary>
        public void midiToSSEQ(string mid, string sseqPath)
        {
            MidiFile midi = new MidiFile(mid, false);
            // E.g. a MIDI file at 480 ticks a quarter gives 0.1, so an event at tick 960 lands on
            // tick 96.
            double scale = 48.0 / midi.DeltaTicksPerQuarterNote;
            // SortedDictionary keeps tracks in channel order, so the lowest channel in use becomes
            // track 0.
            SortedDictionary<int, List<MidiEvent>> channels = new SortedDictionary<int, List<MidiEvent>>();
            List<MidiEvent> tempo = new List<MidiEvent>();
            for (int t = 0; t < midi.Tracks; t++)
                foreach (MidiEvent e in midi.Events[t])
                {
                    if (e is TempoEvent) tempo.Add(e);
                    // Only note-ons and patch, controller and pitch-wheel events go to channel
                    // lists. Tempo events are kept apart, and all other events, note-offs
                    // included, are dropped. Note lengths come from each note-on's OffEvent
                    // instead.
                    if (!MidiEvent.IsNoteOn(e) && !(e is PatchChangeEvent) && !(e is ControlChangeEvent) && !(e is PitchWheelChangeEvent)) continue;
                    if (!channels.ContainsKey(e.Channel)) channels[e.Channel] = new List<MidiEvent>();
                    channels[e.Channel].Add(e);
                }
            List<List<MidiEvent>> tracks = channels.Values.ToList();
            // With no channel events, one empty track still holds the tempo changes and the end
            // marker.
            if (tracks.Count == 0) tracks.Add(new List<MidiEvent>());
            // Inserted first so that, with the stable OrderBy below, a tempo change precedes other
            // events on the same tick.
            tracks[0].InsertRange(0, tempo);

            MemoryStream data = new MemoryStream();
            if (tracks.Count > 1)
            {
                // The multi-track header is 0xFE and a 16-bit mask of used tracks, e.g. 3 tracks
                // gives 0x0007, written 07 00. Then comes one 5-byte 0x93 command per extra track:
                // its track number and a 3-byte offset, left zero until that track is written.
                data.WriteByte(0xFE);
                data.WriteByte((byte)((1 << tracks.Count) - 1));
                data.WriteByte((byte)((1 << tracks.Count) - 1 >> 8));
                for (int i = 1; i < tracks.Count; i++)
                {
                    data.WriteByte(0x93);
                    data.WriteByte((byte)i);
                    data.Write(new byte[3], 0, 3);
                }
            }
            for (int i = 0; i < tracks.Count; i++)
            {
                if (i > 0)
                {
                    // Fills in the offset of this track's open-track command.
                    long start = data.Position;
                    // The open-track command for track i starts at 3 + (i - 1) * 5, and its offset
                    // field is 2 bytes later, e.g. 5 for track 1 and 10 for track 2; the offset
                    // stored is the track's position within the event data.
                    data.Position = 3 + (i - 1) * 5 + 2;
                    data.Write(BitConverter.GetBytes((int)start), 0, 3);
                    data.Position = start;
                }
                int tick = 0;
                foreach (MidiEvent e in tracks[i].OrderBy(ev => ev.AbsoluteTime))
                {
                    int time = (int)Math.Round(e.AbsoluteTime * scale);
                    // A gap since the last event is written as a 0x80 rest of the tick difference;
                    // events on the same tick need none.
                    if (time > tick) { data.WriteByte(0x80); WriteVarLen(data, time - tick); tick = time; }
                    if (e is NoteOnEvent)
                    {
                        NoteOnEvent note = (NoteOnEvent)e;
                        data.WriteByte((byte)note.NoteNumber);
                        data.WriteByte((byte)note.Velocity);
                        // Duration in scaled ticks, at least 1; e.g. a note on at 96 and off at
                        // 120 gives 24.
                        WriteVarLen(data, note.OffEvent == null ? 1 : Math.Max(1, (int)Math.Round(note.OffEvent.AbsoluteTime * scale) - time));
                    }
                    else if (e is PatchChangeEvent)
                    {
                        data.WriteByte(0x81);
                        WriteVarLen(data, ((PatchChangeEvent)e).Patch);
                    }
                    else if (e is PitchWheelChangeEvent)
                    {
                        data.WriteByte(0xC4);
                        // Maps the 14-bit wheel (0 to 16383, centre 8192) to a signed byte: 0
                        // gives -128 and 16383 gives 127.
                        data.WriteByte((byte)(sbyte)((((PitchWheelChangeEvent)e).Pitch - 8192) / 64));
                    }
                    else if (e is TempoEvent)
                    {
                        data.WriteByte(0xE1);
                        // The rounded tempo is written as two bytes from BitConverter.
                        data.Write(BitConverter.GetBytes((ushort)Math.Round(((TempoEvent)e).Tempo)), 0, 2);
                    }
                    else
                    {
                        ControlChangeEvent cc = (ControlChangeEvent)e;
                        // Volume, pan, expression and modulation map to their commands; any other
                        // controller is skipped, though a rest already written before it stays.
                        int command = cc.Controller == MidiController.MainVolume ? 0xC1 : cc.Controller == MidiController.Pan ? 0xC0 : cc.Controller == MidiController.Expression ? 0xD5 : cc.Controller == MidiController.Modulation ? 0xCA : 0;
                        if (command == 0) continue;
                        data.WriteByte((byte)command);
                        data.WriteByte((byte)cc.ControllerValue);
                    }
                }
                // Ends each track.
                data.WriteByte(0xFF);
            }
            while (data.Length % 4 != 0) data.WriteByte(0);

            // The event data has been padded to a multiple of 4 bytes. The size given to the SSEQ
            // header equals the DATA block size, which counts its 12 header bytes (magic, size,
            // offset) plus the events.
            using (BinaryWriter bw = new BinaryWriter(File.Create(sseqPath)))
            {
                Tinke.Cabecera.Escribir(bw, "SSEQ", (uint)(0xC + data.Length));
                bw.Write(System.Text.Encoding.ASCII.GetBytes("DATA"));
                bw.Write((uint)(0xC + data.Length));
                bw.Write((uint)0x1C);
                bw.Write(data.ToArray());
            }
        }

        static void WriteVarLen(Stream s, int value)
        {
            // Writes 7 bits per byte, most significant group first, with the high bit set on all
            // but the last byte. The shift drops from 28 to the highest nonzero group: 200 gives
            // 0x81 0x48, and 0 gives a single 0x00.
            int shift = 28;
            while (shift > 0 && (value >> shift) == 0) shift -= 7;
            for (; shift > 0; shift -= 7) s.WriteByte((byte)(0x80 | (value >> shift) & 0x7F));
            s.WriteByte((byte)(value & 0x7F));
        }

        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            player.Play();
        }

        private void toolStripButton2_Click(object sender, EventArgs e)
        {
            player.Stop();
        }

        private void sseq_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Null when the parameterless constructor was used; otherwise the player is passed in,
            // so playback is stopped on close.
            if (player != null) player.Stop();
        }
    }
}
