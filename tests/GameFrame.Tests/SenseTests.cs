/*
 * Checks overlap detection and the collision push. On each pass, a detector lists the senses that
 * overlap it, whether watched directly or through a detected layer, and skips excluded, inactive
 * and distant ones. The push helpers split a correction between two weighted elements.
 */
using Microsoft.Xna.Framework;
using Xunit;

using GameFrame.Nodes;
using GameFrame.Nodes.Elements;

namespace GameFrame.Tests
{
    // Overlap senses and the collision push.
    public class SenseTests : StandInTest
    {
        static Sense At(float x)
        {
            Sense sense = new Sense();
            sense.Pos.X = x;
            return sense;
        }

        [Fact]
        public void A_detecting_sense_lists_the_watched_senses_it_overlaps_every_pass()
        {
            // Only in_layer and watched should be found: excluded is on the exclusion list,
            // inactive is switched off, and far lies 1000 away.
            Sense detector = At(0), watched = At(10), in_layer = At(20), excluded = At(5), far = At(1000), inactive = At(5);
            inactive.IsActive = false;
            Scene scene = null;
            TestGame game = TestGame.Play(1, g =>
            {
                scene = new Scene(g.Scene_Manager, "scene");
                g.Scene_Manager.Add_Scene(scene);
                detector.Add_to_Scene(scene);
                Layer layer = new Layer();
                layer.Add_Sense(in_layer);
                detector.Do_Detect_Layer(layer);
                foreach (Sense sense in new[] { watched, excluded, far, inactive }) detector.Do_Detect_Sense(sense);
                detector.Add_Excluded_Sense(excluded);
            });
            // The expected order puts the layer's sense ahead of the directly watched one.
            Assert.Equal(new[] { in_layer, watched }, detector.Senses_Detected);

            watched.Pos.X = 500;
            game.Scene_Manager.Render();
            Assert.Equal(new[] { in_layer }, detector.Senses_Detected);

            detector.Senses_Detected.Clear();
            // A scene that is not active runs no detection, so the cleared list stays empty.
            scene.IsActive = false;
            game.Scene_Manager.Render();
            Assert.Empty(detector.Senses_Detected);
        }

        [Fact]
        public void The_push_points_away_from_the_other_element_and_takes_the_others_share_of_the_weight()
        {
            Sense left = At(0), right = At(10);
            Shape shape = new Shape();

            Vector3 push = Tool.Get_Collision_For_3D(right, shape, 1, left, shape, 3);
            // The two pushes stand at 3:1: 67.5 is three quarters of 90 and 22.5 is one quarter.
            // Each element takes the other's share of the combined weight, and the sign points
            // away from the other element.
            Assert.Equal(new[] { 67.5f, 0f, 0f }, new[] { push.X, push.Y, push.Z });
            Assert.Equal(-22.5f, Tool.Get_Collision_For_3D(left, shape, 3, right, shape, 1).X);

            Assert.True(Tool.Get_Intersect_For_Axis(0, 0.5f, 10, 0, 8, 0.5f, 10, 0, 8));
            Assert.False(Tool.Get_Intersect_For_Axis(0, 0.5f, 10, 0, 12, 0.5f, 10, 0, 12));
        }
    }
}
