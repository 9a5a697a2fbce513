/*
 * Places every sound held by the scene manager's SystemScreen camera in 3D, relative to a listener
 * at the camera's view position. The scene manager is the one stored at construction. Setting
 * IsActive to false skips all updates.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using GameFrame.Nodes.Elements;
using GameFrame.Nodes.Devices;

namespace GameFrame.Renderers
{
    public class AudioRenderer
    {
        public bool IsActive;
        SceneManager Scene_Manager;
        AudioEmitter Emitter = new AudioEmitter();
        AudioListener Listener = new AudioListener();

        public AudioRenderer(SceneManager scene_manager)
        {
            IsActive = true;
            Scene_Manager = scene_manager;
        }

        public void Render(SceneManager scene_manager)
        {
            if (IsActive)
            {
                Process(Scene_Manager.SystemScreen);
            }
        }

        public void Process(Camera camera)
        {
            // Each cue is placed in 3D from the sound's position, heard from the middle of what the
            // camera sees.
            Listener.Position = camera.View.Pos;
            // One emitter and one listener are reused for every sound. This works because Apply3D
            // is called right after each position is set.
            foreach (Sound sound in camera.Sounds)
            {
                Emitter.Position = sound.Pos;
                sound.AudioCue.Apply3D(Listener, Emitter);
            }
        }
    }
}
