/*
 * Scene is the unit a SceneManager drives each frame. Its constructor borrows the manager's shared
 * screen, controller, player and storage managers and creates the scene's own camera, time manager
 * and three event managers. It then sets every subsystem flag to true and calls the overridable
 * Load. The SceneManager calls Update only while IsActive is true, and Update advances the scene
 * clock before running input, sense and general events. Camera and layer registration take a lock
 * on the scene; content loads go through the game's content manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

using GameFrame.Nodes;
using GameFrame.Nodes.Devices;
using GameFrame.Nodes.Elements;
using GameFrame.Renderers;


namespace GameFrame
{
    //------------------------------------------------------------------
    /// <summary>
    /// Defines how a scene should behave in-game.
    /// </summary>
    //------------------------------------------------------------------
    public class Scene
    {
        // ------------------------------------------------
        // Properties
        // ------------------------------------------------
        public bool IsActive;
        public string ID;
        
        // Screens & Layers
        public SceneManager Scene_Manager;
        public Camera SystemScreen;
        public Camera SceneScreen;
        public Layer Scene_Layer = new Layer();

        // Managers
        public PlayerManager Player_Manager;
        public ControllerManager Controller_Manager;
        public List<Player> Players;
        public StorageManager Storage_Manager;
        public TimeManager Time_Manager;

        // Event Manager
        public EventManager Event_Manager;
        public EventManager Input_Manager;
        public EventManager Sense_Manager;

        // Collections
        public List<Camera> Cameras = new List<Camera>();
        public List<Sense> Senses = new List<Sense>();
        public List<Layer> Layers = new List<Layer>();

        // Threading
        enum Task { Idle, Processing, Stacking }
        private Task CurrentTask;

        // Renderers
        public bool Input_Active;
        public bool AI_Active;
        public bool Logic_Active;
        public bool Sense_Active;
        public bool Animations_Active;
        public bool Graphics_2D_Active;
        public bool Graphics_3D_Active;
        public bool Sound_Active;
        public bool Music_Active;
        public bool ForceFeedback_Active;

        //------------------------------------------------------------------
        /// <summary>
        /// Constructor of the scene class will initiate the the scenes fields and
        /// properties with the provided scene manager.
        /// </summary>
        /// <param name="scene_manager">The scene manager the scene will use.</param>
        /// <param name="id">The identifier of the scene.</param>
        //------------------------------------------------------------------
        public Scene(SceneManager scene_manager, string id)
        {
            // scene_manager must be fully constructed, since its shared managers and Game_Data are
            // read below. Load is called last from this base constructor, so a derived override
            // runs after the derived field initializers but before the derived constructor body.
            IsActive = true;
            ID = id;

            // Screens & Layers
            Scene_Manager = scene_manager;
            SystemScreen = scene_manager.SystemScreen;
            SceneScreen = new Camera();
            Controller_Manager = scene_manager.Controller_Manager;
            Player_Manager = scene_manager.Player_Manager;
            // This is the player manager's own list object, so changes made through either field
            // are seen by both.
            Players = scene_manager.Player_Manager.Players;
            Storage_Manager = scene_manager.Storage_Manager;
            // Built over the shared Game_Data.Time, which SceneManager.Update refreshes with the
            // frame's GameTime before any scene updates.
            Time_Manager = new TimeManager(scene_manager.Game_Data.Time);

            // Event Managers
            Event_Manager = new EventManager();
            Input_Manager = new EventManager();
            Sense_Manager = new EventManager();

            // Rendering Logical Match
            Input_Active = true;
            AI_Active = true;
            Logic_Active = true;
            Sense_Active = true;
            Animations_Active = true;
            Graphics_2D_Active = true;
            Graphics_3D_Active = true;
            Sound_Active = true;
            Music_Active = true;
            ForceFeedback_Active = true;

            // Load Scene
            Load();
        }

        //------------------------------------------------------------------
        /// <summary>
        /// Responsible for updating and managing all scene relevant code and information.
        /// </summary>
        //------------------------------------------------------------------
        public virtual void Update()
        {
            // Time of the Scene
            Time_Manager.Update();

            // Scene Event Manager
            Input_Manager.Update();
            // Input events are checked before sense events, and both before the general
            // Event_Manager. Within one frame, a general event therefore sees whatever input and
            // sense effects have already done. Update itself does not read IsActive.
            Sense_Manager.Update();
            Event_Manager.Update();
        }

        // Quick Access
        public float dt() { return Time_Manager.DeltaTime; }

        // ---------------------------
        // Scene Manager Connection
        // ---------------------------
        public void Add_to_Manager(SceneManager manager) { if (!manager.Scenes.Contains(this)) manager.Scenes_to_Add.Add(this); }
        /// <summary>
        /// Like Add_to_Manager, this only queues. SceneManager.Update applies additions and then
        /// removals after updating the active scenes, and only on frames when the guide is hidden.
        /// </summary>
        public void Remove_From_Manager(SceneManager manager) { manager.Scenes_to_Remove.Add(this); }
        /// <summary>
        /// Play and Pause only flip IsActive, which SceneManager.Update reads to decide whether to
        /// call Update on this scene.
        /// </summary>
        public void Play() { IsActive = true; }
        public void Pause() { IsActive = false; }

        // ---------------------------
        // Scene Membership Management
        // ---------------------------
        public void Add_Camera(Camera camera)
        {
            // Camera and layer changes lock on the scene object itself, the same monitor
            // SceneManager.Remove_Scene takes around a scene; sense changes take no lock.
            lock (this)
                if (!Cameras.Contains(camera))
                    Cameras.Add(camera); 
        }
        public void Remove_Camera(Camera camera) { lock (this) Cameras.Remove(camera); }
        public void Add_Sense(Sense sense) { if (!Senses.Contains(sense)) Senses.Add(sense); }
        public void Remove_Sense(Sense sense) { Senses.Remove(sense); }

        // ---------------------------
        // Layer Management
        // ---------------------------
        public void Add_Layer(Layer layer) { lock (this) if (!Layers.Contains(layer)) Layers.Add(layer); }
        public void Remove_Layer(Layer layer) { lock(this) Layers.Remove(layer); }

        // ---------------------------
        // Misc Functions
        // ---------------------------
        public Texture2D Load_Texture2D(string content) { return Scene_Manager.Game_Data.Content_Manager.Load<Texture2D>(content); }
        public Model Load_Model(string content) { return Scene_Manager.Game_Data.Content_Manager.Load<Model>(content); }
        public SoundEffect Load_Sound(string content) { return Scene_Manager.Game_Data.Content_Manager.Load<SoundEffect>(content); }
        public Song Load_Song(string content) { return Scene_Manager.Game_Data.Content_Manager.Load<Song>(content); }


        // ---------------------------
        // Load Method
        // ---------------------------
        public virtual void Load()
        {
        }
    }
}
