/*
 * Checks bitmap text: glyphs are cut from a strip texture at marker pixels, laid out line by line
 * with padding and alignment, and drawn through the text's body. Write and Strip build the fixture
 * most tests share, and Layout reads back where each letter was placed. The rendering tests go
 * through TestGame.Shoot, which runs one frame and leaves the camera's drawn sprites to inspect.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

using GameFrame.Nodes;
using GameFrame.Nodes.Devices;
using GameFrame.Nodes.Elements;

namespace GameFrame.Tests
{
    // Bitmap text.
    public class TextTests : StandInTest
    {
        /// <summary>
        /// A strip of two glyphs, each followed by a marker pixel: 'A' at 0..2 (marker at 3) and
        /// 'B' at 4..9 (marker at 10); 'X' is past the strip's end.
        /// </summary>
        static Text Write(Alignment h_align, Alignment v_align, string script)
        {
            Text text = new Text(Strip(11, 3, 10));
            text.H_Align = h_align;
            text.V_Align = v_align;
            text.H_Padding = 1;
            text.V_Padding = 2;
            // '\n' breaks lines, and the last argument is the frame count per glyph. With 1, each
            // glyph is a single crop; the looping test's 2 splits a 4-wide glyph into two 2-wide
            // crops.
            text.Set_CharacterChart('\n', "ABX", 1);
            text.Set_Text(script);
            return text;
        }

        /// <summary>A white strip 4 pixels high with a marker pixel at each given column.</summary>
        static Texture2D Strip(int width, params int[] markers)
        {
            Texture2D strip = new Texture2D(null, width, 4);
            Color[] pixels = Enumerable.Repeat(Color.White, width * 4).ToArray();
            // Each marker index is below width, so every marker lands in the top row of the strip.
            foreach (int marker in markers) pixels[marker] = new Color(0, 255, 0);
            strip.SetData(pixels);
            return strip;
        }

        static string Layout(Text text)
        {
            // Gives one x,y pair per image in Body.Images order, joined by spaces.
            return string.Join(" ", text.Body.Images.Select(letter => letter.Pos.X + "," + letter.Pos.Y));
        }

        [Fact]
        public void Glyphs_cut_at_the_markers_are_laid_out_by_line_and_drawn_through_the_body()
        {
            Text text = null;
            Camera shot = null;
            TestGame.Shoot((game, camera) =>
            {
                shot = camera;
                text = Write(Alignment.Left, Alignment.Top, "AB\nB");
                text.Add_to_Camera(shot);
            });

            Assert.Equal("AB\nB", text.Get_Text());
            // Left/top layout puts A at 0 and B after A's 3 pixels plus H_Padding 1, at 4. The
            // second line steps down by the glyph height 4 plus V_Padding 2, to 6.
            Assert.Equal("0,0 4,0 0,6", Layout(text));
            Assert.Equal(new[] { "(0, 0, 3 x 4)", "(4, 0, 6 x 4)", "(4, 0, 6 x 4)" },
                shot.Render_Target.GetTexture().Drawn.Select(d => d.Source.ToString()));
            // Width is the widest line: 3 + 1 + 6 = 10.
            Assert.Equal(10, text.Get_Width());
            text.Set_Text("A");
            Assert.Equal(3, text.Get_Width());
        }

        [Fact]
        public void Alignment_offsets_each_line_empty_lines_take_a_step_and_characters_off_the_chart_are_dropped()
        {
            // Centering subtracts half of each line's width and half the block height. Line one is
            // 10 wide, so x starts at -5; two 6-pixel lines make 12, so y starts at -6.
            Assert.Equal("-5,-6 -1,-6 -3,0", Layout(Write(Alignment.Center, Alignment.Center, "AB\nB")));
            // The empty middle line still takes its 6-pixel step, so three lines total 18 and y
            // goes -9 then 3. A is 3 wide, so its x is -1.5.
            Assert.Equal("-1.5,-9 -3,3", Layout(Write(Alignment.Center, Alignment.Center, "A\n\nB")));
            Assert.Equal("0,6", Layout(Write(Alignment.Left, Alignment.Top, "\nB")));
            Text right = Write(Alignment.Right, Alignment.Bottom, "AXB\nB");
            // 'X' has no glyph in the 11-pixel strip, so it is dropped from both the layout and
            // the text. Right/bottom alignment subtracts the whole line width and the whole block
            // height.
            Assert.Equal("-10,-12 -6,-12 -6,-6", Layout(right));
            Assert.Equal("AB\nB", right.Get_Text());
        }

        [Fact]
        public void A_looping_text_steps_through_its_glyph_frames()
        {
            Camera shot = null;
            TestGame game = TestGame.Shoot((g, camera) =>
            {
                shot = camera;
                Text text = new Text(Strip(5, 4));
                text.Set_CharacterChart('\n', "A", 2);
                text.Set_Text("A");
                text.Loop();
                text.Add_to_Camera(shot);
            });
            // The first crop comes from the frame Shoot already ran. Each further Render advances
            // one glyph frame and wraps after the second.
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
            TestGame.Shoot((game, camera) =>
            {
                shot = camera;
                Frame frame = new Frame();
                frame.Pos.X = 50;
                frame.Color.r = 0.5f;
                frame.Opacity = 0.5f;
                Text text = Write(Alignment.Left, Alignment.Top, "A");
                text.Add_to_Frame(frame);
                Image image = new Image(text.Txtr);
                // The test reads drawn[1] as this image and drawn[0] as the letter, so Z 1 is
                // expected to draw it after the text.
                image.Pos.Z = 1;
                image.Add_to_Frame(frame);
                frame.Add_to_Camera(shot);
            });
            List<SpriteDraw> drawn = shot.Render_Target.GetTexture().Drawn;
            // Red 0.5 and opacity 0.5 both show as 127 of 255, and the letter must carry the same
            // colour and transform as the image.
            Assert.Equal(new Color(127, 255, 255, 127), drawn[1].Color);
            Assert.Equal(drawn[1].Color, drawn[0].Color);
            Assert.Equal(drawn[1].Transform, drawn[0].Transform);
        }
    }
}
