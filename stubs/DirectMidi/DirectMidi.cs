// Stand-in for the DirectMidi library (MIDI output over DirectMusic): one port that accepts messages and plays nothing.
namespace DirectMidi
{
    /// <summary>Describes a MIDI port.</summary>
    public struct INFOPORT
    {
        public string szPortDescription;
    }

    /// <summary>A MIDI output port.</summary>
    public class COutputPort
    {
        public uint GetNumPorts()
        {
            return 1;
        }

        public void GetPortInfo(uint number, ref INFOPORT info)
        {
            info.szPortDescription = "MIDI output (stand-in)";
        }

        public void ActivatePort(INFOPORT info)
        {
        }

        /// <summary>Accepts a short MIDI message (status | data1 &lt;&lt; 8 | data2 &lt;&lt; 16).</summary>
        public void SendMidiMsg(uint message, uint channelGroup)
        {
        }
    }
}
