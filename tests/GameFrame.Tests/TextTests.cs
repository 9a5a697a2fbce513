using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

using GameFrame.Nodes;
using GameFrame.Nodes.Devices;
using GameFrame.Nodes.Elements;

namespace GameFrame.Tests
{
    // Job 4: bitmap text.
    public class TextTests : StandInTest
    {
        /// <summary>
        /// A strip of two glyphs, each followed by a marker pixel: 'A' at 0..2 (marker at 3) and
        /// 'B' at 4..9 (marker at 10); 'X' is past the strip's end.
        /// </summary>
        static Text Write(Alignment h_align, Alignment v_align, string script)
        {
            Texture2D strip = new Texture2D(null, 11, 4);
            Color[] pixels = Enumerable.Repeat(Color.White, 44).ToArray();
            pixels[3] = pixels[10] = new Color(0, 255, 0);
            strip.SetData(pixels);
            Text text = new Text(strip);
            text.H_Align = h_align;
            text.V_Align = v_align;
            text.H_Padding = 1;
            text.V_Padding = 2;
            text.Set_CharacterChart('\n', "ABX", 1);
            text.Set_Text(script);
            return text;
        }

        static string Layout(Text text)
        {
            return string.Join(" ", text.Body.Images.Select(letter => letter.Pos.X + "," + letter.Pos.Y));
        }

        [Fact]
        public void Glyphs_cut_at_the_markers_are_laid_out_by_line_and_drawn_through_the_body()
        {
            Text text = null;
            Camera shot = null;
            TestGame.Play(1, game =>
            {
                Scene scene = new Scene(game.Scene_Manager, "scene");
                game.Scene_Manager.Add_Scene(scene);
                shot = new Camera();
                shot.Add_to_Scene(scene);
                text = Write(Alignment.Left, Alignment.Top, "AB\nB");
                text.Add_to_Camera(shot);
            });

            Assert.Equal("AB\nB", text.Get_Text());
            Assert.Equal("0,0 4,0 0,6", Layout(text));
            Assert.Equal(new[] { "(0, 0, 3 x 4)", "(4, 0, 6 x 4)", "(4, 0, 6 x 4)" },
                shot.Render_Target.GetTexture().Drawn.Select(d => d.Source.ToString()));
            Assert.Equal(10, text.Get_Width());
            text.Set_Text("A");
            Assert.Equal(3, text.Get_Width());
        }

        [Fact]
        public void Alignment_offsets_each_line_and_characters_off_the_chart_are_dropped()
        {
            Assert.Equal("-5,-6 -1,-6 -3,0", Layout(Write(Alignment.Center, Alignment.Center, "AB\nB")));
            Text right = Write(Alignment.Right, Alignment.Bottom, "AXB\nB");
            Assert.Equal("-10,-12 -6,-12 -6,-6", Layout(right));
            Assert.Equal("AB\nB", right.Get_Text());
        }

        [Fact]
        public void A_looping_text_steps_through_its_glyph_frames()
        {
            Texture2D strip = new Texture2D(null, 5, 4);
            Color[] pixels = Enumerable.Repeat(Color.White, 20).ToArray();
            pixels[4] = new Color(0, 255, 0);
            strip.SetData(pixels);
            Camera shot = null;
            TestGame game = TestGame.Play(1, g =>
            {
                Scene scene = new Scene(g.Scene_Manager, "scene");
                g.Scene_Manager.Add_Scene(scene);
                shot = new Camera();
                shot.Add_to_Scene(scene);
                Text text = new Text(strip);
                text.Set_CharacterChart('\n', "A", 2);
                text.Set_Text("A");
                text.Loop();
                text.Add_to_Camera(shot);
            });
            List<string> crops = new List<string> { shot.Render_Target.GetTexture().Drawn[0].Source.ToString() };
            for (int render = 0; render < 2; render++)
            {
                game.Scene_Manager.Render();
                crops.Add(shot.Render_Target.GetTexture().Drawn[0].Source.ToString());
            }
            Assert.Equal(new[] { "(0, 0, 2 x 4)", "(2, 0, 2 x 4)", "(0, 0, 2 x 4)" }, crops);
        }

        [Fact]
        public void Letters_of_a_text_in_a_frame_inherit_the_frame_as_its_images_do()
        {
            Camera shot = null;
            TestGame.Play(1, game =>
            {
                Scene scene = new Scene(game.Scene_Manager, "scene");
                game.Scene_Manager.Add_Scene(scene);
                shot = new Camera();
                shot.Add_to_Scene(scene);
                Frame frame = new Frame();
                frame.Pos.X = 50;
                frame.Color.r = 0.5f;
                frame.Opacity = 0.5f;
                Text text = Write(Alignment.Left, Alignment.Top, "A");
                text.Add_to_Frame(frame);
                Image image = new Image(text.Txtr);
                image.Pos.Z = 1;
                image.Add_to_Frame(frame);
                frame.Add_to_Camera(shot);
            });
            List<SpriteDraw> drawn = shot.Render_Target.GetTexture().Drawn;
            Assert.Equal(new Color(127, 255, 255, 127), drawn[1].Color);
            Assert.Equal(drawn[1].Color, drawn[0].Color);
            Assert.Equal(drawn[1].Transform, drawn[0].Transform);
        }
    }
}
