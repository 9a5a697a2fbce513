using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;
using Xunit;

using GameFrame;
using GameFrame.Nodes.Devices;

// The XNA stand-in keeps static state (pads, Guide, gamers), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GameFrame.Tests
{
    /// <summary>
    /// A game wired to GameFrame as the README says: the scene manager made in the constructor,
    /// Game_Data.Init in Initialize, Update and Render each frame. It runs a set number of frames.
    /// </summary>
    public class TestGame : Game
    {
        public SceneManager Scene_Manager;
        public int Frames;
        public int Frame;
        public Action<TestGame> On_Initialize;
        public Action<TestGame> On_Update;

        public TestGame(int frames)
        {
            Frames = frames;
            Scene_Manager = new SceneManager(this);
        }

        protected override void Initialize()
        {
            Scene_Manager.Game_Data.Init(this);
            base.Initialize();
            if (On_Initialize != null) On_Initialize(this);
        }

        protected override void Update(GameTime game_time)
        {
            Scene_Manager.Update(game_time);
            base.Update(game_time);
            if (On_Update != null) On_Update(this);
            if (++Frame >= Frames) Exit();
        }

        protected override void Draw(GameTime game_time)
        {
            Scene_Manager.Render();
        }

        /// <summary>Runs a game that builds its content in Initialize.</summary>
        public static TestGame Play(int frames, Action<TestGame> initialize, Action<TestGame> update = null)
        {
            TestGame game = new TestGame(frames) { On_Initialize = initialize, On_Update = update };
            game.Run();
            return game;
        }

        /// <summary>Runs a game with one scene and one camera, built in Initialize, for one frame.</summary>
        public static TestGame Shoot(Action<TestGame, Camera> build)
        {
            return Play(1, game =>
            {
                Scene scene = new Scene(game.Scene_Manager, "scene");
                game.Scene_Manager.Add_Scene(scene);
                Camera camera = new Camera();
                camera.Add_to_Scene(scene);
                build(game, camera);
            });
        }

        /// <summary>A frame of game time, for tests that step a SceneManager by hand.</summary>
        public static GameTime Tick = new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(16));
    }

    /// <summary>Puts the stand-in's hands and devices back as a new machine has them.</summary>
    public abstract class StandInTest
    {
        /// <summary>What the Guide wrote: its message boxes and sign-in panes.</summary>
        protected StringWriter Guide_Screen = new StringWriter();

        protected StandInTest()
        {
            Console.SetOut(Guide_Screen);
            foreach (PlayerIndex index in Enum.GetValues(typeof(PlayerIndex))) GamePad.SetState(index, default(GamePadState));
            Gamer.SignedInGamers.Clear();
            Guide.IsVisible = false;
            // A read answers whatever Guide screen an earlier test left up.
            _ = Guide.IsVisible;
            Guide.MessageBoxAnswer = null;
            Guide.PicksStorageDevice = true;
            string folder = Path.Combine(Path.GetTempPath(), "gameframe-tests-" + Guid.NewGuid().ToString("N"));
            StorageDevice.Root = Path.Combine(folder, "Storage");
            MediaSource.Root = Path.Combine(folder, "Media");
        }

        /// <summary>How many times the Guide showed what matches.</summary>
        protected int Shown(string what) { return System.Text.RegularExpressions.Regex.Matches(Guide_Screen.ToString(), what).Count; }

        protected static void Connect(PlayerIndex index, params Buttons[] buttons)
        {
            GamePad.SetState(index, new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, buttons));
        }
    }
}
