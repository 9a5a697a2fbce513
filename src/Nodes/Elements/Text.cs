/*
 * Builds multi-line text out of glyph images cut from one font strip texture. Set_CharacterChart
 * must run first: it scans the texture's top pixel row for marker pixels of CharEnd_Color and
 * records each character's horizontal span as an Animation. Set_Text then turns the string into
 * one Image per known character in Body, measures every line, and places each image by the chosen
 * alignment and padding, keeping the widest line in Width. The playback methods forward to each
 * letter's animation, and the Add_ and Remove_ methods keep a container's Texts list and this
 * text's parent lists in step.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework.Graphics;

using GameFrame.Nodes.Devices;

namespace GameFrame.Nodes.Elements
{
    public class Text : Element
    {
        /// <summary>
        /// Holds one Image per shown glyph, rebuilt by each Set_Text; Tool.Dispose(Text) disposes
        /// it along with the text.
        /// </summary>
        public Frame Body = new Frame();
        public Texture2D Txtr;
        /// <summary>
        /// Entries follow the order of the characters given to Set_CharacterChart, and Set_Text
        /// searches them in that order, so for a character listed twice the first entry wins.
        /// </summary>
        public List<CharacterData> CharacterChart = new List<CharacterData>();
        public List<Layer> Parent_Layers = new List<Layer>();
        public List<Frame> Parent_Frames = new List<Frame>();
        public List<Camera> Parent_Cameras = new List<Camera>();
        /// <summary>
        /// Defaults to 1 and is replaced by Set_CharacterChart's frame_count; a value of 0 makes
        /// Set_Text's integer width division throw.
        /// </summary>
        public int FrameCount;
        /// <summary>
        /// Pure green by default; it must be set before Set_CharacterChart for the scan to use it.
        /// </summary>
        public Color CharEnd_Color;
        public Alignment V_Align;
        public Alignment H_Align;
        public float H_Padding;
        public float V_Padding;
        /// <summary>
        /// After Set_Text, holds only the newlines and the characters found in the chart; unknown
        /// characters are dropped, and Get_Text returns this filtered form.
        /// </summary>
        public char[] Script;
        /// <summary>
        /// A character equal to this breaks a line instead of drawing a glyph, even if it also
        /// appears in the chart.
        /// </summary>
        public char NewLine;
        /// <summary>
        /// Widest line from the last Set_Text; it stays 0 after a call that kept no characters.
        /// </summary>
        private float Width;


        public Text(Texture2D texture)
        {
            Txtr = texture;
            FrameCount = 1;
            V_Align = Alignment.Center;
            H_Align = Alignment.Center;
            H_Padding = 0;
            V_Padding = 0;
            CharEnd_Color = new Color(0, 255, 0);
        }

        /// <summary>
        /// Scans only the top pixel row. Each glyph runs from Start_X up to its marker, End_X being
        /// the marker's column, and the next glyph starts just past the marker. When the strip runs
        /// out before the characters do, the remaining characters are not added to the chart.
        /// </summary>
        public void Set_CharacterChart(char new_line, string characters, int frame_count)
        {
            NewLine = new_line;
            FrameCount = frame_count;
            char[] alpha_char = characters.ToCharArray();
            // Cleared before scanning, so each call rebuilds the chart from column 0 of the
            // texture.
            CharacterChart.Clear();
            int Chart_Index = 0;
            int Start_X = 0;
            // GetData fills the buffer with every pixel, row by row, so indexes 0 to Width - 1 are
            // the top row, the only one read.
            Color[] Pixels = new Color[Txtr.Width * Txtr.Height];
            Txtr.GetData(Pixels);
            foreach (char character in alpha_char)
            {
                CharacterChart.Add(new CharacterData());
                CharacterChart[Chart_Index].Character = character;
                CharacterChart[Chart_Index].Boundry = new Images.Animation();
                CharacterChart[Chart_Index].Boundry.Add_Frameset(new Images.Frameset(0, 0, 0, 0, FrameCount, 1));
                CharacterChart[Chart_Index].Boundry.Framesets[0].Start_Y = 0;
                CharacterChart[Chart_Index].Boundry.Framesets[0].End_Y = Txtr.Height;
                CharacterChart[Chart_Index].Boundry.Framesets[0].Start_X = Start_X;
                // Example: a 20-pixel-wide strip with markers at columns 5 and 12 gives spans 0..5
                // and 6..12; for a third character the scan reaches 20 without a marker, so its
                // span is 13..20 and the break below ends the chart.
                while (Start_X < Txtr.Width && Pixels[Start_X] != CharEnd_Color)
                {
                    Start_X++;
                }
                CharacterChart[Chart_Index].Boundry.Framesets[0].End_X = Start_X;
                // Moves just past the marker pixel.
                Start_X += 1;
                if (Start_X >= Txtr.Width)
                {
                    break;
                }
                Chart_Index += 1;
            }
        }
        
        /// <summary>
        /// With an empty chart, every character that is not NewLine is dropped. Works in three
        /// passes: it builds the glyph images and the filtered Script, measures each line, then
        /// places each image.
        /// </summary>
        public void Set_Text(string text)
        {
            Script = text.ToCharArray();
            // Starts from an empty Body and a zero Width, so a shorter text keeps no letters from
            // the previous call.
            Body.Images.Clear();
            Width = 0;

            // image_index tracks Body.Images, so it advances only when an image is added.
            int image_index = 0;
            string new_script = "";
            foreach (char script_char in Script)
            {
                if (script_char == NewLine)
                {
                    new_script += script_char;
                }
                else
                {
                    // Linear search of the chart: the first match adds an Image on the same
                    // texture whose animation is that glyph's Boundry, and the break stops further
                    // matches.
                    foreach (CharacterData character in CharacterChart)
                    {
                        if (script_char == character.Character)
                        {
                            Body.Add_Image(new Image(Txtr));
                            Body.Images[image_index].CurrentAnimation = character.Boundry;
                            new_script += script_char;
                            image_index++;
                            break;
                        }
                    }
                }
            }
            // Example: with a chart of A and B, "A?" then a newline then "B" keeps only A, the
            // newline and B, and adds two images.
            Script = new_script.ToCharArray();
            // Nothing matched and no newline was given: Body stays empty and Width stays 0.
            if (Script.Length == 0)
            {
                return;
            }


            // Line_H_Sizes gets one width per line, in line order; Letter indexes Body.Images,
            // stepping only on the characters of Script that are not newlines.
            List<float> Line_H_Sizes = new List<float>();
            int Letter                  = 0;
            float Line_H_Size           = 0;
            float Cntr_V_Total_Size     = 0;

            #region Setup_Lines
            for (int script_index = 0; script_index < Script.Length; script_index++)
            {
                if (Script[script_index] == NewLine)
                {
                    // Removes the padding added after the line's last glyph. A newline with no
                    // glyphs before it records -H_Padding.
                    Line_H_Size -= H_Padding;
                    Line_H_Sizes.Add(Line_H_Size);
                    Line_H_Size = 0;
                    Cntr_V_Total_Size += Txtr.Height + V_Padding;
                }
                else
                {
                    // Divided by FrameCount because a glyph's span covers every frame; the sum is
                    // done in integers, so 50/4 gives 12.
                    Line_H_Size += (Body.Images[Letter].CurrentAnimation.Framesets[0].End_X
                                    - Body.Images[Letter].CurrentAnimation.Framesets[0].Start_X)
                                    / FrameCount;
                    Line_H_Size += H_Padding;
                    Letter++;
                }
                if (script_index == Script.Length - 1)
                {
                    // The last character also closes the final line; if it is a newline, both
                    // branches run, so an extra empty line of -H_Padding and one more line height
                    // are counted. Example: glyph widths 10 and 6 with H_Padding 2 give 10 + 2 + 6
                    // + 2 - 2 = 18.
                    Line_H_Size -= H_Padding;
                    Line_H_Sizes.Add(Line_H_Size);
                    Letter = 0;
                    Line_H_Size = 0;
                    Cntr_V_Total_Size += Txtr.Height + V_Padding;
                }
            }
            #endregion
            // Negative sizes from empty lines never raise Width above its reset 0.
            foreach (float line in Line_H_Sizes)
            {
                if (Width < line)
                {
                    Width = line;
                }
            }

            int Next_Line = 0;
            Letter = 0;
            #region Setup_Letter_Properties
            float Cntr_H_Line_Offset = 0;
            // Offsets are measured against the first line: a first line of 18 starts at x = -9
            // under Center and at -18 under Right. Alignment values other than Left, Center and
            // Right leave 0.
            switch (H_Align)
            {
                case Alignment.Left:
                    Cntr_H_Line_Offset = 0;
                    break;
                case Alignment.Center:
                    Cntr_H_Line_Offset = -(Line_H_Sizes[0] / 2);
                    break;
                case Alignment.Right:
                    Cntr_H_Line_Offset = -Line_H_Sizes[0];
                    break;
            }


            float Cntr_V_Line_Offset = 0;
            // Uses the height of all lines together: three lines with texture height 16 and
            // V_Padding 4 total 60, so Center offsets Y by -30 and Bottom by -60; other values
            // leave 0.
            switch (V_Align)
            {
                case Alignment.Top:
                    Cntr_V_Line_Offset = 0;
                    break;
                case Alignment.Center:
                    Cntr_V_Line_Offset = - (Cntr_V_Total_Size / 2);
                    break;
                case Alignment.Bottom:
                    Cntr_V_Line_Offset = - Cntr_V_Total_Size;
                    break;
            }
            // Both totals are reused from here as running cursors: Cntr_V_Total_Size for the
            // current line's Y and Line_H_Size for x within the line.
            Cntr_V_Total_Size = 0;
            Line_H_Size = 0;

            foreach (Elements.Image letter in Body.Images)
            {
                // Letter walks Script: each newline before this letter closes a line, an empty
                // line between two newlines too, so the letter starts the line it belongs to.
                while (Script[Letter] == NewLine)
                {
                    Cntr_V_Total_Size += Txtr.Height + V_Padding;
                    Line_H_Size = 0;
                    Next_Line += 1;
                    Letter++;
                    // The guard keeps Next_Line inside Line_H_Sizes; the switch repeats the one
                    // above, using the new line's own width.
                    if (Next_Line < Line_H_Sizes.Count)
                    {
                        switch (H_Align)
                        {
                            case Alignment.Left:
                                Cntr_H_Line_Offset = 0;
                                break;
                            case Alignment.Center:
                                Cntr_H_Line_Offset = -(Line_H_Sizes[Next_Line] / 2);
                                break;
                            case Alignment.Right:
                                Cntr_H_Line_Offset = -Line_H_Sizes[Next_Line];
                                break;
                        }
                    }
                }
                // Steps past this letter's own slot in Script so the next newline check looks at
                // the following character.
                Letter++;
                letter.Pos.X = Cntr_H_Line_Offset + Line_H_Size;
                letter.Pos.Y = Cntr_V_Line_Offset + Cntr_V_Total_Size;

                letter.Pos_Cntr.X = 0;
                letter.Pos_Cntr.Y = 0;

                // Advances by the same one-frame width plus padding that Setup_Lines summed, so
                // the last letter of a line ends at that line's recorded size.
                Line_H_Size += (letter.CurrentAnimation.Framesets[0].End_X 
                                - letter.CurrentAnimation.Framesets[0].Start_X)
                               / FrameCount + H_Padding;
            }
            #endregion
        }

        /// <summary>
        /// Before any Set_Text, Script is null, and new string(null) gives an empty string.
        /// </summary>
        public string Get_Text()
        {
            return new string(Script);
        }
        
        /// <summary>
        /// Every letter gets the same frame, passed straight to its animation.
        /// </summary>
        public void Set_Frame(int frame)
        {
            foreach (Elements.Image letter in Body.Images)
            {
                letter.CurrentAnimation.Set_Frame(frame);
            }
        }
        
        // Offsets the start frame of each letter's animation
        public void Set_Frame(int frame, int offset)
        {
            foreach (Elements.Image letter in Body.Images)
            {
                letter.CurrentAnimation.Set_Frame(frame);
                // Example with FrameCount 4, frame 3 and offset 2: the letters get 3, 1, 3, 1. The
                // loop only subtracts, so a frame equal to FrameCount, or a negative frame, passes
                // on unchanged.
                frame += offset;
                while (frame > letter.CurrentAnimation.FrameCount)
                {
                    frame -= letter.CurrentAnimation.FrameCount;
                }
            }
        }
        
        /// <summary>
        /// Subtracts frame_count, one recursive call per step, until frame is no more than
        /// frame_count: (10, 4) goes to 6, then 2. Frames at or below frame_count, including 0 and
        /// negative ones, come back unchanged.
        /// </summary>
        public int Frame_Recursion(int frame, int frame_count)
        {
            int default_frame = frame;
            if (frame > frame_count)
			{
				frame -= frame_count;
				default_frame = Frame_Recursion(frame, frame_count);
			}
            
            return default_frame;
        }
        
        /// <summary>
        /// Each playback method forwards the same call to every letter's current animation, in Body
        /// order.
        /// </summary>
        public void Play()
        {
            foreach (Elements.Image letter in Body.Images)
            {
                letter.CurrentAnimation.Play();
            }
        }

        public void Loop()
        {
            foreach (Elements.Image letter in Body.Images)
            {
                letter.CurrentAnimation.Loop();
            }
        }
        
        public void Pause()
        {
            foreach (Elements.Image letter in Body.Images)
            {
                letter.CurrentAnimation.Pause();
            }
        }
        
        public void Resume()
        {
            foreach (Elements.Image letter in Body.Images)
            {
                letter.CurrentAnimation.Resume();
            }
        }
        
        public void Stop()
        {
            foreach (Elements.Image letter in Body.Images)
            {
                letter.CurrentAnimation.Stop();
            }
        }

        public float Get_Width()
        {
            return Width;
        }

        #region Add_Remove

        /// <summary>
        /// The same two-sided link as the camera methods, with no lock; a layer already holding
        /// this text is left alone.
        /// </summary>
        public void Add_to_Layer(Layer layer)
        {
            if (!layer.Texts.Contains(this))
            {
                layer.Texts.Add(this);
                Parent_Layers.Add(layer);
            }
        }

        public void Remove_From_Layer(Layer layer)
        {
            layer.Texts.Remove(this);
            Parent_Layers.Remove(layer);
        }

        /// <summary>
        /// Also records the frame in Body.Parent_Frames, so Body carries the same frame links as
        /// the text; Remove_From_Frame undoes all three changes.
        /// </summary>
        public void Add_to_Frame(Frame frame)
        {
            if (!frame.Texts.Contains(this))
            {
                frame.Texts.Add(this);
                Parent_Frames.Add(frame);
                Body.Parent_Frames.Add(frame);
            }
        }

        public void Remove_From_Frame(Frame frame)
        {
            frame.Texts.Remove(this);
            Parent_Frames.Remove(frame);
            Body.Parent_Frames.Remove(frame);
        }
        
        /// <summary>
        /// Makes the same two changes as Camera.Add_Text without taking the camera's lock.
        /// </summary>
        public void Add_to_Camera(Camera camera)
        {
            if (!camera.Texts.Contains(this))
            {
                camera.Texts.Add(this);
                Parent_Cameras.Add(camera);
            }
        }

        public void Remove_From_Camera(Camera camera)
        {
            camera.Texts.Remove(this);
            Parent_Cameras.Remove(camera);
        }
        #endregion
    }
    
    /// <summary>
    /// Pairs a chart character with the Animation that frames its span in the strip.
    /// </summary>
    public class CharacterData
    {
        public char Character;
        public Images.Animation Boundry;
    }
}
