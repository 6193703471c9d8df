// Stand-in for the wave output device: accepts a wave to play and plays nothing.
using System;
using NAudio.Wave;

namespace SoundOutput
{
    public class WaveOutput : IWavePlayer
    {
        IWaveProvider source;

        public PlaybackState PlaybackState { get; private set; }
        public float Volume { get; set; } = 1;
        public event EventHandler<StoppedEventArgs> PlaybackStopped;

        public void Init(IWaveProvider waveProvider)
        {
            source = waveProvider;
        }

        public void Play()
        {
            if (source != null) PlaybackState = PlaybackState.Playing;
        }

        public void Pause()
        {
            if (PlaybackState == PlaybackState.Playing) PlaybackState = PlaybackState.Paused;
        }

        public void Stop()
        {
            if (PlaybackState == PlaybackState.Stopped) return;
            PlaybackState = PlaybackState.Stopped;
            PlaybackStopped?.Invoke(this, new StoppedEventArgs());
        }

        public void Dispose()
        {
            Stop();
            source = null;
        }
    }
}
