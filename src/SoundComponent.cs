using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace GameFrame
{
    /// <summary>
    /// Game component that loads an XACT engine, wave bank and sound bank and pumps the engine each
    /// frame.
    /// </summary>
    public class SoundComponent : GameComponent
		{
        const string DefaultAudioEnginePath = @"Content/Audio/Movipa.xgs";
        const string DefaultWaveBankPath = @"Content/Audio/Movipa.xwb";
        const string DefaultSoundBankPath = @"Content/Audio/Movipa.xsb";
        const string VolumeVariableName = "Volume";
        const string PitchVariableName = "Pitch";

        string audioEnginePath;
        string waveBankPath;
        string soundBankPath;

        AudioEngine audioEngine;
        WaveBank waveBank;
        SoundBank soundBank;

        public string AudioEnginePath
		{ get { return this.audioEnginePath; } }

        public string WaveBankPath
		{ get { return this.waveBankPath; } }

        public string SoundBankPath
		{ get { return this.soundBankPath; } }

        public AudioEngine AudioEngine
		{ get { return this.audioEngine; } }

        public WaveBank WaveBank
		{ get { return this.waveBank; } }

        public SoundBank SoundBank
		{ get { return this.soundBank; } }

        public SoundComponent (Game game) : this(game, DefaultAudioEnginePath, DefaultWaveBankPath, DefaultSoundBankPath) { }

        public SoundComponent (Game game, string audioEnginePath, string waveBankPath, string soundBankPath) : base (game)
		{
            this.audioEnginePath = audioEnginePath;
            this.waveBankPath = waveBankPath;
            this.soundBankPath = soundBankPath;
        }

        public override void Initialize ()
		{
            // Order matters: both banks need the engine, and the engine is updated once so the
            // banks are ready before the first cue plays.
            audioEngine = new AudioEngine(this.AudioEnginePath);
            waveBank = new WaveBank(audioEngine, this.WaveBankPath);
            soundBank = new SoundBank(audioEngine, this.SoundBankPath);
            audioEngine.Update();

            base.Initialize ();
        }

        /// <summary>
        /// Disposal runs in reverse order of creation, banks before the engine they depend on; the
        /// IsDisposed checks make repeat calls harmless.
        /// </summary>
        protected override void Dispose (bool disposing)
		{
            if (soundBank != null && !soundBank.IsDisposed)
			{ soundBank.Dispose(); }
            if (waveBank != null && !waveBank.IsDisposed)
			{ waveBank.Dispose(); }
            if (audioEngine != null && !audioEngine.IsDisposed)
			{ audioEngine.Dispose(); }

            base.Dispose(disposing);
        }

        public override void Update (GameTime gameTime)
		{
            // XACT needs an Update every frame for cues to advance; it is skipped once the engine
            // is gone or was never loaded.
            if (audioEngine != null && !audioEngine.IsDisposed)
			{ audioEngine.Update(); }
            base.Update (gameTime);
        }

        /// <summary>
        /// Retrieves a named Sound Object
        /// </summary>
        /// <param name="cueName">Name of the Sound Object to retrieve</param>
        /// <returns>Sound Object</returns>
        public Cue GetCue (string cueName)
		{ return this.soundBank.GetCue(cueName); }

        /// <summary>
        /// Play a Sound set to be played back in the background
        /// </summary>
        /// <param name="cueName">Name of the Sound to play</param>
        /// <returns>Sound Object</returns>
        public Cue PlayBackgroundMusic (string cueName)
		{
            Cue cue = this.GetCue(cueName);
            // A cue is returned even when it is not played, so the caller can stop it or change
            // its variables later.
            if (cue != null && !cue.IsDisposed)
			{ cue.Play(); }
            return cue;
        }

        /// <summary>
        /// Play a Sound from the Sound Bank
        /// </summary>
        /// <param name="cueName">Name of the Sound to play</param>
        public void PlaySoundEffect (string cueName)
		{
            if (soundBank != null && !soundBank.IsDisposed)
			{ soundBank.PlayCue(cueName); }
        }

        /// <summary>
        /// Set a value for a dynamic property on a Sound Object
        /// </summary>
        /// <param name="cue">Sound Object</param>
        /// <param name="name">Name of the property</param>
        /// <param name="value">Value to set</param>
        public static void SetVariable (Cue cue, string name, float value)
		{
            // Silently ignores missing or disposed cues so callers need not check first.
            if (cue == null || cue.IsDisposed)
			{ return; }
            cue.SetVariable(name, value);
        }

        /// <summary>
        /// Set the Volume for a Sound Object
        /// </summary>
        /// <param name="cue">Sound Object</param>
        /// <param name="value">Volume level [min 0, max 1]</param>
        public static void SetVolume (Cue cue, float value)
		{
            // Scales 0..1 up to 0..100, e.g. 0.25 becomes 25, for the cue's Volume variable.
            float volume = 100f * MathHelper.Clamp(value, 0, 1);
            SoundComponent.SetVariable(cue, VolumeVariableName, volume);
        }

        /// <summary>
        /// Set the Pitch for a Sound Object
        /// </summary>
        /// <param name="cue">Sound Object</param>
        /// <param name="value">Varying Pitch [min -1, max 1] - af. -1 is - 1 octave. 0 is no change, 1 is + 1 octive.</param>
        public static void SetPitch (Cue cue, float value)
		{
            // Maps -1..1 onto -12..12 semitones, one octave each way; e.g. 0.5 becomes 6, half an
            // octave up.
            float pitch = 12f * MathHelper.Clamp(value, -1, 1);
            SoundComponent.SetVariable(cue, PitchVariableName, pitch);
        }

        /// <summary>
        /// Stops playback of a Sound Object
        /// </summary>
        /// <param name="cue">Sound Object to stop</param>
        public static void Stop (Cue cue)
		{
            // Stopping is immediate, without any release or fade authored for the cue.
            if (cue != null && !cue.IsDisposed && cue.IsPlaying)
			{ cue.Stop(AudioStopOptions.Immediate); }
        }
    }
}
