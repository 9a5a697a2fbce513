/*
 * Runs the scene manager's update loop. Scenes added through Add_Scene wait in a queue and join on
 * a later update. Paused scenes get no time, and Remove_Scene and Exit_Game take effect within the
 * frame that calls them. A visible guide freezes the scenes and the queue while events still fire.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;

using GameFrame;

namespace GameFrame.Tests
{
    // The scene loop.
    public class SceneLoopTests : StandInTest
    {
        [Fact]
        public void Queued_scenes_join_on_the_next_update_and_only_active_ones_update()
        {
            Scene first = null, second = null;
            List<string> seen = new List<string>();
            TestGame.Play(4, game =>
            {
                first = new Scene(game.Scene_Manager, "first");
                second = new Scene(game.Scene_Manager, "second");
                game.Scene_Manager.Add_Scene(first);
                game.Scene_Manager.Add_Scene(second);
                // Add_Scene only queues the scene, so Scenes stays empty until an update takes it
                // in.
                Assert.Empty(game.Scene_Manager.Scenes);
            }, game =>
            {
                // Each entry records the scene count, then each scene's dt rounded to one decimal.
                seen.Add(game.Scene_Manager.Scenes.Count + ":" + System.Math.Round(first.dt(), 1) + ":" + System.Math.Round(second.dt(), 1));
                // Pausing second at frame 0 keeps its dt at 0 on frame 1; playing it again at
                // frame 1 gives it time from frame 2.
                if (game.Frame == 0) game.Scene_Manager.Pause_Scene("second");
                if (game.Frame == 1) game.Scene_Manager.Play_Scene(second);
            });

            // They join after the first frame's scene updates, and the paused one keeps still.
            Assert.Equal(new[] { "2:0:0", "2:16.7:0", "2:16.7:16.7", "2:16.7:16.7" }, seen);
        }

        [Fact]
        public void Find_remove_and_exit()
        {
            TestGame game = TestGame.Play(100, g => g.Scene_Manager.Add_Scene(new Scene(g.Scene_Manager, "menu")), g =>
            {
                if (g.Frame == 1) g.Scene_Manager.Remove_Scene("menu");
                if (g.Frame == 3) g.Scene_Manager.Exit_Game();
            });

            Assert.Null(game.Scene_Manager.Find_Scene("menu"));
            Assert.True(game.Scene_Manager.Shutdown);
            // Exit_Game at frame 3 ends the loop after that frame, so Frame stops at 4 even though
            // 100 frames were asked for.
            Assert.Equal(4, game.Frame);
        }

        [Fact]
        public void While_the_guide_is_visible_only_controllers_events_and_media_update()
        {
            TestGame game = new TestGame(1);
            SceneManager manager = game.Scene_Manager;
            Scene scene = new Scene(manager, "scene");
            manager.Add_Scene(scene);
            // This first update takes the scene in, so it is live before the guide appears.
            manager.Update(TestGame.Tick);
            Scene queued = new Scene(manager, "queued");
            manager.Add_Scene(queued);
            int fired = 0;
            Event global = new Event();
            global.Add_Effect(delegate { fired++; });
            global.Add_to_Manager(manager.Event_Manager);

            // The event joins after the first pass, so it fires on the second and the third.
            Guide.IsVisible = true;
            manager.Update(TestGame.Tick);
            manager.Update(TestGame.Tick);
            manager.Update(TestGame.Tick);

            // Three updates with the guide visible gave the scene no time and left the queued
            // scene waiting.
            Assert.Equal(0, scene.dt());
            Assert.DoesNotContain(queued, manager.Scenes);
            Assert.Equal(2, fired);

            Guide.IsVisible = false;
            manager.Update(TestGame.Tick);
            // Once the guide is gone, a single update gives the scene the full tick and lets the
            // queued scene join.
            Assert.Equal(16, scene.dt());
            Assert.Contains(queued, manager.Scenes);
        }
    }
}
