/*
 * Holds a camera's display settings together with the scenes it belongs to and the layers, frames,
 * images, texts and sounds it lists. Each Add_ method skips an item already listed and, except for
 * sounds, also records the link on the other side: the scene's Cameras list or the item's
 * Parent_Cameras. Each Remove_ method undoes both sides. Sounds aside, changes to these lists run
 * under a lock on the camera, and scene links also lock the scene, camera first.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using GameFrame;
using GameFrame.Nodes;
using GameFrame.Nodes.Elements;

namespace GameFrame.Nodes.Devices
{
    public class Camera : Device
    {
        public float Opacity;
        public bool Clear_BG;
        public float Sound_Volume;
        public float Music_Volume;
        /// <summary>
        /// Starts null; Tool.Dispose(Camera) disposes it and its texture and sets it back to null.
        /// </summary>
        public RenderTarget2D Render_Target;
        public bool Debugging;
        public float StartRange;
        public float EndRange;
        public float Depth;

        public Image Rendering;

        public COLOR Color = new COLOR();
        public COLOR BG_Color = new COLOR();
        public List<Camera> Cameras_to_Remove = new List<Camera>();

        public CameraScreenData Screen = new CameraScreenData();
        public CameraViewData View = new CameraViewData();
        public Debugger Debug = new Debugger();

        /// <summary>
        /// Back-links to each scene whose Cameras list holds this camera; Tool.Dispose(Camera)
        /// walks a copy of this list to unlink the camera.
        /// </summary>
        public List<Scene> Parent_Scenes = new List<Scene>();
        public List<Layer> Layers = new List<Layer>();
        public List<Frame> Frames = new List<Frame>();
        public List<Image> Images = new List<Image>();
        public List<Text> Texts = new List<Text>();
        public List<Sound> Sounds = new List<Sound>();
        

        /// <summary>
        /// Sets full Opacity, a white Color, a black BG_Color with Clear_BG on, debugging off, a
        /// range of 0 to 500 and Depth 0.5; Rendering starts as an Image built with a null texture.
        /// </summary>
        public Camera()
        {
            Opacity = 1;
            Color.r = 1;
            Color.g = 1;
            Color.b = 1;

            Clear_BG = true;
            BG_Color.r = 0;
            BG_Color.g = 0;
            BG_Color.b = 0;

            Rendering = new Image(null);

            Debugging = false;

            StartRange = 0;
            EndRange = 500;

            Depth = .5f;
        }

        #region Add_Remove

        /// <summary>
        /// Takes the camera's lock and then the scene's; the duplicate check reads scene.Cameras
        /// only, so a second call with the same scene changes nothing.
        /// </summary>
        public void Add_to_Scene(Scene scene)
        {
            lock (this)
            {
                lock (scene)
                {
                    if (!scene.Cameras.Contains(this))
                    {
                        scene.Cameras.Add(this);
                        Parent_Scenes.Add(scene);
                    }
                }
            }
        }

        /// <summary>
        /// Takes the same two locks as adding, in the same order.
        /// </summary>
        public void Remove_From_Scene(Scene scene)
        {
            lock (this)
            {
                lock (scene)
                {
                    // List.Remove does nothing when the item is absent, so removing a scene that
                    // was never added leaves both lists unchanged.
                    scene.Cameras.Remove(this);
                    Parent_Scenes.Remove(scene);
                }
            }
        }

        /// <summary>
        /// Only the camera is locked; the layer's Parent_Cameras back-link is added under that same
        /// lock, and a layer already in Layers is skipped entirely.
        /// </summary>
        public void Add_Layer(Layer layer)
        {
            lock (this)
            {
                if (!Layers.Contains(layer))
                {
                    Layers.Add(layer);
                    layer.Parent_Cameras.Add(this);
                }
            }
        }

        public void Remove_Layer(Layer layer)
        {
            lock (this)
            {
                Layers.Remove(layer);
                layer.Parent_Cameras.Remove(this);
            }
        }

        /// <summary>
        /// Frames, images and texts below follow Add_Layer's pattern: skip a listed item, otherwise
        /// add it here and add this camera to its Parent_Cameras, all under the camera's lock.
        /// </summary>
        public void Add_Frame(Frame frame)
        {
            lock (this)
            {
                if (!Frames.Contains(frame))
                {
                    Frames.Add(frame);
                    frame.Parent_Cameras.Add(this);
                }
            }
        }

        public void Remove_Frame(Frame frame)
        {
            lock (this)
            {
                Frames.Remove(frame);
                frame.Parent_Cameras.Remove(this);
            }
        }

        public void Add_Image(Image element)
        {
            lock (this)
            {
                if (!Images.Contains(element))
                {
                    Images.Add(element);
                    element.Parent_Cameras.Add(this);
                }
            }
        }

        public void Remove_Image(Image element)
        {
            lock (this)
            {
                Images.Remove(element);
                element.Parent_Cameras.Remove(this);
            }
        }

        public void Add_Text(Elements.Text element)
        {
            lock (this)
            {
                if (!Texts.Contains(element))
                {
                    Texts.Add(element);
                    element.Parent_Cameras.Add(this);
                }
            }
        }

        public void Remove_Text(Elements.Text element)
        {
            lock (this)
            {
                Texts.Remove(element);
                element.Parent_Cameras.Remove(this);
            }
        }
        
		/// <summary>
		/// Sounds keep no back-link to the camera, so removal only touches this list. Sound
		/// changes are made without the lock the other lists use.
		/// </summary>
		public void Add_Sound(Elements.Sound element)
		{
			if (!Sounds.Contains(element))
			{
				Sounds.Add(element);
			}
		}

		public void Remove_Sound(Elements.Sound element)
		{
			Sounds.Remove(element);
		}
        #endregion
    }

}
