/*
 * Holds the playback state of one sprite animation: a 1-based current frame, a stop frame, a frame
 * total summed from its framesets, and flags for playing once, looping, paused and stopped. The
 * playback methods only set flags; Animations2DRenderer.Process reads them and advances or resets
 * CurrentFrame. Links are kept two-way, with Parent_Images mirroring Image.Animations and each
 * Frameset's Parent_Animations mirroring Framesets.
 */
using GameFrame.Nodes.Elements;
using System.Collections.Generic;

namespace GameFrame.Nodes.Elements.Images
{
    public class Animation
    {
        /// <summary>
        /// Starts at 1 and is set back to 1 when a loop wraps, so frames are numbered from 1 to
        /// FrameCount.
        /// </summary>
        public int CurrentFrame;
        public int FrameCount;
        public int StopFrame;
        public float Speed;
        public bool Reverse;
        public bool Playing;
        public bool Looping;
        public bool Paused;
        public bool Stopped;

        #region Node Collections
        public List<Image> Parent_Images = new List<Image>();
        #endregion

        public List<Frameset> Framesets = new List<Frameset>();

        public Animation()
        {
            CurrentFrame = 1;
            FrameCount = 0;
            StopFrame = 1;
            Speed = 1;
            Reverse = false;
            Playing = false;
            Looping = false;
            Paused = false;
            Stopped = true;
        }

        public void Set_Frame(int frame)
        {
            CurrentFrame = frame;
            StopFrame = frame;
        }

        /// <summary>
        /// Play and Loop exclude each other: each clears the other's flag as well as Paused and
        /// Stopped.
        /// </summary>
        public void Play()
        {
            Playing = true;
            Looping = false;
            Paused = false;
            Stopped = false;
        }

        public void Loop()
        {
            Playing = false;
            Looping = true;
            Paused = false;
            Stopped = false;
        }

        /// <summary>
        /// Leaves Playing, Looping and Stopped unchanged, so Resume continues in the same mode.
        /// </summary>
        public void Pause()
        {
            Paused = true;
        }

        public void Resume()
        {
            Paused = false;
        }

        public void Stop()
        {
            Playing = false;
            Looping = false;
            Paused = false;
            Stopped = true;
        }

        #region Assigned Collections
        #region Add Item
        public void Add_to_Image(Image image)
        {
            if (!image.Animations.Contains(this))
            {
                image.Animations.Add(this);
                Parent_Images.Add(image);
            }
        }
        #endregion

        #region Remove Item
        public void Remove_From_Image(Image image)
        {
            image.Animations.Remove(this);
            Parent_Images.Remove(image);
        }
        #endregion
        #endregion

        #region Owned Collections
        #region Add Item
        public void Add_Frameset(Frameset frameset)
        {
            if (!Framesets.Contains(frameset))
            {
                Framesets.Add(frameset);
                // Each frameset adds one frame per cel. A 4 by 2 grid adds 8, and adding a 3 by 1
                // grid after it brings FrameCount to 11.
                FrameCount += (frameset.Cels_X * frameset.Cels_Y);
                frameset.Parent_Animations.Add(this);
            }
        }
        #endregion

        #region Remove Item
        public void Remove_Frameset(Frameset frameset)
        {
            if (Framesets.Contains(frameset))
            {
                Framesets.Remove(frameset);
                FrameCount -= (frameset.Cels_X * frameset.Cels_Y);
                frameset.Parent_Animations.Remove(this);
            }
        }
        #endregion
        #endregion
    }
}
