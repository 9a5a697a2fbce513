/*
 * Advances every queued Animation by one frame per Render call while IsActive is true.
 * Purge_Animations empties the queue.
 */
using GameFrame.Nodes.Devices;
using GameFrame.Nodes.Elements.Images;
using System.Collections.Generic;

namespace GameFrame.Renderers
{
    public class Animations2DRenderer
    {
        public bool IsActive = true;

        public List<Animation> Animations_to_Render = new List<Animation>();

        public Animations2DRenderer(SceneManager scene_manager)
        {
        }

        public void Render(SceneManager scene_manager)
        {
            if (IsActive)
            {
                foreach (Animation anim in Animations_to_Render)
                {
                    Process(anim);
                }
            }
        }

        public void Purge_Animations()
        {
            Animations_to_Render.Clear();
        }

        /// <summary>
        /// Example with FrameCount 3: a playing animation on frame 3 moves to 4, which exceeds 3,
        /// so it stops. A looping animation instead wraps from 4 to 1. With FrameCount 0, a playing
        /// animation stops on its first step.
        /// </summary>
        public void Process(Animation anim)
        {
            bool Animation_Completed = false;
            if (!anim.Paused)
            {
                if (anim.Playing || anim.Looping)
                {
                    anim.CurrentFrame++;
                    if (anim.CurrentFrame > anim.FrameCount)
                    {
                        if (anim.Playing)
                        {
                            anim.Stop();
                            Animation_Completed = true;
                        }
                        else
                        {
                            anim.CurrentFrame = 1;
                        }
                    }
                }
            }
            // Skipped on the step where play finishes, so CurrentFrame stays past the end for that
            // call and takes StopFrame on the next. The check ignores Paused, so a stopped
            // animation is pinned here even if it is paused.
            if (anim.Stopped && (Animation_Completed == false))
            {
                anim.CurrentFrame = anim.StopFrame;
            }
        }
    }
}
