using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

using GameFrame.Nodes.Devices;
using GameFrame.Nodes.Elements;

namespace GameFrame.Tests
{
    // Job 4: bitmap text.
    public class TextTests : StandInTest
    {
        /// <summary>
        /// A strip of two glyphs, each followed by a marker pixel: 'A' at 0..2 (marker at 3) and
        /// 'B' from 5 (marker at 10).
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
            text.Set_CharacterChart('\n', "AB", 1);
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
            Assert.Equal("0,0 3,0 0,6", Layout(text));
            Assert.Equal(8, text.Get_Width());
            Assert.Equal(new[] { "(0, 0, 2 x 4)", "(5, 0, 4 x 4)", "(5, 0, 4 x 4)" },
                shot.Render_Target.GetTexture().Drawn.Select(d => d.Source.ToString()));
        }

        [Fact]
        public void Alignment_offsets_each_line_and_characters_off_the_chart_are_dropped()
        {
            Assert.Equal("-3.5,-6 -0.5,-6 -2,0", Layout(Write(Alignment.Center, Alignment.Center, "AB\nB")));
            Text right = Write(Alignment.Right, Alignment.Bottom, "AXB\nB");
            Assert.Equal("-7,-12 -4,-12 -4,-6", Layout(right));
            Assert.Equal("AB\nB", right.Get_Text());
        }
    }
}
