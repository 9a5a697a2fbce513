/*
 * Describes a grid of cels on a texture by start and end coordinates and by cel counts along each
 * axis. Animation counts Cels_X times Cels_Y frames for each frameset it holds.
 */
using System.Collections.Generic;

namespace GameFrame.Nodes.Elements.Images
{
    public class Frameset
    {
        public int Start_X;
        public int Start_Y;
        public int End_X;
        public int End_Y;
        public int Cels_X;
        public int Cels_Y;

        #region Node Collections
        public List<Animation> Parent_Animations = new List<Animation>();
        #endregion

        #region Constructor
        public Frameset()
        {
            Start_X = 0;
            Start_Y = 0;
            End_X = 0;
            End_Y = 0;
            Cels_X = 0;
            Cels_Y = 0;
        }

        public Frameset(int start_x, int start_y, int end_x, int end_y, int cels_x, int cels_y)
        {
            Start_X = start_x;
            Start_Y = start_y;
            End_X = end_x;
            End_Y = end_y;
            Cels_X = cels_x;
            Cels_Y = cels_y;
        }
        #endregion

        #region Assigned Collections
        #region Add Item
        /// <summary>
        /// Delegates to Animation.Add_Frameset, so the duplicate check, the FrameCount update and
        /// both list links happen in one place.
        /// </summary>
        public void Add_to_Animation(Animation animation)
        {
            animation.Add_Frameset(this);
        }
        #endregion

        #region Remove Item
        public void Remove_From_Animation(Animation animation)
        {
            animation.Remove_Frameset(this);
        }
        #endregion
        #endregion
    }
}
