using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;

namespace GameFrame
{
    public class GameData
    {
        public Microsoft.Xna.Framework.GraphicsDeviceManager GraphDev_Manager;
        public ContentManager Content_Manager;
        public GraphicsDevice Graphics_Device;
        public SpriteBatch Sprite_Batch;
        public AudioEngine Audio_Engine;
        public SoundBank Sound_Bank;
        public WaveBank Wave_Bank;
        public TimeData Time = new TimeData();

        #region Set up / Init
        /// <summary>
        /// For this class to work properly it needs to be initialized in the games Initialize method.
        /// </summary>
        /// <param name="game">The base class this game is ran from (needed for full functionality).</param>
        public GameData(Microsoft.Xna.Framework.Game game)
        {
            // The graphics device manager has to be created in the game constructor, before
            // Initialize runs.
            GraphDev_Manager = new Microsoft.Xna.Framework.GraphicsDeviceManager(game);
            Content_Manager = game.Content;
        }
        /// <summary>
        /// Game.GraphicsDevice exists only after the device is created, so this has to run in
        /// Initialize.
        /// </summary>
        public void Init(Microsoft.Xna.Framework.Game game)
        {
            Graphics_Device = game.GraphicsDevice;
            Sprite_Batch = new SpriteBatch(Graphics_Device);
        }
        #endregion
    }
    public class TimeData
    {
        /// <summary>
        /// The Game_Time needs to be passed through the Update method in order for the game to run properly.
        /// </summary>
        public Microsoft.Xna.Framework.GameTime Game_Time;
        public float GameSpeed;

        public TimeData()
        {
            // Global multiplier applied to every timer's delta; 1 is normal speed.
            GameSpeed = 1.0f;
        }
    }
}
