// Stand-in for the wave output device: accepts a wave to play and plays nothing.
using NAudio.Wave;

namespace SoundOutput
{
    public class WaveOutput
    {
        public void Init(IWaveProvider waveProvider)
        {
        }

        public void Play()
        {
        }

        public void Stop()
        {
        }

        public void Dispose()
        {
        }
    }
}
