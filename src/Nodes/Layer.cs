/*
 * A Layer is a node that groups child layers, frames, images, texts, sounds and senses. It can
 * itself be attached to scenes, other layers, cameras and sensors. Most links are kept on both
 * sides: the owner's list gets the child, and the child's Parent_* list gets the owner. Sounds and
 * senses are held one way only, with no back-reference. Each Add method checks Contains first, so
 * the same pair is never linked twice. Each Remove method edits both sides unconditionally, and
 * removing an absent entry does nothing.
 */
using GameFrame.Nodes.Elements;
using GameFrame.Nodes.Devices;
using System.Collections.Generic;


namespace GameFrame.Nodes
{
    public class Layer : Node
    {
        public float Opacity;
        public COLOR Color = new COLOR();

        public List<Scene> Parent_Scenes = new List<Scene>();
        public List<Layer> Parent_Layers = new List<Layer>();
        public List<Camera> Parent_Cameras = new List<Camera>();
        public List<Sense> Parent_Sensors = new List<Sense>();
        //-------------------------------------------
        public List<Layer> Layers = new List<Layer>();
        public List<Frame> Frames = new List<Frame>();
        public List<Image> Images = new List<Image>();
        public List<Text> Texts = new List<Text>();
        public List<Sound> Sounds = new List<Sound>();
        public List<Sense> Senses = new List<Sense>();

        /// <summary>
        /// A new layer starts fully opaque and white, with its position, scale and rotation centers
        /// all at zero.
        /// </summary>
        public Layer()
        {
            Opacity = 1.0f;

            Pos_Cntr.X = 0;
            Pos_Cntr.Y = 0;
            Pos_Cntr.Z = 0;

            Scl_Cntr.X = 0;
            Scl_Cntr.Y = 0;
            Scl_Cntr.Z = 0;

            Rtn_Cntr.X = 0;
            Rtn_Cntr.Y = 0;
            Rtn_Cntr.Z = 0;

            Color.r = 1.0f;
            Color.g = 1.0f;
            Color.b = 1.0f;
        }

        #region Add / Remove
        /// <summary>
        /// The back-reference is added only when the scene did not already hold this layer, so
        /// Parent_Scenes gets at most one entry per scene. The lock is taken on this layer, not on
        /// the scene.
        /// </summary>
        public void Add_to_Scene(Scene scene)
        {
            lock (this)
            {
                if (scene.Layers.Contains(this) == false)
                {
                    scene.Layers.Add(this);
                    Parent_Scenes.Add(scene);
                }
            }
        }
        /// <summary>
        /// Both lists are edited even if only one held the entry, which clears a half-made link as
        /// well.
        /// </summary>
        public void Remove_From_Scene(Scene scene)
        {
            lock (this)
            {
                scene.Layers.Remove(this);
                Parent_Scenes.Remove(scene);
            }
        }
        /// <summary>
        /// This is the mirror of Add_Layer: a.Add_to_Layer(b) makes the same links as
        /// b.Add_Layer(a). The difference is that it locks a instead of b.
        /// </summary>
        public void Add_to_Layer(Layer layer)
        {
            lock (this)
            {
                if (layer.Layers.Contains(this) == false)
                {
                    layer.Layers.Add(this);
                    Parent_Layers.Add(layer);
                }
            }
        }
        public void Remove_From_Layer(Layer layer)
        {
            lock (this)
            {
                layer.Layers.Remove(this);
                Parent_Layers.Remove(layer);
            }
        }
        public void Add_to_Camera(Camera camera)
        {
            lock (this)
            {
                if (camera.Layers.Contains(this) == false)
                {
                    camera.Layers.Add(this);
                    Parent_Cameras.Add(camera);
                }
            }
        }
        public void Remove_From_Camera(Camera camera)
        {
            lock (this)
            {
                camera.Layers.Remove(this);
                Parent_Cameras.Remove(camera);
            }
        }
        /// <summary>
        /// Links the layer into the sensor's Layers_to_Detect and records the sensor in
        /// Parent_Sensors. No lock is taken here.
        /// </summary>
        public void Add_to_Sensor(Sense sensor)
        {
            if (sensor.Layers_to_Detect.Contains(this) == false)
            {
                sensor.Layers_to_Detect.Add(this);
                Parent_Sensors.Add(sensor);
            }
        }
        public void Remove_From_Sensor(Sense sensor)
        {
            sensor.Layers_to_Detect.Remove(this);
            Parent_Sensors.Remove(sensor);
        }
        /// <summary>
        /// Records this layer in the child's Parent_Layers so the child can find every layer that
        /// holds it.
        /// </summary>
        public void Add_Layer(Layer layer)
        {
            lock (this)
            {
                if (Layers.Contains(layer) == false)
                {
                    Layers.Add(layer);
                    layer.Parent_Layers.Add(this);
                }
            }
        }
        public void Remove_Layer(Layer layer)
        {
            lock (this)
            {
                Layers.Remove(layer);
                layer.Parent_Layers.Remove(this);
            }
        }
        /// <summary>
        /// Frames, images and texts each keep a Parent_Layers list that is updated along with this
        /// layer's own list.
        /// </summary>
        public void Add_Frame(Frame frame)
        {
            lock (this)
            {
                if (Frames.Contains(frame) == false)
                {
                    Frames.Add(frame);
                    frame.Parent_Layers.Add(this);
                }
            }
        }
        public void Remove_Frame(Frame frame)
        {
            lock (this)
            {
                Frames.Remove(frame);
                frame.Parent_Layers.Remove(this);
            }
        }
        public void Add_Image(Image element)
        {
            lock (this)
            {
                if (Images.Contains(element) == false)
                {
                    Images.Add(element);
                    element.Parent_Layers.Add(this);
                }
            }
        }
        public void Remove_Image(Image element)
        {
            lock (this)
            {
                Images.Remove(element);
                element.Parent_Layers.Remove(this);
            }
        }
        public void Add_Text(Text element)
        {
            if (Texts.Contains(element) == false)
            {
                Texts.Add(element);
                element.Parent_Layers.Add(this);
            }
        }
        public void Remove_Text(Text element)
        {
            Texts.Remove(element);
            element.Parent_Layers.Remove(this);
        }
        /// <summary>
        /// Only this layer's list changes, since a sound keeps no list of its parents.
        /// </summary>
        public void Add_Sound(Sound element)
        {
            if (Sounds.Contains(element) == false)
            {
                Sounds.Add(element);
            }
        }
        public void Remove_Sound(Sound element)
        {
            Sounds.Remove(element);
        }
        public void Add_Sense(Sense element)
        {
            if (Senses.Contains(element) == false)
            {
                Senses.Add(element);
            }
        }
        public void Remove_Sense(Sense element)
        {
            Senses.Remove(element);
        }
        #endregion
    }
}
