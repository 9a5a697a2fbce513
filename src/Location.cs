/*
 * Hold a camera's two rectangles. Screen is the output area: its Width and Height size the render
 * target and viewport, and its placement is copied onto the camera's Rendering. View is the scene
 * region the camera looks at: its Pos, centres, Rtn, Scl and Zoom drive Transform(ImageRender,
 * Camera). Both default to 600x400 at the origin with unit scale.
 */
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using GameFrame.Nodes.Devices;

namespace GameFrame
{
    namespace Nodes
    {
        namespace Devices
        {
            /// <summary>
            /// Pos_Cntr defaults to zero here but to 0.5 on the View. The renderer copies Pos, Rtn
            /// and Scl with their centres onto camera.Rendering unchanged.
            /// </summary>
            public class CameraScreenData
            {
                public Vector3 Pos = new Vector3();
                public Vector3 Pos_Cntr = new Vector3();
                public Vector3 Scl = new Vector3();
                public Vector3 Scl_Cntr = new Vector3();
                public Vector3 Rtn = new Vector3();
                public Vector3 Rtn_Cntr = new Vector3();
                public int Width;
                public int Height;
                public float Boundry;
                public float Zoom;

                public CameraScreenData()
                {
                    this.Pos.X = 0.0f;
                    this.Pos.Y = 0.0f;
                    this.Pos.Z = 0.0f;
                    this.Pos_Cntr.X = 0.0f;
                    this.Pos_Cntr.Y = 0.0f;
                    this.Pos_Cntr.Z = 0.0f;
                    this.Scl.X = 1.0f;
                    this.Scl.Y = 1.0f;
                    this.Scl.Z = 1.0f;
                    this.Scl_Cntr.X = 0.5f;
                    this.Scl_Cntr.Y = 0.5f;
                    this.Scl_Cntr.Z = 0.5f;
                    this.Rtn.X = 0.0f;
                    this.Rtn.Y = 0.0f;
                    this.Rtn.Z = 0.0f;
                    this.Rtn_Cntr.X = 0.5f;
                    this.Rtn_Cntr.Y = 0.5f;
                    this.Rtn_Cntr.Z = 0.5f;
                    this.Width = 600;
                    this.Height = 400;
                    this.Boundry = -10.0f;
                    this.Zoom = 0.0f;
                }
            }

            /// <summary>
            /// A Pos_Cntr of 0.5 puts View.Pos at the middle of the output. Rtn_Cntr is added to
            /// positions as it stands, while Scl_Cntr and Pos_Cntr are scaled against Width and
            /// Height.
            /// </summary>
            public class CameraViewData
            {
                public Vector3 Pos = new Vector3();
                public Vector3 Pos_Cntr = new Vector3();
                public Vector3 Scl = new Vector3();
                public Vector3 Scl_Cntr = new Vector3();
                public Vector3 Rtn = new Vector3();
                public Vector3 Rtn_Cntr = new Vector3();
                public int Width;
                public int Height;
                public float Boundry;
                public float Zoom;

                public CameraViewData()
                {
                    this.Pos.X = 0.0f;
                    this.Pos.Y = 0.0f;
                    this.Pos.Z = 0.0f;
                    this.Pos_Cntr.X = 0.5f;
                    this.Pos_Cntr.Y = 0.5f;
                    this.Pos_Cntr.Z = 0.5f;
                    this.Scl.X = 1.0f;
                    this.Scl.Y = 1.0f;
                    this.Scl.Z = 1.0f;
                    this.Scl_Cntr.X = 0.5f;
                    this.Scl_Cntr.Y = 0.5f;
                    this.Scl_Cntr.Z = 0.5f;
                    this.Rtn.X = 0.0f;
                    this.Rtn.Y = 0.0f;
                    this.Rtn.Z = 0.0f;
                    this.Rtn_Cntr.X = 0.5f;
                    this.Rtn_Cntr.Y = 0.5f;
                    this.Rtn_Cntr.Z = 0.5f;
                    // These match the Screen defaults, so the fit-to-screen scale starts at 1 and
                    // the size offset at 0.
                    this.Width = 600;
                    this.Height = 400;
                    this.Boundry = -10.0f;
                    this.Zoom = 0.0f;
                }
            }
        }
    }
}
