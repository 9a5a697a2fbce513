/*
 * Draws 2D scenes with the XNA SpriteBatch, one camera at a time. Render walks every active
 * scene's cameras and then the system screen. For each camera, Process descends through layers,
 * frames, texts and images, collecting each visible image into RenderData with a summed depth and
 * the stack of layers that enclose it. Those entries are sorted by depth and cropped to their
 * animation cel. Each then gets a transform built image first, then parent frames, layers and the
 * camera, and is drawn into the camera's own render target, or into the back buffer for the system
 * screen. RenderData, Layers and Current_Camera are scratch state that one camera's pass fills and
 * clears before the next pass begins.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using GameFrame.Nodes;
using GameFrame.Nodes.Devices;
using GameFrame.Nodes.Elements;
using GameFrame.Nodes.Elements.Images;


namespace GameFrame
{
    namespace Renderers
    {
        public class Graphics2DRenderer
        {
            // Instance Data
            private SceneManager Scene_Manager;
            /// <summary>
            /// Images gathered for the camera being processed. Process(Image) appends one entry and
            /// then edits it through the last index, so nothing else may be appended between those
            /// steps. It is emptied at the end of each active camera's pass.
            /// </summary>
            private List<RenderProcessData> RenderData = new List<RenderProcessData>();
            /// <summary>
            /// Stack of the active layers that enclose the node being visited. Process(Layer)
            /// pushes itself before its children and removes itself after them, so each image
            /// copies exactly the layers above it at the moment it is reached.
            /// </summary>
            private List<Layer> Layers = new List<Layer>();
            /// <summary>
            /// Set at the start of each Process(Camera) and read by Process(Image) for depth
            /// culling.
            /// </summary>
            private Camera Current_Camera = null;

            /// <summary>
            /// When false, Render draws nothing at all, including the system screen.
            /// </summary>
            public bool IsActive;

            // constructor
            public Graphics2DRenderer(SceneManager scene_manager)
            {
                this.IsActive = true;
                this.Scene_Manager = scene_manager;
            }

            // Renderer
            private void Renderer()
            {
                // Repeats whole render passes until the scene manager shuts down, skipping passes
                // while no graphics device exists.
                while (!this.Scene_Manager.Shutdown)
                {
                    if (Scene_Manager.Game_Data.Graphics_Device != null)
                    {
                        this.Render();
                    }
                }
            }

            public void Render()
            {
                if (this.IsActive)
                {
                    // Scenes and then each scene's Cameras are locked while they are iterated, so
                    // other code that takes the same locks waits until the pass is over.
                    lock (this.Scene_Manager.Scenes)
                    {
                        foreach (Scene _Scene in this.Scene_Manager.Scenes)
                        {
                            if (_Scene.IsActive)
                            {
                                lock (_Scene.Cameras)
                                {
                                    foreach (Camera _Camera in _Scene.Cameras)
                                    {
                                        this.Process(_Camera);
                                    }
                                }
                            }
                        }
                    }

                    // The system screen is processed after every scene camera and outside the
                    // Scenes lock. Unlike scene cameras, it renders straight to the back buffer.
                    this.Process(this.Scene_Manager.SystemScreen);
                }
            }

            // Helper methods
            public void Purge_Cameras()
            {
                // Empties every scene's camera list and leaves the scenes themselves in place.
                foreach (Scene scene in this.Scene_Manager.Scenes)
                {
                    scene.Cameras.Clear();
                }
            }

            private void Process(Camera camera)
            {
                // The whole pass runs under a lock on the camera. An inactive camera draws nothing
                // and leaves RenderData and Layers untouched.
                lock (camera)
                {
                    Current_Camera = camera;

                    if (camera.IsActive == true)
                    {
                        // Children are collected in this order, but the final draw order comes
                        // from the depth sort further down.
                        foreach (Layer _Layer in camera.Layers)
                        {
                            this.Process(_Layer);
                        }

                        foreach (Frame _Frame in camera.Frames)
                        {
                            this.Process(_Frame);
                        }

                        foreach (Text _Text in camera.Texts)
                        {
                            this.Process(_Text);
                        }

                        // Images without a texture are skipped here and in every other container,
                        // so they never reach RenderData.
                        foreach (Image _Image in camera.Images)
                        {
                            if (_Image.Txtr != null)
                            {
                                this.Process(_Image);
                            }
                        }

                        // draw the camera render texture
                        if (camera.Equals(this.Scene_Manager.SystemScreen) == false)
                        {
                            // A scene camera draws into its own RenderTarget2D of Screen size. The
                            // target is built on first use and rebuilt whenever Screen.Width or
                            // Screen.Height changes, with the old texture and target disposed
                            // first.
                            if (camera.Render_Target != null)
                            {
                                if (camera.Render_Target.Width != camera.Screen.Width || camera.Render_Target.Height != camera.Screen.Height)
                                {
                                    camera.Render_Target.GetTexture().Dispose();
                                    camera.Render_Target.Dispose();
                                    camera.Render_Target = new RenderTarget2D(this.Scene_Manager.Game_Data.Graphics_Device, camera.Screen.Width, camera.Screen.Height, 1, SurfaceFormat.Color, RenderTargetUsage.DiscardContents);
                                }
                            }
                            else
                            {
                                camera.Render_Target = new RenderTarget2D(this.Scene_Manager.Game_Data.Graphics_Device, camera.Screen.Width, camera.Screen.Height, 1, SurfaceFormat.Color, RenderTargetUsage.DiscardContents);
                            }
                            this.Scene_Manager.Game_Data.Graphics_Device.SetRenderTarget(0, camera.Render_Target);
                        }
                        else
                        {
                            this.Scene_Manager.Game_Data.Graphics_Device.SetRenderTarget(0, null);
                        }

                        // The viewport spans the full Screen size from the origin, with the
                        // standard 0 to 1 depth range.
                        Viewport viewport = new Viewport();
                        viewport.X = 0;
                        viewport.Y = 0;
                        viewport.Width = camera.Screen.Width;
                        viewport.Height = camera.Screen.Height;
                        viewport.MinDepth = 0.0F;
                        viewport.MaxDepth = 1.0F;
                        this.Scene_Manager.Game_Data.GraphDev_Manager.GraphicsDevice.Viewport = viewport;

                        // Each BG_Color channel goes through Tool.OfPercent_Int against 255 and is
                        // cast to a byte. Alpha is fixed at 255, so a background cleared with this
                        // colour is opaque.
                        int r = Tool.OfPercent_Int(camera.BG_Color.r, 255.0f);
                        int g = Tool.OfPercent_Int(camera.BG_Color.g, 255.0f);
                        int b = Tool.OfPercent_Int(camera.BG_Color.b, 255.0f);
                        Color c = new Color((byte)r, (byte)g, (byte)b, 255);
                        if (camera.Clear_BG == true)
                        {
                            this.Scene_Manager.Game_Data.GraphDev_Manager.GraphicsDevice.Clear(c);
                        }
                        else
                        {
                            // Without Clear_BG the surface is cleared to transparent black instead
                            // of the background colour.
                            this.Scene_Manager.Game_Data.GraphDev_Manager.GraphicsDevice.Clear(Color.TransparentBlack);
                        }

                        // sort the render data by z-ordering
                        for (int i = 0; i < this.RenderData.Count; i++)
                        {
                            // After pass i, index i holds the largest Z_Pos among the remaining
                            // entries, which gives descending order: higher depths are drawn first
                            // and lower ones land on top. Example: depths 2, 7, 5 become 7, 5, 2.
                            // Equal depths are never swapped with each other, but other swaps can
                            // still reorder them.
                            for (int j = i; j < this.RenderData.Count; j++)
                            {
                                if (this.RenderData[j].Z_Pos > this.RenderData[i].Z_Pos)
                                {
                                    RenderProcessData _temp = this.RenderData[i];
                                    this.RenderData[i] = this.RenderData[j];
                                    this.RenderData[j] = _temp;
                                }
                            }
                        }

                        foreach (RenderProcessData _Data in this.RenderData)
                        {
                            // A fresh ImageRender per entry starts at full opacity and white, then
                            // collects the changes made by each Transform call.
                            ImageRender imgRender = new ImageRender();
                            Rectangle _Crop = Rectangle.Empty;
                            // Without an animation, the crop is the whole texture.
                            if (_Data.Img.CurrentAnimation == null)
                            {
                                _Crop.X = 0;
                                _Crop.Y = 0;
                                _Crop.Width = _Data.Img.Txtr.Width;
                                _Crop.Height = _Data.Img.Txtr.Height;
                            }
                            // With an animation the crop stays Rectangle.Empty unless a cel is
                            // found. An animation with no framesets, or a CurrentFrame beyond the
                            // last cel, therefore leaves width and height at zero.
                            if (_Data.Img.CurrentAnimation != null && _Data.Img.CurrentAnimation.Framesets.Count > 0)
                            {
                                // CurrentFrame counts from 1, so it is made zero-based and then
                                // walked across the framesets in order, each frameset covering
                                // Cels_X times Cels_Y cels.
                                int _1d = _Data.Img.CurrentAnimation.CurrentFrame - 1;
                                foreach (Frameset _Frames in _Data.Img.CurrentAnimation.Framesets)
                                {
                                    // Check frame count
                                    if (_1d >= (_Frames.Cels_X * _Frames.Cels_Y))
                                    {
                                        _1d -= _Frames.Cels_X * _Frames.Cels_Y;
                                        continue;
                                    }

                                    // Locate 2d Frame
                                    int x = 0, y = 0;
                                    // Finds row and column by repeated subtraction. Example:
                                    // framesets of 4x2 and 3x3 cels with CurrentFrame 11 give
                                    // index 10. That index passes the first set's 8 cels, leaving
                                    // 2, which is row 0, column 2 of the second set.
                                    while (_1d >= _Frames.Cels_X)
                                    {
                                        _1d -= _Frames.Cels_X;
                                        ++y;
                                    }
                                    x = _1d;

                                    // get output
                                    int _Cel_Width = (_Frames.End_X - _Frames.Start_X) / _Frames.Cels_X;
                                    // Cel size is the frameset's span divided by its cel count,
                                    // using integer division. Continuing the example, Start_X 0
                                    // and End_X 96 over 3 columns give 32-pixel cels, so column 2
                                    // starts at X 64.
                                    int _Cel_Height = (_Frames.End_Y - _Frames.Start_Y) / _Frames.Cels_Y;
                                    _Crop.X = _Frames.Start_X + (_Cel_Width * x);
                                    _Crop.Y = _Frames.Start_Y + (_Cel_Height * y);
                                    _Crop.Width = _Cel_Width;
                                    _Crop.Height = _Cel_Height;
                                    break;
                                }
                            }

                            // The crop size becomes the reference against which
                            // Transform(ImageRender, Image) scales Pos_Cntr, Rtn_Cntr and Scl_Cntr
                            // through Tool.OfPercent_Int.
                            imgRender.Width = _Crop.Width;
                            imgRender.Height = _Crop.Height;

                            // The Image overload must run first: ImageRender starts with an
                            // all-zero matrix, this call assigns Final_Mat outright, and every
                            // later overload multiplies onto it. Each outer node's transform
                            // therefore applies after the inner ones.
                            Transform(imgRender, _Data.Img);

                            // Each parent frame's Transform also walks that frame's own
                            // Parent_Frames in turn.
                            foreach (Frame _Inherit_Frame in _Data.Img.Parent_Frames)
                            {
                                Transform(imgRender,_Inherit_Frame);
                            }

                            // An entry's Layers were stacked outermost first. Walking from the end
                            // applies the innermost layer first and the outermost last, just
                            // before the camera.
                            for (int layer = _Data.Layers.Count; layer > 0; layer--)
                            {
                                Transform(imgRender,_Data.Layers[layer - 1]);
                            }
                            
                            Transform(imgRender,camera);

                            // Accumulated values are cast straight to bytes. They are meaningful
                            // only within 0 to 255, since the cast keeps just the low eight bits.
                            Color _Color = new Color((byte)imgRender.Color_R,(byte)imgRender.Color_G,(byte)imgRender.Color_B,(byte)imgRender.Opacity);
                            Vector2 _Draw_Pos = Vector2.Zero;
                            _Draw_Pos.X = imgRender.Pos.X;
                            _Draw_Pos.Y = imgRender.Pos.Y;
                            // Each image gets its own Begin and End, with its own Final_Mat as the
                            // batch transform, under a lock on the shared SpriteBatch.
                            lock (this.Scene_Manager.Game_Data.Sprite_Batch)
                            {
                                // Draw Image
                                this.Scene_Manager.Game_Data.Sprite_Batch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None, imgRender.Final_Mat);
                                // Requests separate alpha blending. Colour blends by source alpha
                                // over the destination, while the stored alpha becomes source
                                // alpha plus destination alpha times one minus source alpha.
                                this.Scene_Manager.Game_Data.Sprite_Batch.GraphicsDevice.RenderState.SeparateAlphaBlendEnabled = true;
                                this.Scene_Manager.Game_Data.Sprite_Batch.GraphicsDevice.RenderState.SourceBlend = Blend.SourceAlpha;
                                this.Scene_Manager.Game_Data.Sprite_Batch.GraphicsDevice.RenderState.DestinationBlend = Blend.InverseSourceAlpha;
                                this.Scene_Manager.Game_Data.Sprite_Batch.GraphicsDevice.RenderState.AlphaSourceBlend = Blend.One;
                                this.Scene_Manager.Game_Data.Sprite_Batch.GraphicsDevice.RenderState.AlphaDestinationBlend = Blend.InverseSourceAlpha;
                                // Draws the cropped cel at the pivot-adjusted position with no
                                // rotation or scale of its own, because those come from Final_Mat.
                                // The 0.5 layer depth does not affect order in Deferred mode.
                                this.Scene_Manager.Game_Data.Sprite_Batch.Draw(_Data.Img.Txtr, _Draw_Pos, _Crop, _Color, 0.0f, Vector2.Zero, 1.0f, SpriteEffects.None, 0.5f);
                                this.Scene_Manager.Game_Data.Sprite_Batch.End();
                            }
                        }


                        // Debug output is drawn while this camera's target is still set, so for
                        // scene cameras it ends up in the camera's texture.
                        if (camera.Debugging == true)
                        {
                            camera.Debug.Display(this.Scene_Manager);
                        }
                        else if (camera.Debug.Info != null)
                        {
                            // Strings added while debugging is off last one frame, as when on.
                            camera.Debug.Info.Clear();
                        }

                        // reset render target
                        if (camera.Equals(this.Scene_Manager.SystemScreen) == false)
                        {
                            // The target is unset before GetTexture reads it. The texture is then
                            // handed to camera.Rendering together with the Screen position,
                            // rotation, scale and their centres.
                            this.Scene_Manager.Game_Data.Graphics_Device.SetRenderTarget(0, null);
                            camera.Rendering.Txtr = camera.Render_Target.GetTexture();
                            camera.Rendering.Pos = camera.Screen.Pos;
                            camera.Rendering.Pos_Cntr = camera.Screen.Pos_Cntr;
                            camera.Rendering.Rtn = camera.Screen.Rtn;
                            camera.Rendering.Rtn_Cntr = camera.Screen.Rtn_Cntr;
                            camera.Rendering.Scl = camera.Screen.Scl;
                            camera.Rendering.Scl_Cntr = camera.Screen.Scl_Cntr;
                        }

                        // Clearing both lists here keeps one camera's images and layers out of the
                        // next camera's pass.
                        this.RenderData.Clear();
                        this.Layers.Clear();
                    }
                }
            }

            private void Process(Layer layer)
            {
                // An inactive layer skips its whole subtree. An active layer is pushed before its
                // children, so nested layers, frames, texts and images beneath it all record it.
                lock (layer)
                {
                    if (layer.IsActive == true)
                    {
                        this.Layers.Add(layer);
                        lock (layer.Layers)
                        {
                            foreach (Layer _Layer in layer.Layers)
                            {
                                this.Process(_Layer);
                            }
                        }

                        lock (layer.Frames)
                        {

                            foreach (Frame _Frame in layer.Frames)
                            {
                                this.Process(_Frame);
                            }
                        }

                        lock (layer.Texts)
                    {
                        foreach (Text _Text in layer.Texts)
                        {
                            this.Process(_Text);
                        }
                    }

                        lock (layer.Images)
                        {
                            foreach (Image _Image in layer.Images)
                            {
                                if (_Image.Txtr != null)
                                {
                                    this.Process(_Image);
                                }
                            }

                            // The layer comes off the stack only after its whole subtree, images
                            // included, has been visited.
                            this.Layers.Remove(layer);
                        }
                    }
                }
            }

            /// <summary>
            /// Frames add nothing to the layer stack. Their images pick up frame depth and
            /// transforms later through Parent_Frames, not through this traversal.
            /// </summary>
            private void Process(Frame frame)
            {
                lock (frame)
                {
                    if (frame.IsActive == true)
                    {
                        foreach (Frame _Frame in frame.Frames)
                        {
                            this.Process(_Frame);
                        }

                        foreach (Text _Text in frame.Texts)
                        {
                            this.Process(_Text);
                        }

                        foreach (Image _Image in frame.Images)
                        {
                            if (_Image.Txtr != null)
                            {
                                this.Process(_Image);
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// An active text is rendered by passing its Body to the matching Process overload.
            /// </summary>
            private void Process(Text text)
            {
                lock (text)
                {
                    if (text.IsActive == true)
                    {
                        this.Process(text.Body);
                    }
                }
            }

            /// <summary>
            /// Depth is the image's own Z, plus the Z of every parent frame walked upward by
            /// Z_Order, plus the Z of every layer currently on the stack. Example: an image at Z 5,
            /// in a frame at Z 2, under a layer at Z 10, gets 17.
            /// </summary>
            private void Process(Image image)
            {
                lock (image)
                {
                    if (image.IsActive == true)
                    {
                        this.RenderData.Add(new RenderProcessData());
                        this.RenderData[this.RenderData.Count - 1].Img = image;
                        this.RenderData[this.RenderData.Count - 1].Z_Pos = image.Pos.Z;
                        foreach (Frame _Frames in image.Parent_Frames)
                        {
                            this.Z_Order(_Frames);
                        }

                        foreach(Layer _Layers in this.Layers)
                        {
                            this.RenderData[this.RenderData.Count - 1].Z_Pos += _Layers.Pos.Z;
                            this.RenderData[this.RenderData.Count - 1].Layers.Add(_Layers);
                        }

                        // Each animation is registered only once, thanks to the Contains check.
                        // Registration happens before culling, so a culled image's animation is
                        // still listed.
                        if(image.CurrentAnimation != null)
                        {
                            if(!this.Scene_Manager.Animations_2D.Animations_to_Render.Contains(image.CurrentAnimation))
                            {
                                this.Scene_Manager.Animations_2D.Animations_to_Render.Add(image.CurrentAnimation);
                            }
                        }

                        // Entries below View.Pos.Z + StartRange or above View.Pos.Z + EndRange are
                        // removed again; the two ends themselves are kept. With View Z 0 and a
                        // range of 0 to 10, the depth of 17 above is dropped.
                        if (this.RenderData[this.RenderData.Count - 1].Z_Pos < this.Current_Camera.View.Pos.Z + this.Current_Camera.StartRange || this.RenderData[this.RenderData.Count - 1].Z_Pos > this.Current_Camera.View.Pos.Z + this.Current_Camera.EndRange)
                        {
                            this.RenderData.Remove(this.RenderData[this.RenderData.Count - 1]);
                        }
                    }
                }
            }

            /// <summary>
            /// Colour and opacity pass through Tool.OfPercent_Int with the running values. The
            /// accumulated matrix is then moved by layer.Pos and scaled and rotated about layer.Pos
            /// plus the matching centre. In XNA's row-vector order, Multiply(Scl_Mat, Rtn_Mat)
            /// scales before it rotates.
            /// </summary>
            private void Transform(ImageRender img, Layer layer)
            {
                img.Opacity = Tool.OfPercent_Int(layer.Opacity, img.Opacity);
                img.Color_R = Tool.OfPercent_Int(layer.Color.r, img.Color_R);
                img.Color_G = Tool.OfPercent_Int(layer.Color.g, img.Color_G);
                img.Color_B = Tool.OfPercent_Int(layer.Color.b, img.Color_B);
                img.Pos.Z = 0.0f;

                img.Rtn_Mat = (Matrix.CreateTranslation(-(layer.Pos + layer.Rtn_Cntr)) *
                                    Matrix.CreateRotationZ(layer.Rtn.Z) *
                                    Matrix.CreateTranslation(layer.Pos + layer.Rtn_Cntr));
                img.Scl_Mat = (Matrix.CreateTranslation(-(layer.Pos + layer.Scl_Cntr)) *
                                    Matrix.CreateScale(layer.Scl) *
                                    Matrix.CreateTranslation(layer.Pos + layer.Scl_Cntr));
                img.Final_Mat *= Matrix.CreateTranslation(layer.Pos) * Matrix.Multiply(img.Scl_Mat, img.Rtn_Mat);
            }

            /// <summary>
            /// Works like the layer case, then repeats for each of this frame's Parent_Frames, so
            /// ancestors apply after this frame.
            /// </summary>
            private void Transform(ImageRender img,Frame frame)
            {
                img.Opacity = Tool.OfPercent_Int(frame.Opacity, img.Opacity);
                img.Color_R = Tool.OfPercent_Int(frame.Color.r, img.Color_R);
                img.Color_G = Tool.OfPercent_Int(frame.Color.g, img.Color_G);
                img.Color_B = Tool.OfPercent_Int(frame.Color.b, img.Color_B);
                img.Pos.Z = 0.0f;
                
                img.Rtn_Mat = (Matrix.CreateTranslation(-(frame.Pos + frame.Rtn_Cntr)) *
                                    Matrix.CreateRotationZ(frame.Rtn.Z) *
                                    Matrix.CreateTranslation(frame.Pos + frame.Rtn_Cntr));
                img.Scl_Mat = (Matrix.CreateTranslation(-(frame.Pos + frame.Scl_Cntr)) *
                                    Matrix.CreateScale(frame.Scl) *
                                    Matrix.CreateTranslation(frame.Pos + frame.Scl_Cntr));
                img.Final_Mat *= Matrix.CreateTranslation(frame.Pos) * Matrix.Multiply(img.Scl_Mat, img.Rtn_Mat);

                foreach (Frame _Inherited_Frame in frame.Parent_Frames)
                {
                    this.Transform(img,_Inherited_Frame);
                }
            }

            /// <summary>
            /// The centres become pixel offsets against the crop size, and the draw position is
            /// image.Pos minus the Pos_Cntr offset. Final_Mat is replaced, not multiplied: it
            /// scales and then rotates about that position plus each centre. The position itself is
            /// applied by SpriteBatch.Draw, not by the matrix.
            /// </summary>
            private void Transform(ImageRender img,Image image)
            {
                img.Opacity = Tool.OfPercent_Int(image.Opacity, img.Opacity);
                img.Color_R = Tool.OfPercent_Int(image.Color.r, img.Color_R);
                img.Color_G = Tool.OfPercent_Int(image.Color.g, img.Color_G);
                img.Color_B = Tool.OfPercent_Int(image.Color.b, img.Color_B);
                img.Pos.X = image.Pos.X - Tool.OfPercent_Int(image.Pos_Cntr.X, img.Width);
                img.Pos.Y = image.Pos.Y - Tool.OfPercent_Int(image.Pos_Cntr.Y, img.Height);
                img.Pos.Z = 0.0f;

                img.Rtn_Cntr.X = Tool.OfPercent_Int(image.Rtn_Cntr.X, img.Width);
                img.Rtn_Cntr.Y = Tool.OfPercent_Int(image.Rtn_Cntr.Y, img.Height);
                img.Rtn = image.Rtn.Z;

                img.Scl_Cntr.X = Tool.OfPercent_Int(image.Scl_Cntr.X, img.Width);
                img.Scl_Cntr.Y = Tool.OfPercent_Int(image.Scl_Cntr.Y, img.Height);
                img.Scl.X = image.Scl.X;
                img.Scl.Y = image.Scl.Y;

                img.Rtn_Mat = (Matrix.CreateTranslation(-(img.Pos + img.Rtn_Cntr)) *
                                    Matrix.CreateRotationZ(img.Rtn) *
                                    Matrix.CreateTranslation(img.Pos + img.Rtn_Cntr));
                img.Scl_Mat = (Matrix.CreateTranslation(-(img.Pos + img.Scl_Cntr)) *
                                    Matrix.CreateScale(img.Scl) *
                                    Matrix.CreateTranslation(img.Pos + img.Scl_Cntr));
                img.Final_Mat = Matrix.Multiply(img.Scl_Mat, img.Rtn_Mat);
            }

            /// <summary>
            /// Appends the world-to-screen mapping after all node transforms in four steps: a
            /// translation, a rotation, the user scale with zoom, and the fit of View size to
            /// Screen size.
            /// </summary>
            private void Transform(ImageRender img, Camera camera)
            {
                img.Opacity = Tool.OfPercent_Int(camera.Opacity, img.Opacity);
                img.Color_R = Tool.OfPercent_Int(camera.Color.r, img.Color_R);
                img.Color_G = Tool.OfPercent_Int(camera.Color.g, img.Color_G);
                img.Color_B = Tool.OfPercent_Int(camera.Color.b, img.Color_B);

                
                Vector3 _Rtn_Cntr = Vector3.Zero;
                Vector3 _Scl_Cntr = Vector3.Zero;
                Vector3 _Scl_Zoom = Vector3.Zero;

                // Pos_Center is View size times Pos_Cntr. With the default 600x400 View and Screen
                // and Pos_Cntr 0.5, View.Pos (100, 50) gives a translation of (200, 150), carrying
                // world point (100, 50) to (300, 200). The offset is 0.75 of the size difference,
                // so a 1200-wide Screen over a 600-wide View adds 450.
                Vector3 Pos_Center = new Vector3(camera.View.Width * camera.View.Pos_Cntr.X, camera.View.Height * camera.View.Pos_Cntr.Y, camera.Depth * camera.View.Pos_Cntr.Z);
                Vector3 _Pos_Offset = new Vector3((camera.Screen.Width - camera.View.Width) * 0.75f, (camera.Screen.Height - camera.View.Height) * 0.75f, 0.0f);
                
                img.Final_Mat *= Matrix.CreateTranslation(-(camera.View.Pos - _Pos_Offset - Pos_Center));

                // View.Width / 2 is integer division. Wrapped in the View.Pos translations below,
                // the rotation pivots at minus (View.Pos + _Rtn_Cntr). With View.Pos zero and the
                // default Rtn_Cntr of 0.5 on 600x400, that pivot is (299.5, 199.5).
                _Rtn_Cntr.X = -(camera.View.Width / 2) + camera.View.Pos.X + camera.View.Rtn_Cntr.X;
                _Rtn_Cntr.Y = -(camera.View.Height / 2) + camera.View.Pos.Y + camera.View.Rtn_Cntr.Y;
                _Rtn_Cntr.Z = 0.0f;
                img.Rtn_Mat = (Matrix.CreateTranslation(_Rtn_Cntr) *
                                    Matrix.CreateRotationZ(camera.View.Rtn.Z) *
                                    Matrix.CreateTranslation(-_Rtn_Cntr));
                img.Final_Mat *= Matrix.CreateTranslation(camera.View.Pos) * img.Rtn_Mat * Matrix.CreateTranslation(-camera.View.Pos);


                _Scl_Cntr.X = Tool.OfPercent_Int(camera.View.Scl_Cntr.X, camera.View.Width);
                _Scl_Cntr.Y = Tool.OfPercent_Int(camera.View.Scl_Cntr.Y, camera.View.Height);
                _Scl_Cntr.Z = 0.0f;
                // Zoom adds to Scl, so the defaults (Scl 1, Zoom 0) leave size unchanged. Zoom 0.5
                // scales by 1.5 about the View's Scl_Cntr point.
                _Scl_Zoom.X = camera.View.Scl.X + camera.View.Zoom;
                _Scl_Zoom.Y = camera.View.Scl.Y + camera.View.Zoom;
                img.Scl_Mat = (Matrix.CreateTranslation(-_Scl_Cntr) *
                                    Matrix.CreateScale(_Scl_Zoom) *
                                    Matrix.CreateTranslation(_Scl_Cntr));
                img.Final_Mat *= img.Scl_Mat;


                _Scl_Cntr.X = Tool.OfPercent_Int(camera.View.Pos_Cntr.X, camera.View.Width);
                _Scl_Cntr.Y = Tool.OfPercent_Int(camera.View.Pos_Cntr.Y, camera.View.Height);
                _Scl_Cntr.Z = 0.0f;
                // The float cast makes 1200 / 600 yield 2.0, stretching a 600x400 View over a
                // 1200x800 Screen around the Pos_Cntr point. Without the cast, 900 / 600 would
                // give 1.
                _Scl_Zoom.X = (float)camera.Screen.Width / camera.View.Width;
                _Scl_Zoom.Y = (float)camera.Screen.Height / camera.View.Height;
                img.Scl_Mat = (Matrix.CreateTranslation(-_Scl_Cntr) *
                                    Matrix.CreateScale(_Scl_Zoom) *
                                    Matrix.CreateTranslation(_Scl_Cntr));
                img.Final_Mat *= img.Scl_Mat;


                img.Rtn_Mat = (Matrix.CreateTranslation(-(camera.View.Pos + camera.View.Rtn_Cntr)) *
                                    Matrix.CreateRotationZ(camera.View.Rtn.Z) *
                                    Matrix.CreateTranslation(camera.View.Pos + camera.View.Rtn_Cntr));
            }

            /// <summary>
            /// Adds this frame's Z to the newest RenderData entry and recurses into its
            /// Parent_Frames, so each frame on every upward path contributes its depth.
            /// </summary>
            private void Z_Order(Frame frame)
            {
                this.RenderData[this.RenderData.Count - 1].Z_Pos += frame.Pos.Z;
                lock (frame)
                {
                    foreach (Frame _Frame in frame.Parent_Frames)
                    {
                        this.Z_Order(_Frame);
                    }
                }
            }

        }

        /// <summary>
        /// Per-draw accumulator written by the Transform overloads. Colour and opacity start at 255
        /// and are adjusted by each node, Width and Height hold the crop size, and Final_Mat ends
        /// as the SpriteBatch transform. The matrices start as all-zero Matrix values, not
        /// identity.
        /// </summary>
        internal class ImageRender
        {
            // Instance Data
            public int Opacity;
            public int Color_R;
            public int Color_G;
            public int Color_B;
            public int Width;
            public int Height;
            public Vector3 Pos;
            public float Rtn;
            public Vector3 Rtn_Cntr;
            public Vector3 Scl;
            public Vector3 Scl_Cntr;

            public Matrix Pos_Mat = new Matrix();
            public Matrix Rtn_Mat = new Matrix();
            public Matrix Scl_Mat = new Matrix();
            public Matrix Final_Mat = new Matrix();

            // Constructor
            public ImageRender()
            {
                this.Opacity = 255;
                this.Color_R = 255;
                this.Color_G = 255;
                this.Color_B = 255;
                this.Pos = Vector3.Zero;
                this.Rtn = 0.0f;
                this.Rtn_Cntr = Vector3.Zero;
                this.Scl = Vector3.Zero;
                this.Scl_Cntr = Vector3.Zero;
                this.Width = 0;
                this.Height = 0;
            }
        }
    }
}
