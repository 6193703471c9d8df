/*
 * Interprets sequence bytecode, track by track, into a flat list of MIDI events, then plays that
 * list in real time. Load starts one track at a given offset, and the open-track command queues
 * more. Each queued track runs to its end or a stop before the next begins, and all share the
 * variable array and the condition flag. Sorting by tick afterwards means tracks need not run in
 * time order. Play sends a copy of the list from a background thread, turning ticks into
 * milliseconds with the current tempo; Stop sets a flag and joins the thread.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Branetor.Midi;
using DirectMidi;

namespace MKDS_Course_Editor.Players
{
    /// <summary>
    /// Reads sequence data (the commands of an SSEQ, or a sequence of an SSAR) into timed MIDI
    /// events, one MIDI channel per track, and plays them on a MIDI output port. 48 ticks make a
    /// quarter note.
    /// </summary>
    public class MusicPlayer
    {
        public struct MidiEvent
        {
            /// <summary>
            /// Absolute time from the song start, in 48ths of a quarter note.
            /// </summary>
            public int Tick;
            /// <summary>
            /// The track number; its low four bits are the MIDI channel.
            /// </summary>
            public int Track;
            /// <summary>Short MIDI message: status | data1 &lt;&lt; 8 | data2 &lt;&lt; 16; 0 for a tempo change.</summary>
            public uint Message;
            /// <summary>
            /// In beats per minute; used only when Message is 0.
            /// </summary>
            public int Tempo;

            public override string ToString()
            {
                // A pitch bend's 14-bit value is data1 | data2 << 7: 8192 gives data1 0, data2 64.
                uint data1 = (Message >> 8) & 0x7F, data2 = Message >> 16;
                string text;
                if (Message == 0) text = "Tempo " + Tempo;
                else switch (Message & 0xF0)
                {
                    // A note-on with velocity 0 is shown as a note-off, as MIDI treats it.
                    case 0x90: text = (data2 == 0 ? "Note Off " : "Note On ") + data1 + (data2 == 0 ? "" : " Velocity " + data2); break;
                    case 0xB0: text = "Control " + data1 + " = " + data2; break;
                    case 0xC0: text = "Program " + data1; break;
                    // Any other status prints as pitch bend; Add only produces 0x90, 0xB0, 0xC0
                    // and 0xE0.
                    default: text = "Pitch Bend " + (data1 | data2 << 7); break;
                }
                return Tick + "\t" + Track + "\t" + text;
            }
        }

        class Track
        {
            /// <summary>
            /// Pos is the read offset, Tick the track's current time, and Transpose the semitones
            /// added to each note.
            /// </summary>
            public int Number, Pos, Tick, Transpose;
            /// <summary>
            /// When set, a note moves Tick on by its length; otherwise only rests move time.
            /// </summary>
            public bool Mono;
            public Stack<int> Calls = new Stack<int>();
            /// <summary>
            /// Each loop entry is [start offset, remaining count].
            /// </summary>
            public Stack<int[]> Loops = new Stack<int[]>();
        }

        public List<MidiEvent> Events = new List<MidiEvent>();
        COutputPort port = new COutputPort();
        Thread thread;
        /// <summary>
        /// Volatile so the play thread sees the write made by Stop.
        /// </summary>
        volatile bool stop;
        /// <summary>
        /// All tracks share the variables; every index is masked with &amp; 31, so it stays in
        /// range.
        /// </summary>
        int[] variables = new int[32];
        /// <summary>
        /// Set by the compare commands and read by the 0xA2 prefix.
        /// </summary>
        bool condition = true;
        Random random = new Random();

        public MusicPlayer()
        {
            List<DeviceInfo> devices = new List<DeviceInfo>();
            for (uint i = 0; i < port.GetNumPorts(); i++)
            {
                INFOPORT info = new INFOPORT();
                port.GetPortInfo(i, ref info);
                devices.Add(new DeviceInfo { Name = info.szPortDescription, PortInfo = info });
            }
            // Only the first port is activated; with no ports none is.
            if (devices.Count > 0) port.ActivatePort(devices[0].PortInfo);
        }

        /// <summary>Reads a whole SSEQ file; its commands start at the offset stored at 0x18.</summary>
        public void LoadSSEQ(byte[] sseq)
        {
            int dataOffset = BitConverter.ToInt32(sseq, 0x18);
            // The commands are copied into their own array so offsets inside them count from 0.
            byte[] data = new byte[sseq.Length - dataOffset];
            Array.Copy(sseq, dataOffset, data, 0, data.Length);
            Load(data, 0);
        }

        /// <summary>Reads the sequence that starts at start; offsets in the commands count from the start of data.</summary>
        public void Load(byte[] data, int start)
        {
            // Any song still playing is stopped first. The variables array is not cleared here, so
            // its values carry over from an earlier load.
            Stop();
            Events.Clear();
            condition = true;
            Queue<Track> tracks = new Queue<Track>();
            tracks.Enqueue(new Track { Pos = start });
            // Tracks run one after another in the order they were opened.
            while (tracks.Count > 0)
                Run(data, tracks.Dequeue(), tracks);
            // Note-offs before the other events of the same tick.
            Events = Events.OrderBy(e => e.Tick).ThenBy(e => !IsOff(e)).ToList();
        }

        static bool IsOff(MidiEvent e)
        {
            return (e.Message & 0xF0) == 0x90 && (e.Message >> 16) == 0;
        }

        void Add(Track t, int tick, int status, int data1, int data2)
        {
            // The channel is the track number & 0xF, and data bytes are masked to 7 bits: a
            // transposed key of 130 becomes 2.
            Events.Add(new MidiEvent { Tick = tick, Track = t.Number, Message = (uint)(status | (t.Number & 0xF) | (data1 & 0x7F) << 8 | (data2 & 0x7F) << 16) });
        }

        static string Arguments(int c)
        {
            // Kinds: b byte, h signed 16-bit, t 24-bit, v variable length. Notes take a velocity
            // byte and a length; unlisted commands take no arguments.
            if (c < 0x80) return "bv";
            if (c == 0x80 || c == 0x81) return "v";
            if (c == 0x93) return "bt";
            if (c == 0x94 || c == 0x95) return "t";
            if (c >= 0xB0 && c <= 0xBD) return "bh";
            if (c >= 0xC0 && c <= 0xD6) return "b";
            if (c == 0xE0 || c == 0xE1 || c == 0xE3 || c == 0xFE) return "h";
            return "";
        }

        void Run(byte[] d, Track t, Queue<Track> tracks)
        {
            int steps = 0;
            // Caps of 100000 commands per track and 200000 events overall end reading that would
            // otherwise never stop.
            while (t.Pos < d.Length && steps++ < 100000 && Events.Count < 200000)
            {
                // The offset of the command's first byte, prefix included, used to recognise a
                // jump backwards.
                int here = t.Pos;
                int c = d[t.Pos++];
                int prefix = 0;
                // A prefix changes how the following command is read: 0xA0 and 0xA1 replace its
                // last argument, and 0xA2 makes it conditional.
                if (c >= 0xA0 && c <= 0xA2)
                {
                    prefix = c;
                    c = d[t.Pos++];
                }
                string kinds = Arguments(c);
                int[] a = new int[kinds.Length];
                for (int i = 0; i < kinds.Length; i++)
                {
                    if (i == kinds.Length - 1 && prefix == 0xA0)
                    {
                        int min = (short)(d[t.Pos] | d[t.Pos + 1] << 8), max = (short)(d[t.Pos + 2] | d[t.Pos + 3] << 8);
                        t.Pos += 4;
                        // Reads min and max, then picks a value in that range inclusive: min -5,
                        // max 10 calls Next(-5, 11). If max is below min, the result is min.
                        a[i] = random.Next(min, Math.Max(min, max) + 1);
                        continue;
                    }
                    if (i == kinds.Length - 1 && prefix == 0xA1)
                    {
                        // The last argument is taken from a variable whose index byte is masked to
                        // 0-31.
                        a[i] = variables[d[t.Pos++] & 31];
                        continue;
                    }
                    switch (kinds[i])
                    {
                        case 'b': a[i] = d[t.Pos++]; break;
                        case 'h': a[i] = (short)(d[t.Pos] | d[t.Pos + 1] << 8); t.Pos += 2; break;
                        case 't': a[i] = d[t.Pos] | d[t.Pos + 1] << 8 | d[t.Pos + 2] << 16; t.Pos += 3; break;
                        default:
                            int v = 0, b;
                            // Seven bits per byte, high bit set means more: 0x81 0x00 gives 128.
                            do { b = d[t.Pos++]; v = v << 7 | b & 0x7F; } while ((b & 0x80) != 0);
                            a[i] = v;
                            break;
                    }
                }
                // A skipped conditional command is read fully first, so Pos still lands after it.
                if (prefix == 0xA2 && !condition) continue;
                if (c < 0x80)
                {
                    // c is the key, a[0] the velocity and a[1] the length; the note-off is placed
                    // a[1] ticks later.
                    Add(t, t.Tick, 0x90, c + t.Transpose, a[0]);
                    Add(t, t.Tick + a[1], 0x90, c + t.Transpose, 0);
                    if (t.Mono) t.Tick += a[1];
                    continue;
                }
                switch (c)
                {
                    case 0x80: t.Tick += a[0]; break;
                    case 0x81: Add(t, t.Tick, 0xC0, a[0], 0); break;
                    // The new track starts at offset a[1] at the opener's current tick and is run
                    // after the tracks already queued.
                    case 0x93: tracks.Enqueue(new Track { Number = a[0], Pos = a[1], Tick = t.Tick }); break;
                    case 0x94:
                        // A jump back is the song's loop: it is played once.
                        if (a[0] <= here) return;
                        t.Pos = a[0];
                        break;
                    case 0x95: t.Calls.Push(t.Pos); t.Pos = a[0]; break;
                    // A return with nothing to return to ends the track.
                    case 0xFD: if (t.Calls.Count == 0) return; t.Pos = t.Calls.Pop(); break;
                    case 0xB0: variables[a[0] & 31] = a[1]; break;
                    case 0xB1: variables[a[0] & 31] += a[1]; break;
                    case 0xB2: variables[a[0] & 31] -= a[1]; break;
                    case 0xB3: variables[a[0] & 31] *= a[1]; break;
                    // Division by zero leaves the variable unchanged.
                    case 0xB4: if (a[1] != 0) variables[a[0] & 31] /= a[1]; break;
                    case 0xB8: condition = variables[a[0] & 31] == a[1]; break;
                    case 0xB9: condition = variables[a[0] & 31] >= a[1]; break;
                    case 0xBA: condition = variables[a[0] & 31] > a[1]; break;
                    case 0xBB: condition = variables[a[0] & 31] <= a[1]; break;
                    case 0xBC: condition = variables[a[0] & 31] < a[1]; break;
                    case 0xBD: condition = variables[a[0] & 31] != a[1]; break;
                    // Sent as MIDI controller 10 (pan); 0xC1, 0xCA and 0xD5 map to controllers 7,
                    // 1 and 11.
                    case 0xC0: Add(t, t.Tick, 0xB0, 10, a[0]); break;
                    case 0xC1: Add(t, t.Tick, 0xB0, 7, a[0]); break;
                    // Read as a signed byte: 0xFE transposes by -2.
                    case 0xC3: t.Transpose = (sbyte)a[0]; break;
                    // A signed byte scaled by 64 around the centre 8192: 0x10 gives 9216, sent as
                    // data1 0, data2 72.
                    case 0xC4: int bend = 8192 + (sbyte)a[0] * 64; Add(t, t.Tick, 0xE0, bend, bend >> 7); break;
                    case 0xC7: t.Mono = a[0] != 0; break;
                    case 0xCA: Add(t, t.Tick, 0xB0, 1, a[0]); break;
                    // The loop start is the offset right after this command.
                    case 0xD4: t.Loops.Push(new int[] { t.Pos, a[0] }); break;
                    case 0xD5: Add(t, t.Tick, 0xB0, 11, a[0]); break;
                    // A Message of 0 marks this event as a tempo change.
                    case 0xE1: Events.Add(new MidiEvent { Tick = t.Tick, Track = t.Number, Tempo = a[0] }); break;
                    case 0xFC:
                        if (t.Loops.Count == 0) break;
                        int[] loop = t.Loops.Peek();
                        // A loop without a count repeats for ever: it is played once.
                        if (loop[1] == 0) return;
                        // With a count of 3, the body plays three times: the counter goes 2 and 1
                        // with jumps back, then reaches 0 and the entry is popped.
                        if (--loop[1] > 0) t.Pos = loop[0]; else t.Loops.Pop();
                        break;
                    case 0xFF: return;
                }
            }
        }

        /// <summary>Plays the loaded events on the MIDI port, on a thread of its own.</summary>
        public void Play()
        {
            Stop();
            stop = false;
            // Playing a copy keeps the thread's list fixed even if Events is replaced later.
            List<MidiEvent> events = new List<MidiEvent>(Events);
            thread = new Thread(() =>
            {
                Stopwatch clock = Stopwatch.StartNew();
                // Timing starts at 120 BPM: 60000 / (120*48) ≈ 10.42 ms per tick.
                double ms = 0, msPerTick = 60000.0 / (120 * 48);
                int tick = 0;
                foreach (MidiEvent e in events)
                {
                    // Times accumulate gap by gap, so a tempo change affects only the gaps after
                    // it.
                    ms += (e.Tick - tick) * msPerTick;
                    tick = e.Tick;
                    while (!stop && clock.Elapsed.TotalMilliseconds < ms) Thread.Sleep(1);
                    if (stop) break;
                    // A tempo of 0 or less is treated as 1 to avoid dividing by zero.
                    if (e.Message == 0) msPerTick = 60000.0 / (Math.Max(1, e.Tempo) * 48);
                    else port.SendMidiMsg(e.Message, 0);
                }
                // Controller 123 (all notes off) on all 16 channels, sent both at the end and
                // after a stop.
                for (uint ch = 0; ch < 16; ch++) port.SendMidiMsg(0xB0 | ch | 123 << 8, 0);
            });
            // A background thread does not keep the process alive.
            thread.IsBackground = true;
            thread.Start();
        }

        public void Stop()
        {
            if (thread == null) return;
            stop = true;
            // The play loop checks stop at least every 1 ms, so Join returns soon.
            thread.Join();
            thread = null;
        }
    }
}
