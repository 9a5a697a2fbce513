// Stand-in for XNA Framework 3.1's Microsoft.Xna.Framework.Audio namespace (an audio device
// stand-in: no sound is heard). The XACT engine and banks only check that their files exist; cues
// keep their play state, variables and (stand-in) the positions of their last 3D placing, and a
// sound bank keeps (stand-in) every cue it gave out.
using System;
using System.Collections.Generic;
using System.IO;

namespace Microsoft.Xna.Framework.Audio
{
    public abstract class AudioFile : IDisposable
    {
        public bool IsDisposed { get; private set; }

        protected AudioFile(string file)
        {
            if (!File.Exists(file)) throw new FileNotFoundException("The audio file was not found.", file);
        }

        public void Dispose() { IsDisposed = true; }
    }

    public class AudioEngine : AudioFile
    {
        /// <summary>(stand-in) How many times the engine was pumped.</summary>
        public int Updates { get; private set; }
        public AudioEngine(string settingsFile) : base(settingsFile) { }
        public void Update() { Updates++; }
    }

    public class WaveBank : AudioFile
    {
        public WaveBank(AudioEngine audioEngine, string nonStreamingWaveBankFilename) : base(nonStreamingWaveBankFilename) { }
    }

    public class SoundBank : AudioFile
    {
        /// <summary>(stand-in) Every cue this bank gave out.</summary>
        public List<Cue> Cues { get; private set; }

        public SoundBank(AudioEngine audioEngine, string filename) : base(filename) { Cues = new List<Cue>(); }

        public Cue GetCue(string name)
        {
            Cue cue = new Cue(name);
            Cues.Add(cue);
            return cue;
        }

        public void PlayCue(string name) { GetCue(name).Play(); }
    }

    public class Cue
    {
        private Dictionary<string, float> variables = new Dictionary<string, float>();
        public string Name { get; private set; }
        public bool IsPlaying { get; private set; }
        public bool IsDisposed { get; private set; }

        internal Cue(string name) { Name = name; }

        public void Play() { IsPlaying = true; }
        public void Stop(AudioStopOptions options) { IsPlaying = false; }
        public void SetVariable(string name, float value) { variables[name] = value; }
        public float GetVariable(string name) { return variables[name]; }

        /// <summary>(stand-in) Where the listener and the emitter were at the last Apply3D.</summary>
        public Vector3 ListenerPosition { get; private set; }
        public Vector3 EmitterPosition { get; private set; }

        public void Apply3D(AudioListener listener, AudioEmitter emitter)
        {
            ListenerPosition = listener.Position;
            EmitterPosition = emitter.Position;
        }
    }

    /// <summary>A placeholder for a sound effect: it holds the asset it was loaded from.</summary>
    public class SoundEffect
    {
        public string Asset { get; private set; }
        internal SoundEffect(string asset) { Asset = asset; }
    }

    public class AudioEmitter { public Vector3 Position { get; set; } }
    public class AudioListener { public Vector3 Position { get; set; } }
    public enum AudioStopOptions { Immediate }
}
