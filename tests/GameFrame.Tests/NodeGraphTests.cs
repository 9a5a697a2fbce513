/*
 * Checks that the node graph keeps both ends of every link in step, and that detaching or
 * disposing empties it. The first test runs each add/remove pair through Linked in turn against
 * one shared set of nodes. Each pair must therefore leave its nodes exactly as it found them, or
 * the next pair's opening check fails. The second test builds a small tree and checks that
 * Remove_From_All and Tool.Dispose leave no child or parent list holding anything. Nodes are built
 * with null content, so only the links are exercised.
 */
using System;
using Xunit;

using GameFrame.Nodes;
using GameFrame.Nodes.Devices;
using GameFrame.Nodes.Elements;
using GameFrame.Nodes.Elements.Images;

namespace GameFrame.Tests
{
    // The node graph and disposal.
    public class NodeGraphTests : StandInTest
    {
        /// <summary>
        /// Runs one link pair as a round trip: the relation must be absent, then present after add,
        /// then absent again after remove. both_sides usually checks both the child list on the
        /// container and the parent list on the child.
        /// </summary>
        static void Linked(Action add, Action remove, Func<bool> both_sides)
        {
            Assert.False(both_sides());
            add();
            Assert.True(both_sides());
            remove();
            Assert.False(both_sides());
        }

        [Fact]
        public void Each_add_and_remove_pair_changes_both_sides_together()
        {
            // One scene and one set of nodes serve every pair below, which is why each pair has to
            // undo itself completely before the next one starts.
            Scene s = new Scene(new TestGame(1).Scene_Manager, "scene");
            Camera c = new Camera();
            Layer l = new Layer(), l2 = new Layer();
            Frame f = new Frame(), f2 = new Frame();
            Image i = new Image(null);
            Text t = new Text(null);
            Sound so = new Sound(null);
            Sense se = new Sense(), se2 = new Sense();
            Animation a = new Animation();
            // Two columns by two rows give four cels, the FrameCount expected while this frameset
            // is attached to the animation.
            Frameset fs = new Frameset(0, 0, 8, 8, 2, 2);

            // Camera-side pairs: adding from the container side must also fill the child's parent
            // list, and removing must empty both.
            Linked(() => c.Add_to_Scene(s), () => c.Remove_From_Scene(s), () => s.Cameras.Contains(c) && c.Parent_Scenes.Contains(s));
            Linked(() => c.Add_Layer(l), () => c.Remove_Layer(l), () => c.Layers.Contains(l) && l.Parent_Cameras.Contains(c));
            Linked(() => c.Add_Frame(f), () => c.Remove_Frame(f), () => c.Frames.Contains(f) && f.Parent_Cameras.Contains(c));
            Linked(() => c.Add_Image(i), () => c.Remove_Image(i), () => c.Images.Contains(i) && i.Parent_Cameras.Contains(c));
            Linked(() => c.Add_Text(t), () => c.Remove_Text(t), () => c.Texts.Contains(t) && t.Parent_Cameras.Contains(c));
            // A Sound is checked only from the container side; no parent list on the sound is
            // examined, here or for layers and frames.
            Linked(() => c.Add_Sound(so), () => c.Remove_Sound(so), () => c.Sounds.Contains(so));
            // The scene's own Add_ calls are checked only through the scene's lists.
            Linked(() => s.Add_Camera(c), () => s.Remove_Camera(c), () => s.Cameras.Contains(c));
            Linked(() => s.Add_Layer(l), () => s.Remove_Layer(l), () => s.Layers.Contains(l));
            Linked(() => s.Add_Sense(se), () => s.Remove_Sense(se), () => s.Senses.Contains(se));

            // Child-side pairs mirror the ones above: each Add_to_ call on the child must also
            // show up in the container's list.
            Linked(() => l.Add_to_Scene(s), () => l.Remove_From_Scene(s), () => s.Layers.Contains(l) && l.Parent_Scenes.Contains(s));
            Linked(() => l.Add_to_Layer(l2), () => l.Remove_From_Layer(l2), () => l2.Layers.Contains(l) && l.Parent_Layers.Contains(l2));
            Linked(() => l.Add_to_Camera(c), () => l.Remove_From_Camera(c), () => c.Layers.Contains(l) && l.Parent_Cameras.Contains(c));
            // Adding a layer to a sensor puts it in Layers_to_Detect, the same list that
            // Do_Detect_Layer fills further down.
            Linked(() => l.Add_to_Sensor(se), () => l.Remove_From_Sensor(se), () => se.Layers_to_Detect.Contains(l) && l.Parent_Sensors.Contains(se));
            Linked(() => l2.Add_Layer(l), () => l2.Remove_Layer(l), () => l2.Layers.Contains(l) && l.Parent_Layers.Contains(l2));
            Linked(() => l.Add_Frame(f), () => l.Remove_Frame(f), () => l.Frames.Contains(f) && f.Parent_Layers.Contains(l));
            Linked(() => l.Add_Image(i), () => l.Remove_Image(i), () => l.Images.Contains(i) && i.Parent_Layers.Contains(l));
            Linked(() => l.Add_Text(t), () => l.Remove_Text(t), () => l.Texts.Contains(t) && t.Parent_Layers.Contains(l));
            Linked(() => l.Add_Sound(so), () => l.Remove_Sound(so), () => l.Sounds.Contains(so));
            Linked(() => l.Add_Sense(se), () => l.Remove_Sense(se), () => l.Senses.Contains(se));

            Linked(() => f.Add_to_Camera(c), () => f.Remove_From_Camera(c), () => c.Frames.Contains(f) && f.Parent_Cameras.Contains(c));
            Linked(() => f.Add_to_Sensor(se), () => f.Remove_From_Sensor(se), () => se.Frames.Contains(f) && f.Parent_Sensors.Contains(se));
            Linked(() => f.Add_to_Layer(l), () => f.Remove_From_Layer(l), () => l.Frames.Contains(f) && f.Parent_Layers.Contains(l));
            // Frames nest in frames and can be linked from either end; in both lines f is the
            // child and f2 the container.
            Linked(() => f.Add_to_Frame(f2), () => f.Remove_From_Frame(f2), () => f2.Frames.Contains(f) && f.Parent_Frames.Contains(f2));
            Linked(() => f2.Add_Frame(f), () => f2.Remove_Frame(f), () => f2.Frames.Contains(f) && f.Parent_Frames.Contains(f2));
            Linked(() => f.Add_Image(i), () => f.Remove_Image(i), () => f.Images.Contains(i) && i.Parent_Frames.Contains(f));
            // Adding a Text to a frame links the text's Body as well, so Body.Parent_Frames has to
            // follow the text's own parent frames.
            Linked(() => f.Add_Text(t), () => f.Remove_Text(t), () => f.Texts.Contains(t) && t.Parent_Frames.Contains(f) && t.Body.Parent_Frames.Contains(f));
            Linked(() => f.Add_Sound(so), () => f.Remove_Sound(so), () => f.Sounds.Contains(so));
            Linked(() => f.Add_Sense(se), () => f.Remove_Sense(se), () => f.Senses.Contains(se));

            Linked(() => i.Add_to_Layer(l), () => i.Remove_From_Layer(l), () => l.Images.Contains(i) && i.Parent_Layers.Contains(l));
            Linked(() => i.Add_to_Frame(f), () => i.Remove_From_Frame(f), () => f.Images.Contains(i) && i.Parent_Frames.Contains(f));
            Linked(() => i.Add_to_Camera(c), () => i.Remove_From_Camera(c), () => c.Images.Contains(i) && i.Parent_Cameras.Contains(c));
            Linked(() => i.Add_Animation(a), () => i.Remove_Animation(a), () => i.Animations.Contains(a) && a.Parent_Images.Contains(i));
            Linked(() => t.Add_to_Layer(l), () => t.Remove_From_Layer(l), () => l.Texts.Contains(t) && t.Parent_Layers.Contains(l));
            Linked(() => t.Add_to_Frame(f), () => t.Remove_From_Frame(f), () => f.Texts.Contains(t) && t.Parent_Frames.Contains(f) && t.Body.Parent_Frames.Contains(f));
            // Removing the text from its frame must also take away the Body's link, leaving its
            // parent list empty.
            Assert.Empty(t.Body.Parent_Frames);
            Linked(() => t.Add_to_Camera(c), () => t.Remove_From_Camera(c), () => c.Texts.Contains(t) && t.Parent_Cameras.Contains(c));
            Linked(() => so.Add_to_Layer(l), () => so.Remove_From_Layer(l), () => l.Sounds.Contains(so));
            Linked(() => so.Add_to_Camera(c), () => so.Remove_From_Camera(c), () => c.Sounds.Contains(so));

            Linked(() => se.Add_to_Scene(s), () => se.Remove_From_Scene(s), () => s.Senses.Contains(se) && se.Parent_Scenes.Contains(s));
            Linked(() => se.Add_to_Layer(l), () => se.Remove_From_Layer(l), () => l.Senses.Contains(se) && se.Parent_Layers.Contains(l));
            Linked(() => se.Add_Frame(f), () => se.Remove_Frame(f), () => se.Frames.Contains(f) && f.Parent_Sensors.Contains(se));
            // These sensor lists are one-sided: only the sensor's own list is checked, and nothing
            // is looked for on se2 or l.
            Linked(() => se.Add_Excluded_Sense(se2), () => se.Remove_Excluded_Sense(se2), () => se.Exclude_Senses.Contains(se2));
            Linked(() => se.Do_Detect_Layer(l), () => se.Dont_Detect_Layer(l), () => se.Layers_to_Detect.Contains(l));
            Linked(() => se.Do_Detect_Sense(se2), () => se.Dont_Detect_Sense(se2), () => se.Senses_to_Detect.Contains(se2));
            Linked(() => se.Detected_Sense(se2), () => se.UnDetected_Sense(se2), () => se.Senses_Detected.Contains(se2));

            Linked(() => a.Add_to_Image(i), () => a.Remove_From_Image(i), () => i.Animations.Contains(a) && a.Parent_Images.Contains(i));
            // FrameCount follows the attached framesets: 4 with the 2×2 frameset, whichever side
            // makes the link, and 0 once it is removed.
            Linked(() => a.Add_Frameset(fs), () => a.Remove_Frameset(fs), () => a.Framesets.Contains(fs) && fs.Parent_Animations.Contains(a) && a.FrameCount == 4);
            Linked(() => fs.Add_to_Animation(a), () => fs.Remove_From_Animation(a), () => a.Framesets.Contains(fs) && fs.Parent_Animations.Contains(a) && a.FrameCount == 4);
            Assert.Equal(0, a.FrameCount);
        }

        [Fact]
        public void Remove_From_All_and_Dispose_detach_a_whole_tree()
        {
            // A node held by three kinds of parent at once shows that Remove_From_All clears every
            // parent list and the matching child list on each parent.
            Image loose = new Image(null);
            Layer layer = new Layer();
            Frame frame = new Frame();
            Camera holder = new Camera();
            loose.Add_to_Layer(layer);
            loose.Add_to_Frame(frame);
            loose.Add_to_Camera(holder);
            loose.Remove_From_All();
            Assert.Empty(loose.Parent_Layers);
            Assert.Empty(loose.Parent_Frames);
            Assert.Empty(loose.Parent_Cameras);
            Assert.Empty(layer.Images);

            // A tree hangs from one scene: a camera, nested layers, a frame holding an image, a
            // text, an image and a frame placed straight on the camera, and an animation with a
            // frameset.
            SceneManager manager = new TestGame(1).Scene_Manager;
            Scene scene = new Scene(manager, "scene");
            Camera camera = new Camera();
            Layer outer = new Layer(), inner = new Layer();
            Frame body = new Frame(), held = new Frame();
            Image image = new Image(null), drawn = new Image(null);
            Text text = new Text(null);
            Animation cycle = new Animation();
            Frameset cels = new Frameset(0, 0, 8, 8, 2, 2);
            camera.Add_to_Scene(scene);
            outer.Add_to_Scene(scene);
            camera.Add_Layer(outer);
            outer.Add_Layer(inner);
            inner.Add_Frame(body);
            body.Add_Image(image);
            outer.Add_Text(text);
            camera.Add_Image(drawn);
            // This frame is attached from its own side, yet disposal must still reach it through
            // camera.Frames.
            held.Add_to_Camera(camera);
            cycle.Add_Frameset(cels);
            image.Add_Animation(cycle);
            image.Set_Animation(cycle);

            // Disposing the scene walks down the whole tree. Each assertion below checks one level
            // of links, from scene to camera, layers, frames, images, texts and animations, down
            // to framesets.
            Tool.Dispose(scene);

            Assert.Empty(scene.Cameras);
            Assert.Empty(camera.Layers);
            Assert.Empty(camera.Images);
            Assert.Empty(camera.Frames);
            Assert.Empty(outer.Layers);
            Assert.Empty(inner.Frames);
            Assert.Empty(body.Images);
            Assert.Empty(outer.Texts);
            Assert.Empty(image.Animations);
            Assert.Empty(cycle.Framesets);
            Assert.Empty(outer.Parent_Cameras);
            // The scene is not dropped at once; it is queued in the manager's Scenes_to_Remove.
            Assert.Equal(new[] { scene }, manager.Scenes_to_Remove);
        }
    }
}
