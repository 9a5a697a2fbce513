/*
 * Groups a camera, an image, lists of layers and animations, and a Z position starting at zero
 * into one mutable object. The lists start empty rather than null, so callers can add to them at
 * once.
 */
using GameFrame.Nodes;
using GameFrame.Nodes.Devices;
using GameFrame.Nodes.Elements;
using GameFrame.Nodes.Elements.Images;
using System.Collections.Generic;

namespace GameFrame
{
    //-------------------------------------------
    /// <summary>
    /// Working state shared while a render pass runs.
    /// </summary>
    public class RenderProcessData
    {
        //-------------------------------------------
        public Camera Cam;
        public Image Img;
        public List<Layer> Layers = new List<Layer>();
        public List<Animation> Animations = new List<Animation>();
        public float Z_Pos = 0;
        //-------------------------------------------
        
    }
}
