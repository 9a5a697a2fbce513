/*
 * SceneManager owns the shared per-game services and the list of live scenes, and sequences each
 * frame's update and render. The Scene constructor reads the managers, game data and screen this
 * constructor builds, so scenes can only be created after it. Update records the frame time and
 * polls controllers. While the system guide is hidden, it also updates players, storage and active
 * scenes, then applies queued scene additions and removals. The global event and media managers
 * run every frame. Render runs the 3D sensor, 2D animation, 2D graphics and audio renderers in
 * that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using GameFrame.Nodes;
using GameFrame.Nodes.Devices;
using GameFrame.Nodes.Elements;
using GameFrame.Renderers;

namespace GameFrame
{
    public class SceneManager
    {
        // Manager Components
        public ControllerManager Controller_Manager;
        public PlayerManager Player_Manager;
        public StorageManager Storage_Manager;
        public EventManager Event_Manager;
        public MediaManager Media_Manager;

        // Game Data
        public GameData Game_Data;

        // Game Scenes
        public List<SceneData> Scene_Data;
        public List<Scene> Scenes_to_Add;
        public List<Scene> Scenes_to_Remove;
        public List<Scene> Scenes;
        public List<Type> SceneTypes;

        // System Values
        public Camera SystemScreen;                
        public Sensors3DRenderer Sensors_3D;
        public Animations2DRenderer Animations_2D;        
        public Graphics2DRenderer Graphics_2D;        
        public AudioRenderer Audio;

        // Delegates
        public delegate void ExitGame();
        public ExitGame Exit_Game;
        public delegate void ExitingGame();
        public ExitingGame Destroy_Game;
        public float[] BlmSettings;
        public bool Shutdown;

        //------------------------------------------------------------------
        /// <summary>
        /// Defines the current task of the current Scene Manager instance.
        /// </summary>
        //------------------------------------------------------------------
        enum Task
        {
            Idle,
            Processing,
            Stacking
        }
        private Task CurrentTask;


        //------------------------------------------------------------------
        /// <summary>
        /// Initiates a new instance of the Scene Manager and initializes the related fields and properties.
        /// </summary>
        /// <param name="game">The Game responsible for invoking the functionality of the scene manager.</param>
        //------------------------------------------------------------------
        public SceneManager(Game game)
        {
            Controller_Manager = new ControllerManager();
            Player_Manager = new PlayerManager();
            Event_Manager = new EventManager();
            Media_Manager = new MediaManager();

            Scene_Data = new List<SceneData>();
            Scenes_to_Add = new List<Scene>();
            Scenes_to_Remove = new List<Scene>();
            Scenes = new List<Scene>();
            SceneTypes = new List<Type>();
            SystemScreen = new Camera();
            BlmSettings = new float[6];

            // Built from the controller and player managers, so those two must be created above
            // it.
            Storage_Manager = new StorageManager(Controller_Manager, Player_Manager);
            Game_Data = new GameData(game);
            // Exit_Game sets Shutdown before asking the game to exit; Destroy_Game calls game.Exit
            // directly without setting the flag.
            Exit_Game = Exit;
            Destroy_Game = game.Exit;

            // Renderers receive this manager before the constructor finishes, after every field
            // above has been assigned.
            Sensors_3D = new Sensors3DRenderer(this);
            Animations_2D = new Animations2DRenderer(this);
            Graphics_2D = new Graphics2DRenderer(this);
            Audio = new AudioRenderer(this);
        }

        void Exit()
        {
            Shutdown = true;
            Destroy_Game();
        }
        //------------------------------------------------------------------
        /// <summary>
        /// Updates game settings and invokes observed change operations.
        /// </summary>
        //------------------------------------------------------------------
        public void Update_Settings()
        {
            // Graphics Devices
            Game_Data.GraphDev_Manager.PreferredBackBufferWidth = SystemScreen.Screen.Width;
            // Copies SystemScreen.Screen's size into the preferred back-buffer size and applies
            // both values with one ApplyChanges call.
            Game_Data.GraphDev_Manager.PreferredBackBufferHeight = SystemScreen.Screen.Height;
            Game_Data.GraphDev_Manager.ApplyChanges();
        }

        // ---------------------------
        // Manager Interface
        // ---------------------------
        public Scene Find_Scene(string id)
        {
            // Searches only live scenes, not ones still waiting in Scenes_to_Add, and returns the
            // first with a matching ID, or null.
            foreach (Scene s in Scenes)
                if (s.ID == id)
                    return s;
            return null;
        }
        public void Add_Scene(Scene scene) { lock (Scenes_to_Add) Scenes_to_Add.Add(scene); }
        /// <summary>
        /// Both overloads lock on the scene itself around Tool.Dispose; the id overload does this
        /// for every live scene with that ID.
        /// </summary>
        public void Remove_Scene(Scene scene) { lock (scene) Tool.Dispose(scene); }
        public void Remove_Scene(string id)
        {
            foreach (Scene s in Scenes)
                if (s.ID == id)
                    lock (s) Tool.Dispose(s);
        }
        /// <summary>
        /// The id overloads affect every live scene with that ID; the scene overloads do nothing
        /// for a scene not yet in Scenes.
        /// </summary>
        public void Play_Scene(string id) { foreach (Scene s in Scenes) if (s.ID == id) s.IsActive = true; }
        public void Play_Scene(Scene scene) { if (Scenes.Contains(scene)) scene.IsActive = true; }
        public void Pause_Scene(string id) { foreach (Scene s in Scenes) if (s.ID == id) s.IsActive = false; }
        public void Pause_Scene(Scene scene) { if (Scenes.Contains(scene)) scene.IsActive = false; }

        //------------------------------------------------------------------
        /// <summary>
        /// Sequentially updates the Scene Manager, systems and scenes.
        /// </summary>
        //------------------------------------------------------------------
        public void Update(GameTime game_time)
        {
            Game_Data.Time.Game_Time = game_time;

            // Process update of all active controller inputs.
            Controller_Manager.Update();

            // While the system guide is open, players, storage and scenes are frozen and queued
            // scene changes wait; controllers, global events and media still update.
            if (!Guide.IsVisible)
            {
                // Process update of all player instances.
                Player_Manager.Update();

                // Update Storage
                Storage_Manager.Update();

                // Process update on all active scenes.
                foreach (Scene s in Scenes) if (s.IsActive) s.Update();

                // Add all new scenes
                foreach (Scene scene in Scenes_to_Add) lock (Scenes) Scenes.Add(scene);
                // The queues are applied only after the scene loop, because changing Scenes inside
                // that foreach would throw. A scene added here first updates next frame, and a
                // scene queued for both add and remove ends up out of Scenes.
                Scenes_to_Add.Clear();

                // Remove all old scenes
                foreach (Scene scene in Scenes_to_Remove) lock (Scenes) Scenes.Remove(scene);
                Scenes_to_Remove.Clear();
            }

            // Update Event Handler
            Event_Manager.Update();

            // Update Media Manager
            Media_Manager.Update();
        }

        public void Render()
        {
            // Render 3-Dimensional Content
            Sensors_3D.Render(this);

            // Only 2D animations are skipped while the guide is visible; 3D sensors, 2D graphics
            // and audio still render.
            if (!Guide.IsVisible)
            {
                // Render 2-Dimensional Content
                Animations_2D.Render(this);
            }

            // Render Graphical Content
            Graphics_2D.Render();

            // Render Audio & Music
            Audio.Render(this);
        }
    }
}
