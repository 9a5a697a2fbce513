/*
 * Exercises SoundComponent inside a game. It loads a settings file, a wave bank and a sound bank
 * from the three paths given, updates the audio engine as the game runs, hands out cues, and
 * disposes all three with the game. Its static helpers scale and clamp volume and pitch and accept
 * a null cue without throwing. Sounds attached to the system screen are placed in 3D and heard
 * from its view.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Xunit;

using GameFrame.Nodes.Elements;

namespace GameFrame.Tests
{
    // Sound. (Adding Sound elements to cameras and layers is in NodeGraphTests.)
    public class SoundTests
    {
        /// <summary>
        /// Writes three empty bank files into a fresh temporary folder, so each test gets paths
        /// that exist, and registers the component so it runs with the game.
        /// </summary>
        static SoundComponent Component(TestGame game)
        {
            string folder = Path.Combine(Path.GetTempPath(), "gameframe-audio-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string[] files = { Path.Combine(folder, "game.xgs"), Path.Combine(folder, "waves.xwb"), Path.Combine(folder, "sounds.xsb") };
            foreach (string file in files) File.WriteAllText(file, "");
            SoundComponent sound = new SoundComponent(game, files[0], files[1], files[2]);
            game.Components.Add(sound);
            return sound;
        }

        [Fact]
        public void The_component_loads_its_banks_pumps_the_engine_and_plays_cues()
        {
            TestGame game = new TestGame(3);
            SoundComponent sound = Component(game);
            game.Run();
            // A three-frame run is expected to update the engine four times.
            Assert.Equal(4, sound.AudioEngine.Updates);

            // Background music and sound effects start playing at once, while GetCue only hands
            // the cue back without playing it.
            Cue music = sound.PlayBackgroundMusic("theme");
            sound.PlaySoundEffect("jump");
            Cue quiet = sound.GetCue("wind");
            Assert.Equal(new[] { "theme", "jump", "wind" }, sound.SoundBank.Cues.ConvertAll(c => c.Name));
            Assert.True(music.IsPlaying && sound.SoundBank.Cues[1].IsPlaying);
            Assert.False(quiet.IsPlaying);

            SoundComponent.Stop(music);
            Assert.False(music.IsPlaying);
            // Stop and SetVolume accept a null cue without an exception.
            SoundComponent.Stop(null);
            SoundComponent.SetVolume(null, 1);

            game.Dispose();
            Assert.True(sound.SoundBank.IsDisposed && sound.WaveBank.IsDisposed && sound.AudioEngine.IsDisposed);
        }

        [Fact]
        public void Volume_and_pitch_are_scaled_and_clamped()
        {
            TestGame game = new TestGame(1);
            SoundComponent sound = Component(game);
            game.Run();
            Cue cue = sound.GetCue("theme");

            // Volume is scaled by 100 and held to the range 0..100: 0.25 gives 25, 1.5 is held at
            // 100, and -1 is held at 0.
            SoundComponent.SetVolume(cue, 0.25f);
            Assert.Equal(25, cue.GetVariable("Volume"));
            SoundComponent.SetVolume(cue, 1.5f);
            Assert.Equal(100, cue.GetVariable("Volume"));
            SoundComponent.SetVolume(cue, -1);
            Assert.Equal(0, cue.GetVariable("Volume"));
            // Pitch is scaled by 12 and held to the range -12..12: 0.5 gives 6, 2 is held at 12,
            // and -3 is held at -12.
            SoundComponent.SetPitch(cue, 0.5f);
            Assert.Equal(6, cue.GetVariable("Pitch"));
            SoundComponent.SetPitch(cue, 2);
            Assert.Equal(12, cue.GetVariable("Pitch"));
            SoundComponent.SetPitch(cue, -3);
            Assert.Equal(-12, cue.GetVariable("Pitch"));
        }

        [Fact]
        public void Sounds_on_the_system_screen_are_placed_in_3D_and_heard_from_the_view()
        {
            TestGame game = new TestGame(1);
            SoundComponent bank = Component(game);
            Sound step = null, bell = null;
            game.On_Initialize = g =>
            {
                step = new Sound(bank.GetCue("step")) { Pos = new Vector3(1, 2, 0) };
                bell = new Sound(bank.GetCue("bell")) { Pos = new Vector3(30, 40, 5) };
                step.Add_to_Camera(g.Scene_Manager.SystemScreen);
                bell.Add_to_Camera(g.Scene_Manager.SystemScreen);
                // Each emitter takes its sound's Pos, and the listener is the system screen's view
                // position.
                g.Scene_Manager.SystemScreen.View.Pos = new Vector3(10, 20, 0);
            };
            game.Run();

            Assert.Equal(new Vector3(1, 2, 0), step.AudioCue.EmitterPosition);
            Assert.Equal(new Vector3(30, 40, 5), bell.AudioCue.EmitterPosition);
            Assert.Equal(new Vector3(10, 20, 0), step.AudioCue.ListenerPosition);
            Assert.Equal(new Vector3(10, 20, 0), bell.AudioCue.ListenerPosition);
        }

        [Fact]
        public void A_missing_bank_file_stops_the_game_from_starting()
        {
            TestGame game = new TestGame(1);
            game.Components.Add(new SoundComponent(game, "no.xgs", "no.xwb", "no.xsb"));
            // The missing files surface only when the game starts running, not when the component
            // is built.
            Assert.Throws<FileNotFoundException>(() => game.Run());
        }
    }
}
