// Stand-in for the DirectMidi library (MIDI output over DirectMusic): one port that accepts messages and plays nothing.
namespace DirectMidi
{
    /// <summary>Describes a MIDI port.</summary>
    public struct INFOPORT
    {
        public string szPortDescription;
        public uint dwClass;
    }

    /// <summary>A MIDI output port.</summary>
    public class COutputPort
    {
        static readonly INFOPORT[] Ports = { new INFOPORT { szPortDescription = "MIDI output (stand-in)" } };
        INFOPORT active;

        public uint GetNumPorts()
        {
            return (uint)Ports.Length;
        }

        public void GetPortInfo(uint number, ref INFOPORT info)
        {
            info = Ports[number];
        }

        public void ActivatePort(INFOPORT info)
        {
            active = info;
        }

        /// <summary>Accepts a short MIDI message (status | data1 &lt;&lt; 8 | data2 &lt;&lt; 16).</summary>
        public void SendMidiMsg(uint message, uint channelGroup)
        {
        }

        public void ReleasePort()
        {
        }
    }
}
