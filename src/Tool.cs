/*
 * Static helpers for the rest of the framework: loading types from assembly files, random
 * integers, frame rate, per-axis overlap and collision push, percent and tween arithmetic, time
 * conversion, and teardown of the scene graph. The physics methods split each test into one call
 * per axis, all sharing the straight-line distance between the two positions, and rely on
 * TweenValues and GetPercent for their blends and ratios. Path picks a segment and hands it to
 * line, which eases the time. The Dispose overloads recurse from a scene through cameras, layers,
 * frames, texts, images and animations down to framesets. Each disposes its children before
 * unlinking itself from its parents.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Color = Microsoft.Xna.Framework.Graphics.Color;

using GameFrame.Nodes.Devices;
using GameFrame.Nodes;
using GameFrame.Nodes.Elements;
using GameFrame.Nodes.Elements.Images;

namespace GameFrame
{
public static class Tool
{
    #region Load_Functions

    /// <summary>
    /// Returns the first type in GetTypes order; an assembly with no types makes the index throw
    /// IndexOutOfRangeException, and failures in LoadFrom or GetTypes pass straight to the caller.
    /// </summary>
    public static Type Load_Class(string file_path)
    {
        Assembly assembly = Assembly.LoadFrom(file_path);
        Type[] classes = assembly.GetTypes();
        Type target_class = classes[0];

        return target_class;
    }


    public static Type[] Load_Classes(string file_path)
    {
        Assembly assembly = Assembly.LoadFrom(file_path);
        Type[] classes = assembly.GetTypes();

        return classes;
    }


    /// <summary>
    /// Compares Type.Name, the simple name without its namespace, case-sensitively; with several
    /// matches the first in the array wins, and null means no type matched.
    /// </summary>
    public static Type Find_Loaded_Class(Type[] loaded_classes, string target_class_name)
    {
        foreach (Type class_type in loaded_classes)
        {
            if (class_type.Name == target_class_name)
            {
                return class_type;
            }
        }

        return null;
    }

    #endregion


    #region Math_Functions

    /// <summary>
    /// Picks which of the two generators in RandomGenerators answers each Get_RandomNum call.
    /// </summary>
    private static Random RandomGenerator = new Random();
    private static Random[] RandomGenerators =
    {
        new Random(),
        new Random()
    };


    /// <summary>
    /// Random.Next excludes its upper bound, so the + 1 makes as_great_as reachable: (1, 6) returns
    /// 1 to 6. In an unchecked context an as_great_as of int.MaxValue wraps to int.MinValue and
    /// Next throws ArgumentOutOfRangeException, as it does when as_low_as is above as_great_as.
    /// </summary>
    public static int Get_RandomNum(int as_low_as, int as_great_as)
    {
        int generator = RandomGenerator.Next(0, RandomGenerators.Length);

        return RandomGenerators[generator].Next(as_low_as, as_great_as + 1);
    }


    /// <summary>
    /// Redraws by recursion until the value differs from previous_num; each redraw is a fresh draw,
    /// so the depth of recursion is random.
    /// </summary>
    public static int Get_NonRepeatedNum(int as_low_as, int as_great_as, int previous_num)
    {
        int not_repeat_num = Get_RandomNum(as_low_as, as_great_as);
        if (not_repeat_num == previous_num)
        {
            not_repeat_num = Get_NonRepeatedNum(as_low_as, as_great_as, previous_num);
        }

        return not_repeat_num;
    }


    /// <summary>
    /// Any match redraws by recursion against the whole array, so the value returned matches no
    /// entry; the loop then keeps comparing that value with the remaining entries.
    /// </summary>
    public static int Get_NonRepeatedNum(int as_low_as, int as_great_as, int[] previous_num)
    {
        int not_repeat_num = Get_RandomNum(as_low_as, as_great_as);
        foreach (int prev_num in previous_num)
        {
            if (not_repeat_num == prev_num)
            {
                not_repeat_num = Get_NonRepeatedNum(as_low_as, as_great_as, previous_num);
            }
        }

        return not_repeat_num;

    }

    #endregion


    #region System_Functions

    /// <summary>
    /// One over the last frame's elapsed seconds: 0.016 s gives 62.5. An elapsed time of 0 gives
    /// positive infinity, since this is float division.
    /// </summary>
    public static float GetFPS(GameTime game_time)
    {
        float game_speed = (float)game_time.ElapsedGameTime.TotalSeconds;
        float frame_per_second = 1 / game_speed;

        return frame_per_second;
    }
    #endregion


    #region Physics_Functions

    /// <summary>
    /// Shapes count as overlapping only when all three axes report an intersection; the
    /// straight-line distance is computed once and passed to each axis test.
    /// </summary>
    public static bool Overlapping(Shape shape, Vector3 cntr, Vector3 pos, Shape shape2, Vector3 cntr2, Vector3 pos2)
    {
        #region Boundary_Calculations

        float distance 
            = (float)Math.Sqrt
            (
                  Math.Pow(pos.X - pos2.X, 2) 
                + Math.Pow(pos.Y - pos2.Y, 2) 
                + Math.Pow(pos.Z - pos2.Z, 2)
            );


        bool x_edge = Get_Intersect_For_Axis
            (
                pos.X, cntr.X, shape.Dimension.X, shape.Edge, 
                pos2.X, cntr2.X, shape2.Dimension.X, shape2.Edge, 
                distance
            );
        bool y_edge = Get_Intersect_For_Axis
            (
                pos.Y, cntr.Y, shape.Dimension.Y, shape.Edge,
                pos2.Y, cntr2.Y, shape2.Dimension.Y, shape2.Edge, 
                distance
            );
        bool z_edge = Get_Intersect_For_Axis
            (
                pos.Z, cntr.Z, shape.Dimension.Z, shape.Edge,
                pos2.Z, cntr2.Z, shape2.Dimension.Z, shape2.Edge, 
                distance
            );
        #endregion


        if (x_edge && y_edge && z_edge)
        {
            return true;
        }

        return false;

    }
    

    public static bool Get_Intersect_For_Axis(
          float pos_1,      float cntr_1, float shape_1, float edge_1
        , float pos_2, float cntr_2, float shape_2, float edge_2
        , float distance)
    {
        #region Boundary_Calculations

        // Find the actual distance between objects
        float total_height = shape_1 * cntr_1 + shape_2 * cntr_2;

        // The square root of a square is the absolute gap on this axis; x_edges is the
        // straight-line distance minus that gap, 0 when the positions differ on this axis only.
        float x_space = (float)Math.Sqrt(Math.Pow(pos_1 - pos_2, 2));
        float x_edges = distance - x_space;
        // TweenValues with spectrum 1 blends from total_height - x_edges up to total_height by the
        // average edge, capped at 1. Example: sizes 10 with centre 0.5 give total_height 10, and
        // gaps of 6 on X and 8 on Y give distance 10. X's limit then runs from 6 at edge 0 to 10
        // at edge 1, so the gap of 6 intersects only when the average edge is above 0.
        float collision_edge_1 = TweenValues(total_height - x_edges, total_height, (edge_1 + edge_2) / 2, 1);

        if (x_space < collision_edge_1)
        {
            return true;
        }

        #endregion

        return false;
    }


    public static Vector3 Get_Collision_For_3D
    (
          Element object_1
        , Shape shape_1, float weight_1
        , Element object_2
        , Shape shape_2, float weight_2
    )
    {

        // Every axis is scaled by this same straight-line distance between the two Pos values.
        float distance = Vector3.Distance(object_1.Pos, object_2.Pos);


        float pos_x = Get_Collision_For_Axis
        (
              object_1.Pos.X, object_1.Pos_Vel.X, object_1.Pos_Cntr.X, shape_1.Dimension.X, shape_1.Edge, weight_1
            , object_2.Pos.X, object_2.Pos_Vel.X, object_2.Pos_Cntr.X, shape_2.Dimension.X, shape_2.Edge, weight_2
            , distance
        );

        float pos_y = Get_Collision_For_Axis
        (
              object_1.Pos.Y, object_1.Pos_Vel.Y, object_1.Pos_Cntr.Y, shape_1.Dimension.Y, shape_1.Edge, weight_1
            , object_2.Pos.Y, object_2.Pos_Vel.Y, object_2.Pos_Cntr.Y, shape_2.Dimension.Y, shape_2.Edge, weight_2
            , distance
        );

        float pos_z = Get_Collision_For_Axis
        (
                object_1.Pos.Z, object_1.Pos_Vel.Z, object_1.Pos_Cntr.Z, shape_1.Dimension.Z, shape_1.Edge, weight_1
            , object_2.Pos.Z, object_2.Pos_Vel.Z, object_2.Pos_Cntr.Z, shape_2.Dimension.Z, shape_2.Edge, weight_2
            , distance
        );

        // Each component carries the sign from Get_Collision_For_Axis: positive where object_1's
        // coordinate is the greater.
        return new Vector3(pos_x, pos_y, pos_z);

    }


    public static float Get_Collision_For_Axis
    (
          float pos_1,      float vel_1, float cntr_1, float shape_1, float edge_1, float weight_1
        , float pos_2,      float vel_2, float cntr_2, float shape_2, float edge_2, float weight_2
        , float distance
    )
    {
        #region Velocity_Calculations

        // Calculate the total velocity between both objects
        float total_vel = Math.Abs(vel_1) + Math.Abs(vel_2);

        float percent_vel = GetPercent(Math.Abs(vel_1), total_vel);
        #endregion

        #region Weight_Calculations
        float total_weight = Math.Abs(weight_1) + Math.Abs(weight_2);

        // percent_weight is object_2's share of the combined weight, so the heavier object_2 is,
        // the larger the value this axis returns; two zero weights give 1 by GetPercent's rule.
        float percent_weight = GetPercent(Math.Abs(weight_2), total_weight);
        #endregion

        #region Boundary_Calculations

        // Find the actual distance between objects
        float total_height = shape_1 * cntr_1 + shape_2 * cntr_2;
        // remaining_height is total_height minus the distance; it turns negative when the
        // positions are farther apart than total_height, and the result's sign flips with it.
        float remaining_height = total_height - distance;
        float x_space = (float)Math.Sqrt(Math.Pow(pos_1 - pos_2, 2));
        // This axis's share of the distance, clamped to 0..1; coinciding positions give 0 / 0,
        // which GetPercent turns into 1.
        float percent_height = GetPercent(x_space, distance);

        float distance_difference = OfPercent_Float(percent_height, remaining_height);

        #endregion

        // Example: total_height 10, distance 8 lying wholly along X, weights 1 and 3 give a
        // remaining 2, a share of 1 and a weight share of 0.75, so X returns 1.5, or -1.5 when
        // pos_1 is not the greater. Equal positions take the negative branch.
        if (pos_1 > pos_2) 
        {
            return distance_difference * percent_weight;
        }
        else 
        {
            return -(distance_difference * percent_weight);
        }
    }

    #endregion


    #region Percent_Functions

    /// <summary>
    /// The cast truncates toward zero: (0.5, 7) gives 3 and (0.5, -7) gives -3.
    /// </summary>
    public static int OfPercent_Int(float percent, float total)
    {
        float part_f = total * percent;
        int part_i = (int)part_f;

        return (part_i);
    }


    public static float OfPercent_Float(float percent, float total)
    {
        float part_f = total * percent;

        return (part_f);
    }


    /// <summary>
    /// Returns part over total clamped to 0..1, so (3, 4) gives 0.75 and (5, 4) gives 1. Both zero
    /// gives 1; a zero total with a nonzero part divides to an infinity that the clamps turn into 1
    /// or 0.
    /// </summary>
    public static float GetPercent(float part, float total)
    {
        if (part == 0 && total == 0)
        {
            return 1;
        }

        float percent = part / total;
        if (percent > 1)
        {
            percent = 1;
        }
        if (percent < 0)
        {
            percent = 0;
        }

        return (percent);
    }
    #endregion
    
    #region Tween_Functions

    /// <summary>
    /// time is a fraction of the whole path: segment i lasts points[i + 1].Time, and points[0].Time
    /// is never read. Example: with 2 and 3 for the second and third points the total is 5; time
    /// 0.6 falls 3 units in, past the first segment's 2, so line runs on the second segment at 1 of
    /// its 3 units, about 0.333.
    /// </summary>
    public static float Path(float time, GuidedPoint[] points)
    {
        float line_time = 0;
        float total_time = 0;
        float path_time = 0;
        List<float> points_time = new List<float>();

        #region Get_Total_Time
        for (int segment = 0; segment < points.Length - 1; segment++)
        {
            #region Get_Line_Time
            line_time = points[segment + 1].Time;
            #endregion
            #region Add_Line_Time_to_Total
            total_time += line_time;
            #endregion

            #region Save_Line_Time
            points_time.Add(line_time);
            #endregion
        }
        #endregion
        #region Calculate_Line_Time
        path_time = OfPercent_Float(time, total_time);
        #endregion

        #region Find_Points_To_Calculate
        float pt_time = 0;
        float lp_time = 0;

        for (int segment = 0; segment < points.Length - 1; segment++)
        {
            #region Calculate_Line_Time
            pt_time += points_time[segment];
            #endregion

            #region Compare_Line_Time
            if (path_time <= pt_time)
            {
                // Subtracting where the segment starts gives the time within it, which GetPercent
                // turns into a 0..1 fraction of the segment's length.
                path_time -= lp_time;
                pt_time = points_time[segment];
                float path_percent = GetPercent(path_time, pt_time);

                path_time = line(path_percent, points[segment], points[segment + 1]);

                return path_time;
            }
            #endregion

            lp_time = pt_time;
        }
        #endregion

        // Reached only when path_time passes every segment end, as with a time above 1, or when
        // there are fewer than two points; the scaled time itself is returned, not a position.
        return path_time;
    }


    /// <summary>
    /// Eases a 0..1 time across the gap between the two points' positions, bending it more as their
    /// speeds differ more.
    /// </summary>
    public static float line(float time, GuidedPoint start_point, GuidedPoint end_point)
    {
        #region Reverse_Direction
        // When speed falls along the segment, the time is mirrored here and the length mirrored
        // back below, so the easing runs from the other end.
        if (start_point.Speed > end_point.Speed)
        {
            time = 1 - time;
        }
        #endregion

        #region Calculate_Difference
        float speed_change = GreatestValue(start_point.Speed, end_point.Speed)
                             - LeastValue(start_point.Speed, end_point.Speed);
        float pos_change = GreatestValue(start_point.Pos, end_point.Pos)
                           - LeastValue(start_point.Pos, end_point.Pos);
        #endregion

        #region Flatten_Time
        int pass;
        float speed_percent;
        // pass is an int, so the loop runs once per whole unit of speed_change and once more for
        // any fraction: 2.5 gives three passes. Each pass subtracts 5% of time times (1 - time),
        // leaving 0 and 1 unchanged; 0.5 becomes 0.4875 after one pass.
        for (pass = 0; pass < speed_change; pass++)
        {
            #region Find_Flatten_Speed

            speed_percent = time * .05f;
            #endregion

            #region Subtract_Flatten_Speed
            time -= OfPercent_Float(1 - time, speed_percent);
            #endregion
        }
        #endregion

        #region Get_Length
        float lengthen = OfPercent_Float(time, pos_change);
        #endregion
        #region Reverse
        if (start_point.Speed > end_point.Speed)
        {
            lengthen = pos_change - lengthen;
        }
        #endregion

        #region Move_Line
        // Example: positions 10 to 20 with speeds 0 and 1 at time 0.5 take one pass to 0.4875, a
        // length of 4.875, and return 14.875; positions 20 to 10 return 15.125 for the same
        // length.
        if (start_point.Pos < end_point.Pos)
        {
            return start_point.Pos + lengthen;
        }
        else
        {
            return start_point.Pos - lengthen;
        }
        #endregion

    }


    /// <summary>
    /// Moves from StartValue toward EndValue by TweenPosition out of TweenSpectrum of their gap:
    /// (10, 20, 3, 4) gives 17.5 and (20, 10, 3, 4) gives 12.5. The position is capped at the
    /// spectrum but not below 0, so a negative position lands beyond StartValue.
    /// </summary>
    public static float TweenValues(float StartValue, float EndValue, float TweenPosition, float TweenSpectrum)
    {
        float TweenedValue;

        if (TweenSpectrum == 0)
        {
            return EndValue;
        }

        if (TweenPosition > TweenSpectrum) 
        {
            TweenPosition = TweenSpectrum;
        }

        float LeastValue = Tool.LeastValue(StartValue, EndValue);
        float GreatestValue = Tool.GreatestValue(StartValue, EndValue);

        float DifferenceValue = GreatestValue - LeastValue;
        if (LeastValue == StartValue)
        {
            // Equal start and end values make DifferenceValue 0, so TweenSpectrum / 0 is infinite
            // in float arithmetic, the step becomes 0 for a finite position, and StartValue comes
            // back.
            TweenedValue = LeastValue + TweenPosition / (TweenSpectrum / DifferenceValue);
        }
        else
        {
            TweenedValue = GreatestValue - TweenPosition / (TweenSpectrum / DifferenceValue);
        }

        return TweenedValue;
    }


    public static float LeastValue(float Value1, float Value2)
    {
        float LeastValue;
        if (Value1 < Value2)
        {
            LeastValue = Value1;
        }
        else { LeastValue = Value2; }

        return LeastValue;
    }


    public static float GreatestValue(float Value1, float Value2)
    {
        float GreatestValue;
        if (Value1 > Value2)
        {
            GreatestValue = Value1;
        }
        else { GreatestValue = Value2; }

        return GreatestValue;
    }


    public static float FindDifference(float Value1, float Value2)
    {
        float Difference;
        if (Value1 > Value2)
        {
            Difference = Value1 - Value2;
        }
        else { Difference = Value2 - Value1; }

        return Difference;
    }

    #endregion
    
    #region Time_Functions

    public static float GetMilliseconds(TimeSpan time_span)
    {
        return (float)time_span.TotalMilliseconds;
    }


    public static float GetSeconds(TimeSpan time_span)
    {
        return ((float)time_span.TotalSeconds);
    }


    /// <summary>
    /// Goes through TimeSpan, so seconds outside its range make FromSeconds throw
    /// OverflowException, and NaN makes it throw ArgumentException.
    /// </summary>
    public static float Milliseconds_from_Seconds(float seconds)
    {
        TimeSpan timespan = TimeSpan.FromSeconds(seconds);

        return (float)timespan.TotalMilliseconds;
    }

    #endregion

    #region Disposal

    /// <summary>
    /// Disposes every camera, then every layer, then unlinks the scene from its Scene_Manager; the
    /// camera list is copied because Dispose(Camera) calls Remove_From_Scene, which removes entries
    /// from scene.Cameras mid-loop.
    /// </summary>
    public static void Dispose(Scene scene)
    {
        if (scene != null)
        {
            Camera[] cameras = scene.Cameras.ToArray();
            foreach (Camera camera in cameras)
            {
                Dispose(camera);
            }
            Layer[] layers = scene.Layers.ToArray();
            foreach (Layer layer in layers)
            {
                Dispose(layer);
            }
            scene.Remove_From_Manager(scene.Scene_Manager);
        }
    }
    /// <summary>
    /// Tears down child layers, frames, texts and images before the camera's own Rendering image
    /// and render target, and unlinks from scenes last, through Remove_From_Scene, which takes both
    /// locks.
    /// </summary>
    public static void Dispose(Camera camera)
    {
        if (camera != null)
        {
            Layer[] layers = camera.Layers.ToArray();
            foreach (Layer layer in layers)
            {
                Dispose(layer);
            }
            Frame[] frames = camera.Frames.ToArray();
            foreach (Frame frame in frames)
            {
                Dispose(frame);
            }
            Text[] texts = camera.Texts.ToArray();
            foreach (Text text in texts)
            {
                Dispose(text);
            }
            Image[] images = camera.Images.ToArray();
            foreach (Image image in images)
            {
                Dispose(image);
            }

            Dispose(camera.Rendering);

            // The render target's GPU resources are let go here, on the game's thread, and
            // made anew by the renderer if the camera is used again.
            if (camera.Render_Target != null)
            {
                // The texture from GetTexture is disposed before the target itself, and the field
                // is cleared so a second Dispose skips this block.
                camera.Render_Target.GetTexture().Dispose();
                camera.Render_Target.Dispose();
                camera.Render_Target = null;
            }
            Scene[] scenes = camera.Parent_Scenes.ToArray();
            foreach (Scene scene in scenes)
            {
                camera.Remove_From_Scene(scene);
            }
        }
    }
    /// <summary>
    /// Recurses into sub-layers first, then the layer's frames, texts and images, and only then
    /// detaches the layer from its cameras and parent layers.
    /// </summary>
    public static void Dispose(Layer layer)
    {
        if (layer != null)
        {
            Layer[] layers = layer.Layers.ToArray();
            foreach (Layer sub_layer in layers)
            {
                Dispose(sub_layer);
            }
            Frame[] frames = layer.Frames.ToArray();
            foreach (Frame frame in frames)
            {
                Dispose(frame);
            }
            Text[] texts = layer.Texts.ToArray();
            foreach (Text text in texts)
            {
                Dispose(text);
            }
            Image[] images = layer.Images.ToArray();
            foreach (Image image in images)
            {
                Dispose(image);
            }
            Camera[] cameras = layer.Parent_Cameras.ToArray();
            foreach (Camera camera in cameras)
            {
                layer.Remove_From_Camera(camera);
            }
            Layer[] parent_layers = layer.Parent_Layers.ToArray();
            foreach (Layer parent in parent_layers)
            {
                layer.Remove_From_Layer(parent);
            }
        }
    }
    /// <summary>
    /// Same order as for layers: child frames, texts and images first, then the links to parent
    /// layers, frames and cameras.
    /// </summary>
    public static void Dispose(Frame frame)
    {
        if (frame != null)
        {
            Frame[] frames = frame.Frames.ToArray();
            foreach (Frame sub_frame in frames)
            {
                Dispose(sub_frame);
            }
            Text[] texts = frame.Texts.ToArray();
            foreach (Text text in texts)
            {
                Dispose(text);
            }
            Image[] images = frame.Images.ToArray();
            foreach (Image image in images)
            {
                Dispose(image);
            }
            Layer[] layers = frame.Parent_Layers.ToArray();
            foreach (Layer layer in layers)
            {
                frame.Remove_From_Layer(layer);
            }
            Frame[] parent_frames = frame.Parent_Frames.ToArray();
            foreach (Frame parent in parent_frames)
            {
                frame.Remove_From_Frame(parent);
            }
            Camera[] cameras = frame.Parent_Cameras.ToArray();
            foreach (Camera camera in cameras)
            {
                frame.Remove_From_Camera(camera);
            }
        }
    }
    /// <summary>
    /// Disposing Body takes down the letter images; the chart's Boundry animations are disposed
    /// separately because CharacterChart still holds them whether or not a letter uses them.
    /// </summary>
    public static void Dispose(Text text)
    {
        if (text != null)
        {
            Dispose(text.Body);
            foreach (CharacterData character in text.CharacterChart)
            {
                Dispose(character.Boundry);
            }
            Camera[] cameras = text.Parent_Cameras.ToArray();
            foreach (Camera camera in cameras)
            {
                text.Remove_From_Camera(camera);
            }
            Layer[] layers = text.Parent_Layers.ToArray();
            foreach (Layer layer in layers)
            {
                text.Remove_From_Layer(layer);
            }
            Frame[] frames = text.Parent_Frames.ToArray();
            foreach (Frame frame in frames)
            {
                text.Remove_From_Frame(frame);
            }
        }
    }
    /// <summary>
    /// The image's current animation is disposed before the image is removed from its cameras,
    /// layers and frames.
    /// </summary>
    public static void Dispose(Image image)
    {
        if (image != null)
        {
            Dispose(image.CurrentAnimation);
            Camera[] cameras = image.Parent_Cameras.ToArray();
            foreach (Camera camera in cameras)
            {
                image.Remove_From_Camera(camera);
            }
            Layer[] layers = image.Parent_Layers.ToArray();
            foreach (Layer layer in layers)
            {
                image.Remove_From_Layer(layer);
            }
            Frame[] frames = image.Parent_Frames.ToArray();
            foreach (Frame frame in frames)
            {
                image.Remove_From_Frame(frame);
            }
        }
    }
    /// <summary>
    /// Disposes the framesets, then detaches the animation from each image listed in its
    /// Parent_Images.
    /// </summary>
    public static void Dispose(Animation animation)
    {
        if (animation != null)
        {
            Frameset[] framesets = animation.Framesets.ToArray();
            foreach (Frameset frameset in framesets)
            {
                Dispose(frameset);
            }
            Image[] images = animation.Parent_Images.ToArray();
            foreach (Image image in images)
            {
                animation.Remove_From_Image(image);
            }
        }
    }
    /// <summary>
    /// Last step of the teardown: a frameset only unlinks from the animations that list it.
    /// </summary>
    public static void Dispose(Frameset frameset)
    {
        if (frameset != null)
        {
            Animation[] animations = frameset.Parent_Animations.ToArray();
            foreach (Animation animation in animations)
            {
                frameset.Remove_From_Animation(animation);
            }
        }
    }
    #endregion
}
    
}
