using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using GameFrame;
using GameFrame.Nodes;
using GameFrame.Nodes.Devices;
using GameFrame.Nodes.Elements;
using GameFrame.Nodes.Elements.Images;

namespace Example
{
    //------------------------------------------------------------------
    /// <summary>
    /// A short game wired to GameFrame: one scene loops a sprite-sheet animation and ends the game
    /// when its timer stops.
    /// </summary>
    //------------------------------------------------------------------
    public class ExampleGame : Game
    {
        public SceneManager Scene_Manager;

        public ExampleGame()
        {
            // The scene manager makes the graphics device manager, so it is built in the constructor.
            Scene_Manager = new SceneManager(this);
        }

        protected override void Initialize()
        {
            Scene_Manager.Game_Data.Init(this);
            Scene_Manager.Add_Scene(new SheetScene(Scene_Manager, "Sheet"));
            base.Initialize();
        }

        protected override void Update(GameTime game_time)
        {
            Scene_Manager.Update(game_time);
            base.Update(game_time);
        }

        protected override void Draw(GameTime game_time)
        {
            Scene_Manager.Render();
            base.Draw(game_time);
        }

        static void Main()
        {
            using (ExampleGame game = new ExampleGame())
            {
                game.Run();
                Texture2D back_buffer = game.GraphicsDevice.BackBuffer;
                Console.WriteLine("Back buffer " + back_buffer.Width + " x " + back_buffer.Height + ", cleared to " + back_buffer.Cleared + ":");
                Print(back_buffer, "  ");
            }
        }

        /// <summary>
        /// Prints each draw that reached the surface, then, under it, what was drawn into its texture.
        /// </summary>
        static void Print(Texture2D surface, string indent)
        {
            foreach (SpriteDraw draw in surface.Drawn)
            {
                Console.WriteLine(indent + "draw of a " + draw.Texture.Width + " x " + draw.Texture.Height + " texture at " + draw.Position +
                    ", source " + draw.Source + ", colour " + draw.Color);
                if (draw.Texture.Drawn.Count > 0)
                {
                    Console.WriteLine(indent + "  inside it, cleared to " + draw.Texture.Cleared + ":");
                    Print(draw.Texture, indent + "    ");
                }
            }
        }
    }

    //------------------------------------------------------------------
    /// <summary>
    /// Shows a 4 x 1 sprite sheet as a looping animation through a scene camera placed on the
    /// system screen; an event exits the game once a timer stops at its limit.
    /// </summary>
    //------------------------------------------------------------------
    public class SheetScene : Scene
    {
        public SheetScene(SceneManager scene_manager, string id) : base(scene_manager, id) { }

        public override void Load()
        {
            // Sprite
            Animation cycle = new Animation();
            cycle.Add_Frameset(new Frameset(0, 0, 64, 16, 4, 1));
            Image sprite = new Image(Load_Texture2D("sheet"));
            sprite.Add_Animation(cycle);
            sprite.Set_Animation(cycle);
            sprite.Loop();
            sprite.Pos.X = 300;
            sprite.Pos.Y = 200;

            // Layer and camera
            Layer stage = new Layer();
            stage.Add_Image(sprite);
            stage.Add_to_Scene(this);
            Camera camera = new Camera();
            camera.Add_Layer(stage);
            camera.Add_to_Scene(this);
            SystemScreen.Add_Image(camera.Rendering);

            // Ending
            Timer clock = new Timer(Time_Manager);
            clock.OnLimitReach = LimitAction.Stop;
            clock.Set_Limit(TimeSpan.FromSeconds(0.1));
            clock.Play();
            Event ending = new Event();
            ending.Add_CauseGroup(new CauseGroup(new EventCause[] { delegate { return !clock.IsActive && clock.Get_Time() == clock.Get_Limit(); } }));
            ending.Add_Effect(delegate { Scene_Manager.Exit_Game(); });
            ending.Add_to_Manager(Event_Manager);
        }
    }
}
