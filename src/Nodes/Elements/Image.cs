/*
 * A drawable element that holds a texture, an opacity and a colour, and forwards playback commands
 * to whichever Animation is current. It keeps two-way links with the layers, frames and cameras
 * that contain it. Each Add_to_ method puts the image into the container's Images list and the
 * container into the matching Parent_ list, and each Remove_ method undoes both sides.
 * Remove_From_All walks the Parent_ lists to detach the image from every container at once.
 * Animations are linked the other way round: the image is the owner, and each Animation lists its
 * images in Parent_Images.
 */
using GameFrame.Nodes;
using GameFrame.Nodes.Devices;
using GameFrame.Nodes.Elements;
using GameFrame.Nodes.Elements.Images;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace GameFrame.Nodes.Elements
{
    public class Image : Element
    {
        public float Opacity;
        public COLOR Color = new COLOR();

        public Texture2D Txtr;

        /// <summary>
        /// Null until Set_Animation is called, so Set_Frame and the playback methods below throw
        /// NullReferenceException if they are called first.
        /// </summary>
        public Animation CurrentAnimation;

        #region Node Collections
        /// <summary>
        /// Back-references kept in step with each container's Images list by the Add_to_ and
        /// Remove_From_ methods below and by Frame.Add_Image. Editing only one side directly leaves
        /// the pair out of step.
        /// </summary>
        public List<Layer> Parent_Layers = new List<Layer>();
        public List<Frame> Parent_Frames = new List<Frame>();
        public List<Camera> Parent_Cameras = new List<Camera>();
        #endregion

        #region Owned Collections
        public List<Animation> Animations = new List<Animation>();
        #endregion

        /// <summary>
        /// Starts fully opaque, with r, g and b at 1 and no current animation.
        /// </summary>
        public Image(Texture2D texture)
        {
            Txtr = texture;
            Opacity = 1.0f;
            Color.r = 1f;
            Color.g = 1f;
            Color.b = 1f;

            CurrentAnimation = null;
        }

        /// <summary>
        /// Does not require the animation to be in Animations; the current animation and the owned
        /// list are independent.
        /// </summary>
        public void Set_Animation(Animation animation)
        {
            CurrentAnimation = animation;
        }

        /// <summary>
        /// Sets both the current frame and the stop frame of the animation, so a stopped animation
        /// is held on this frame when the renderer processes it.
        /// </summary>
        public void Set_Frame(int frame)
        {
            CurrentAnimation.Set_Frame(frame);
        }

        #region Animation Functions

        public void Play()
        {
            CurrentAnimation.Play();
        }

        public void Loop()
        {
            CurrentAnimation.Loop();
        }

        public void Pause()
        {
            CurrentAnimation.Pause();
        }

        public void Resume()
        {
            CurrentAnimation.Resume();
        }

        public void Stop()
        {
            CurrentAnimation.Stop();
        }
        #endregion

        #region Assigned Collections
        #region Add Item
        /// <summary>
        /// The duplicate check looks only at the layer's list. If the layer already holds this
        /// image nothing changes, so Parent_Layers never gains a second entry.
        /// </summary>
        public void Add_to_Layer(Layer layer)
        {
            lock (this)
            {
                if (!layer.Images.Contains(this))
                {
                    layer.Images.Add(this);
                    Parent_Layers.Add(layer);
                }
            }
        }
        #endregion

        #region Remove Item
        /// <summary>
        /// List.Remove on an absent item does nothing, so calling this for a layer that does not
        /// hold the image changes neither list.
        /// </summary>
        public void Remove_From_Layer(Layer layer)
        {
            lock (this)
            {
                layer.Images.Remove(this);
                Parent_Layers.Remove(layer);
            }
        }
        #endregion

        #region Add Item
        public void Add_to_Frame(Frame frame)
        {
            lock (this)
            {
                if (!frame.Images.Contains(this))
                {
                    frame.Images.Add(this);
                    Parent_Frames.Add(frame);
                }
            }
        }
        #endregion

        #region Remove Item
        public void Remove_From_Frame(Frame frame)
        {
            lock (this)
            {
                frame.Images.Remove(this);
                Parent_Frames.Remove(frame);
            }
        }
        #endregion

        #region Add Item
        /// <summary>
        /// Both monitors are held while the camera's list is checked and changed, so the membership
        /// test and the paired adds form one step for other code that locks either object.
        /// </summary>
        public void Add_to_Camera(Camera camera)
        {
            lock (this)
            {
                lock (camera)
                {
                    if (!camera.Images.Contains(this))
                    {
                        camera.Images.Add(this);
                        Parent_Cameras.Add(camera);
                    }
                }
            }
        }
        #endregion

        #region Remove Item
        /// <summary>
        /// Locks the camera and then this image, the order in which the renderer takes them.
        /// </summary>
        public void Remove_From_Camera(Camera camera)
        {
            lock (camera)
            {
                lock (this)
                {
                    camera.Images.Remove(this);
                    Parent_Cameras.Remove(camera);
                }
            }
        }
        #endregion
        #endregion

        #region Remove All
        /// <summary>
        /// Each Parent_ list is copied to an array first because the loop removes from that same
        /// list, and changing a List while a foreach enumerates it throws
        /// InvalidOperationException.
        /// </summary>
        public void Remove_From_All()
        {
             lock (this)
               {
                   Layer[] Removable_Layers = Parent_Layers.ToArray();
                   foreach (Layer layer in Removable_Layers)
                   {
                       layer.Images.Remove(this);
                       Parent_Layers.Remove(layer);
                   }

                   Frame[] Removable_Frames = Parent_Frames.ToArray();
                   foreach (Frame frame in Removable_Frames)
                   {
                       frame.Images.Remove(this);
                       Parent_Frames.Remove(frame);
                   }

                   Camera[] Removable_Cameras = Parent_Cameras.ToArray();
                   foreach (Camera camera in Removable_Cameras)
                   {
                       camera.Images.Remove(this);
                       Parent_Cameras.Remove(camera);
                   }
               }
        }
        #endregion

        #region Owned Collections
        #region Add Item
        /// <summary>
        /// Same pairing as Animation.Add_to_Image, seen from the owner's side. Adding an animation
        /// does not make it current.
        /// </summary>
        public void Add_Animation(Animation animation)
        {
            if (!Animations.Contains(animation))
            {
                Animations.Add(animation);
                animation.Parent_Images.Add(this);
            }
        }
        #endregion

        #region Remove Item
        public void Remove_Animation(Animation animation)
        {
            Animations.Remove(animation);
            animation.Parent_Images.Remove(this);
        }
        #endregion
        #endregion
    }
}
