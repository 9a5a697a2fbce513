using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GameFrame
{
    public class Debugger
    {
        public bool IsActive;
        public List<DebuggerInfo> Info = new List<DebuggerInfo>();

        public Debugger()
        {
            IsActive = true;
        }
        /// <summary>
        /// This method needs to go after all rendering in order for it to show up in front of everything else.
        /// </summary>
        public void Display(SceneManager scene_manager)
        {
            if (IsActive == true && Info != null)
            {
                // Loads the font every call; the content manager caches loaded assets.
                SpriteFont debug_font = scene_manager.Game_Data.Content_Manager.Load<SpriteFont>("System/Arial");
                scene_manager.Game_Data.Sprite_Batch.Begin();
                foreach (DebuggerInfo info in Info)
                {
                    String info_data = info.Desc + info.Data;
                    //offset 1.0f down and right for shadowing effect
                    scene_manager.Game_Data.Sprite_Batch.DrawString(debug_font, info_data, new Vector2(info.Pos.X + 1.0f, info.Pos.Y + 1.0f), Color.Black);
                    scene_manager.Game_Data.Sprite_Batch.DrawString(debug_font, info_data, info.Pos, Color.White);
                }
                scene_manager.Game_Data.Sprite_Batch.End();
            }
            // Cleared after each display, drawn or not, so each entry lasts one frame only.
            if (Info != null)
            {
                Info.Clear();
            }
        }
        /// <summary>
        /// Use this method to insert text (data) into a certain location on the screen. It will last for 1 frame, so you will need to retype
        /// your data every frame in update, so the it will show up at your position.
        /// </summary>
        public void Add_Data(String desc, String data, float x_pos, float y_pos)
        {
            Info.Add(new DebuggerInfo(desc, data, x_pos, y_pos));
        }
    }
    public class DebuggerInfo
    {
        public String Desc;
        public String Data;
        public Vector2 Pos = Vector2.Zero;

        public DebuggerInfo(String desc, String data, float x_pos, float y_pos)
        {
            Desc = desc;
            Data = data;
            Pos.X = x_pos;
            Pos.Y = y_pos;
        }
    }
}
