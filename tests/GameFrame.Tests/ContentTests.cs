/*
 * Checks content loading through a Scene and the game's content manager: textures, models, sounds
 * and songs load by asset name, a repeat load gives the same texture object, a Frame is read from
 * an .xnb file, and an unknown name throws ContentLoadException.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

using GameFrame.Nodes;

namespace GameFrame.Tests
{
    // Content loading.
    public class ContentTests : StandInTest
    {
        [Fact]
        public void Assets_load_once_from_the_content_folder_and_a_frame_through_its_reader()
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Content", "Written");
            Directory.CreateDirectory(folder);
            // Empty files are enough because the test only checks the asset names that the loaded
            // objects report.
            foreach (string file in new[] { "robot.x", "ding.wav", "tune.mp3" }) File.WriteAllText(Path.Combine(folder, file), "");
            // Three floats, read back below as the frame's X, Y and Z position.
            using (BinaryWriter writer = new BinaryWriter(File.Create(Path.Combine(folder, "spawn.xnb"))))
            {
                writer.Write(1f);
                writer.Write(2f);
                writer.Write(3f);
            }
            TestGame game = TestGame.Play(1, null);
            Scene scene = new Scene(game.Scene_Manager, "loader");

            Texture2D sheet = scene.Load_Texture2D("sheet");
            Color[] pixels = new Color[sheet.Width * sheet.Height];
            sheet.GetData(pixels);
            Assert.Equal(new[] { 64, 16 }, new[] { sheet.Width, sheet.Height });
            Assert.Equal(new Color(112, 112, 112), pixels[16]);
            // The second load returns the cached texture rather than a new one.
            Assert.Same(sheet, scene.Load_Texture2D("sheet"));
            Assert.Equal("Written/robot", scene.Load_Model("Written/robot").Asset);
            Assert.Equal("Written/ding", scene.Load_Sound("Written/ding").Asset);
            Assert.Equal("Written/tune", scene.Load_Song("Written/tune").Name);
            Frame spawn = game.Content.Load<Frame>("Written/spawn");
            Assert.Equal(new[] { 1f, 2f, 3f }, new[] { spawn.Pos.X, spawn.Pos.Y, spawn.Pos.Z });
        }

        [Fact]
        public void A_missing_asset_throws()
        {
            TestGame game = TestGame.Play(1, null);
            Assert.Throws<ContentLoadException>(() => new Scene(game.Scene_Manager, "loader").Load_Texture2D("nothing"));
        }
    }
}
