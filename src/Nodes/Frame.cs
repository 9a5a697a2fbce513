/*
 * A scene node that groups child frames, images, texts, sounds and senses, and carries motion
 * history, an opacity and a colour. Membership is recorded on both sides for cameras, sensors,
 * layers, parent frames, images and texts: each Add_ method places an item in a list and records
 * the owner in the item's Parent_ list, and each Remove_ method clears both. Sounds and senses are
 * kept only in this frame's lists, with no back-link. FrameContentReader builds a Frame from
 * compiled content by reading only its position.
 */
using GameFrame.Nodes.Devices;
using GameFrame.Nodes.Elements;
using GameFrame.Nodes.Elements.Images;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using System.Collections.Generic;

namespace GameFrame.Nodes
{
    public class Frame : Node
    {
        /// <summary>
        /// Position from one and from two steps back, alongside the velocity and its previous
        /// value. All four start at zero.
        /// </summary>
        public Vector3 Old_Pos;
        public Vector3 Older_Pos;
        public Vector3 Vel;
        public Vector3 Old_Vel;
        public float Opacity;
        public COLOR Color = new COLOR();

        #region Node Collections
        /// <summary>
        /// Each Parent_ list holds the containers whose own Frames list includes this frame.
        /// </summary>
        public List<Camera> Parent_Cameras = new List<Camera>();
        public List<Sense> Parent_Sensors = new List<Sense>();
        public List<Layer> Parent_Layers = new List<Layer>();
        public List<Frame> Parent_Frames = new List<Frame>();

        /// <summary>
        /// Child frames. Each frame in this list has this frame in its Parent_Frames, whether it
        /// was added with Add_Frame here or with Add_to_Frame on the child.
        /// </summary>
        public List<Frame> Frames = new List<Frame>();

        public List<Image> Images = new List<Image>();
        public List<Text> Texts = new List<Text>();

        /// <summary>
        /// Sounds and Senses have no back-reference; adding an item here records nothing on the
        /// item itself.
        /// </summary>
        public List<Sound> Sounds = new List<Sound>();

        public List<Sense> Senses = new List<Sense>();
        #endregion

        public Frame()
        {
            Old_Pos.X = 0;
            Old_Pos.Y = 0;
            Old_Pos.Z = 0;
            Older_Pos.X = 0;
            Older_Pos.Y = 0;
            Older_Pos.Z = 0;
            Vel.X = 0;
            Vel.Y = 0;
            Vel.Z = 0;
            Old_Vel.X = 0;
            Old_Vel.Y = 0;
            Old_Vel.Z = 0;
            Opacity = 1.0f;
            Color.r = 1f;
            Color.g = 1f;
            Color.b = 1f;
        }

        #region Assigned Collections
        #region Add Item
        /// <summary>
        /// Holds this frame's monitor, not the camera's. The check on camera.Frames prevents a
        /// duplicate, and Parent_Cameras gains the camera only when that check passes.
        /// </summary>
        public void Add_to_Camera(Camera camera)
        {
            lock (this)
            {
                if (!camera.Frames.Contains(this))
                {
                    camera.Frames.Add(this);
                    Parent_Cameras.Add(camera);
                }
            }
        }
        #endregion

        #region Remove Item
        public void Remove_From_Camera(Camera camera)
        {
            lock (this)
            {
                camera.Frames.Remove(this);
                Parent_Cameras.Remove(camera);
            }
        }
        #endregion

        #region Add Item
        /// <summary>
        /// Unlike the other container methods, this takes no lock.
        /// </summary>
        public void Add_to_Sensor(Sense sensor)
        {
            if (!sensor.Frames.Contains(this))
            {
                sensor.Frames.Add(this);
                Parent_Sensors.Add(sensor);
            }
        }
        #endregion

        #region Remove Item
        public void Remove_From_Sensor(Sense sensor)
        {
            sensor.Frames.Remove(this);
            Parent_Sensors.Remove(sensor);
        }
        #endregion

        #region Add Item
        public void Add_to_Layer(Layer layer)
        {
            lock (this)
            {
                if (!layer.Frames.Contains(this))
                {
                    layer.Frames.Add(this);
                    Parent_Layers.Add(layer);
                }
            }
        }
        #endregion

        #region Remove Item
        public void Remove_From_Layer(Layer layer)
        {
            lock (this)
            {
                layer.Frames.Remove(this);
                Parent_Layers.Remove(layer);
            }
        }
        #endregion

        #region Add Item
        /// <summary>
        /// Called on the child: this frame joins the given frame's Frames list and records it as a
        /// parent. Add_Frame does the same from the parent's side, and both check the parent's
        /// list, so either route leaves one entry.
        /// </summary>
        public void Add_to_Frame(Frame frame)
        {
            lock (this)
            {
                if (!frame.Frames.Contains(this))
                {
                    frame.Frames.Add(this);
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
                frame.Frames.Remove(this);
                Parent_Frames.Remove(frame);
            }
        }
        #endregion
        #endregion

        #region Owned Collections
        #region Add Item
        public void Add_Frame(Frame frame)
        {
            lock (this)
            {
                if (!Frames.Contains(frame))
                {
                    Frames.Add(frame);
                    frame.Parent_Frames.Add(this);
                }
            }
        }
        #endregion

        #region Remove Item
        public void Remove_Frame(Frame frame)
        {
            lock (this)
            {
                Frames.Remove(frame);
                frame.Parent_Frames.Remove(this);
            }
        }
        #endregion

        #region Add Item
        public void Add_Image(Image image)
        {
            lock (this)
            {
                if (!Images.Contains(image))
                {
                    Images.Add(image);
                    image.Parent_Frames.Add(this);
                }
            }
        }
        #endregion

        #region Remove Item
        public void Remove_Image(Image image)
        {
            lock (this)
            {
                Images.Remove(image);
                image.Parent_Frames.Remove(this);
            }
        }
        #endregion

        #region Add Item
        /// <summary>
        /// A text is linked twice: the text element and its Body both record this frame as a
        /// parent, and Remove_Text clears both.
        /// </summary>
        public void Add_Text(Text element)
        {
            if (!Texts.Contains(element))
            {
                Texts.Add(element);
                element.Parent_Frames.Add(this);
                element.Body.Parent_Frames.Add(this);
            }
        }
        #endregion

        #region Remove Item
        public void Remove_Text(Text element)
        {
            Texts.Remove(element);
            element.Parent_Frames.Remove(this);
            element.Body.Parent_Frames.Remove(this);
        }
        #endregion

        #region Add Item
        /// <summary>
        /// Checked for duplicates like the other adds, but with no lock and no back-link on the
        /// sound.
        /// </summary>
        public void Add_Sound(Sound element)
        {
            if (!Sounds.Contains(element))
            {
                Sounds.Add(element);
            }
        }
        #endregion

        #region Remove Item
        public void Remove_Sound(Sound element)
        {
            Sounds.Remove(element);
        }
        #endregion

        #region Add Item
        public void Add_Sense(Sense element)
        {
            if (!Senses.Contains(element))
            {
                Senses.Add(element);
            }
        }
        #endregion

        #region Remove Item
        public void Remove_Sense(Sense element)
        {
            Senses.Remove(element);
        }
        #endregion
        #endregion
    }

    /// <summary>
    /// Builds a Frame from compiled content by reading one Vector3 into Pos and leaving every other
    /// field at its constructor default. The content must hold exactly that Vector3 at this point
    /// in the stream. existingInstance is ignored, so a new Frame is always returned.
    /// </summary>
    public class FrameContentReader : ContentTypeReader<Frame>
    {
        protected override Frame Read(ContentReader input, Frame existingInstance)
        {
            Frame Result = new Frame();
            Result.Pos = input.ReadVector3();
            return Result;
        }
    }
}
