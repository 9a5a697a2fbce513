/*
 * A Sound holds one audio cue and can put itself into the Sounds list of a layer or a camera.
 * Unlike the layer links, the sound records nothing about where it was added, so removal needs the
 * layer or camera to be passed in again. The AudioRenderer reads a camera's Sounds list to place
 * each cue in 3D.
 */
using Microsoft.Xna.Framework.Audio;
using GameFrame.Nodes.Devices;

namespace GameFrame.Nodes.Elements
{
    //-------------------------------------------
    public class Sound : Element
    {
        public string Name;
        public Cue AudioCue;
        //-------------------------------------------

        //-------------------------------------------
        public Sound(Cue cue)
        {
            AudioCue = cue;
        }
        //-------------------------------------------
        #region Methods / Functions
        /// <summary>
        /// Call this to add a sound cue.
        /// </summary>
        /// <param name="cue">Sound cue</param>
        public void Set_Sound(Cue cue)
        {
            AudioCue = cue;
        }
        #endregion

        #region Add / Remove
        /// <summary>
        /// The Contains check keeps the sound from appearing twice in the same layer, as
        /// Layer.Add_Sound also does. Removing a sound that is not in the list does nothing.
        /// </summary>
        public void Add_to_Layer(Layer layer)
        {
            if (layer.Sounds.Contains(this) == false)
            {
                layer.Sounds.Add(this);
            }
        }
        public void Remove_From_Layer(Layer layer)
        {
            layer.Sounds.Remove(this);
        }
        public void Add_to_Camera(Camera camera)
        {
            if (camera.Sounds.Contains(this) == false)
            {
                camera.Sounds.Add(this);
            }
        }
        public void Remove_From_Camera(Camera camera)
        {
            camera.Sounds.Remove(this);
        }
        #endregion
    }
}
