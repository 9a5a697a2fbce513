/*
 * Drives the renderer through TestGame.Shoot, which hands a camera to a setup callback; the tests
 * then read the draw lists recorded on the textures. Each camera draws its images into its own
 * Render_Target back to front by Z, culls them to its depth range, and tints them with the colour
 * and opacity inherited through its parents. The system screen then draws each camera's Rendering
 * image. Animations advance once per Scene_Manager.Render and pick the source rectangle the
 * renderer crops. The debug overlay draws its strings for a single frame only.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

using GameFrame;
using GameFrame.Nodes;
using GameFrame.Nodes.Devices;
using GameFrame.Nodes.Elements;
using GameFrame.Nodes.Elements.Images;
using GameFrame.Renderers;

namespace GameFrame.Tests
{
    // 2D rendering, sprite-sheet animation and the debug overlay.
    public class RenderingTests : StandInTest
    {
        /// <summary>
        /// Builds an 8×8 textured image at depth z. A larger z is drawn earlier, as the first two
        /// tests show.
        /// </summary>
        static Image Picture(TestGame game, float z)
        {
            Image image = new Image(new Texture2D(game.GraphicsDevice, 8, 8));
            image.Pos.Z = z;
            return image;
        }

        [Fact]
        public void Each_camera_draws_back_to_front_into_its_own_target_and_the_system_screen_shows_them()
        {
            // These are captured inside the setup callback so the assertions can reach them after
            // Shoot returns.
            Camera near = null, far = null;
            Image back = null, front = null, other = null;
            TestGame game = TestGame.Shoot((g, camera) =>
            {
                near = camera;
                Layer layer = new Layer();
                front = Picture(g, 10);
                back = Picture(g, 20);
                layer.Add_Image(front);
                layer.Add_Image(back);
                near.Add_Layer(layer);
                far = new Camera();
                other = Picture(g, 0);
                far.Add_Image(other);
                // The second camera joins the same scene the first one lives in.
                far.Add_to_Scene(near.Parent_Scenes[0]);
                far.Screen.Pos.X = 100;
                // Each camera's rendered texture becomes an image on the system screen, and the
                // screen draws them in the order they were added.
                g.Scene_Manager.SystemScreen.Add_Image(near.Rendering);
                g.Scene_Manager.SystemScreen.Add_Image(far.Rendering);
            });

            List<SpriteDraw> screen = game.GraphicsDevice.BackBuffer.Drawn;
            Assert.Equal(new[] { near.Render_Target.GetTexture(), far.Render_Target.GetTexture() }, screen.Select(d => d.Texture));
            // far moved its Screen to X 100, so its rendering lands there on the back buffer.
            Assert.Equal(100, screen[1].Position.X);
            // back at Z 20 is drawn before front at Z 10, even though front was added to the layer
            // first.
            Assert.Equal(new[] { back.Txtr, front.Txtr }, near.Render_Target.GetTexture().Drawn.Select(d => d.Texture));
            Assert.Equal(new[] { other.Txtr }, far.Render_Target.GetTexture().Drawn.Select(d => d.Texture));
        }

        [Fact]
        public void Images_outside_the_cameras_depth_range_are_culled()
        {
            Image inside = null, beyond = null, behind = null;
            Camera shot = null;
            TestGame game = TestGame.Shoot((g, camera) =>
            {
                shot = camera;
                Layer raised = new Layer();
                // beyond is reached through this layer raised by 100 and is expected to fall
                // outside the depth range, while inside at 250 falls within it.
                raised.Pos.Z = 100;
                inside = Picture(g, 250);
                beyond = Picture(g, 450);
                // behind at -1 is culled with the view where Shoot leaves it, and is drawn once
                // the view is moved to -10.
                behind = Picture(g, -1);
                camera.Add_Image(inside);
                camera.Add_Image(behind);
                raised.Add_Image(beyond);
                camera.Add_Layer(raised);
            });
            Assert.Equal(new[] { inside.Txtr }, shot.Render_Target.GetTexture().Drawn.Select(d => d.Texture));

            shot.View.Pos.Z = -10;
            game.Scene_Manager.Render();
            // After the view moves, inside (250) still comes before behind (-1), keeping the
            // back-to-front order.
            Assert.Equal(new[] { inside.Txtr, behind.Txtr }, shot.Render_Target.GetTexture().Drawn.Select(d => d.Texture));
        }

        [Fact]
        public void Draws_take_the_inherited_tint_and_opacity_and_the_background_clears_as_set()
        {
            Camera shot = null;
            TestGame game = TestGame.Shoot((g, camera) =>
            {
                shot = camera;
                Image image = Picture(g, 0);
                // There is one 0.5 per channel along the chain: red on the image, blue on the
                // frame, green on the camera, and opacity 0.5 on the layer. Every component
                // therefore lands at 127 of 255.
                image.Color.r = 0.5f;
                Frame frame = new Frame();
                frame.Color.b = 0.5f;
                frame.Add_Image(image);
                Layer layer = new Layer();
                layer.Opacity = 0.5f;
                layer.Add_Frame(frame);
                camera.Add_Layer(layer);
                camera.Color.g = 0.5f;
                // The clear colour (1, 0.5, 0) is expected as 255, 127, 0 with full alpha.
                camera.BG_Color = new COLOR(1, 0.5f, 0);
            });
            Texture2D target = shot.Render_Target.GetTexture();
            Assert.Equal(new Color(127, 127, 127, 127), target.Drawn[0].Color);
            Assert.Equal(new Color(255, 127, 0, 255), target.Cleared);

            // With Clear_BG off, the target's recorded clear becomes transparent black instead of
            // the background colour.
            shot.Clear_BG = false;
            game.Scene_Manager.Render();
            Assert.Equal(Color.TransparentBlack, target.Cleared);
        }

        [Fact]
        public void A_looping_animation_advances_once_per_render_and_the_renderer_crops_its_cel()
        {
            Camera shot = null;
            Animation cycle = new Animation();
            TestGame game = TestGame.Shoot((g, camera) =>
            {
                shot = camera;
                Image image = new Image(new Texture2D(g.GraphicsDevice, 32, 32));
                // Each frameset cuts its rectangle into 2×1 cels. A 32-wide, 16-high band split in
                // two gives 16×16 cels, top band first and then the bottom band, for four cels in
                // all.
                cycle.Add_Frameset(new Frameset(0, 0, 32, 16, 2, 1));
                cycle.Add_Frameset(new Frameset(0, 16, 32, 32, 2, 1));
                image.Add_Animation(cycle);
                image.Set_Animation(cycle);
                image.Loop();
                camera.Add_Image(image);
            });
            // The first crop comes from the render Shoot already did. Each later render advances
            // one cel, and the fifth wraps back to the first.
            List<Rectangle?> crops = new List<Rectangle?> { shot.Render_Target.GetTexture().Drawn[0].Source };
            for (int render = 0; render < 4; render++)
            {
                game.Scene_Manager.Render();
                crops.Add(shot.Render_Target.GetTexture().Drawn[0].Source);
            }

            Assert.Equal(new[] { "(0, 0, 16 x 16)", "(16, 0, 16 x 16)", "(0, 16, 16 x 16)", "(16, 16, 16 x 16)", "(0, 0, 16 x 16)" },
                crops.Select(c => c.ToString()));
        }

        [Fact]
        public void A_frame_set_on_a_stopped_image_holds_and_framesets_added_from_their_side_count()
        {
            Image image = null;
            TestGame game = TestGame.Shoot((g, camera) =>
            {
                image = new Image(new Texture2D(g.GraphicsDevice, 32, 16));
                Animation cycle = new Animation();
                // The frameset is linked from its own side and must still count toward the cels
                // Set_Frame can reach.
                new Frameset(0, 0, 32, 16, 2, 1).Add_to_Animation(cycle);
                image.Set_Animation(cycle);
                // Frames count from 1, so frame 2 is the second cel, at X 16.
                image.Set_Frame(2);
                camera.Add_Image(image);
            });
            Camera shot = image.Parent_Cameras[0];
            List<int> cels = new List<int> { shot.Render_Target.GetTexture().Drawn[0].Source.Value.X };
            for (int render = 0; render < 3; render++)
            {
                // The stopped image holds frame 2 through the first render. Loop starts it at
                // render 1, wrapping 2 to 1 (X 0) and then moving on to 2 (X 16).
                if (render == 1) image.Loop();
                game.Scene_Manager.Render();
                cels.Add(shot.Render_Target.GetTexture().Drawn[0].Source.Value.X);
            }
            Assert.Equal(new[] { 16, 16, 0, 16 }, cels);
        }

        [Fact]
        public void Playing_overshoots_once_then_rests_on_the_stop_frame_and_a_pause_holds()
        {
            // Process is called directly, one step per call, with no camera or render involved.
            Animations2DRenderer renderer = new TestGame(1).Scene_Manager.Animations_2D;
            Animation anim = new Animation();
            anim.Add_Frameset(new Frameset(0, 0, 30, 10, 3, 1));
            anim.Set_Frame(2);
            // Playing from frame 2 of 3 steps to 3, then once past the end to 4, then back to 2,
            // where it rests stopped.
            anim.Play();
            List<int> frames = new List<int>();
            for (int tick = 0; tick < 4; tick++) { renderer.Process(anim); frames.Add(anim.CurrentFrame); }
            Assert.Equal(new[] { 3, 4, 2, 2 }, frames);
            Assert.True(anim.Stopped);

            anim.Loop();
            // While paused, a step leaves the animation on frame 2. After Resume, looping runs 2
            // to 3 and then wraps to 1.
            anim.Pause();
            renderer.Process(anim);
            Assert.Equal(2, anim.CurrentFrame);
            anim.Resume();
            renderer.Process(anim);
            renderer.Process(anim);
            Assert.Equal(1, anim.CurrentFrame);
        }

        [Fact]
        public void The_debug_overlay_draws_each_string_and_its_shadow_for_one_frame()
        {
            Camera shot = null;
            TestGame game = TestGame.Shoot((g, camera) =>
            {
                shot = camera;
                camera.Debugging = true;
                camera.Debug.Add_Data("FPS: ", "60", 10, 20);
                camera.Debug.Add_Data("Score: ", "5", 10, 40);
            });
            List<SpriteDraw> strings = shot.Render_Target.GetTexture().Drawn;

            // Each string is drawn twice with prefix and value joined: first a black shadow one
            // pixel right and down, then white at the given position.
            Assert.Equal(new[] { "FPS: 60", "FPS: 60", "Score: 5", "Score: 5" }, strings.Select(d => d.Text));
            Assert.Equal(new[] { Color.Black, Color.White, Color.Black, Color.White }, strings.Select(d => d.Color));
            Assert.Equal(new[] { "(11, 21)", "(10, 20)" }, strings.Take(2).Select(d => d.Position.ToString()));
            Assert.All(strings, d => Assert.Equal("System/Arial", d.Font.Asset));

            // Nothing was added for the next frame, so that render draws none of the earlier
            // strings.
            game.Scene_Manager.Render();
            Assert.Empty(shot.Render_Target.GetTexture().Drawn);

            // Strings added while the overlay is off are not kept for when it is back on.
            shot.Debug.IsActive = false;
            shot.Debug.Add_Data("Off: ", "1", 0, 0);
            game.Scene_Manager.Render();
            shot.Debug.IsActive = true;
            game.Scene_Manager.Render();
            Assert.Empty(shot.Render_Target.GetTexture().Drawn);
            shot.Debugging = false;
            shot.Debug.Add_Data("Off: ", "2", 0, 0);
            game.Scene_Manager.Render();
            shot.Debugging = true;
            game.Scene_Manager.Render();
            Assert.Empty(shot.Render_Target.GetTexture().Drawn);
        }
    }
}
