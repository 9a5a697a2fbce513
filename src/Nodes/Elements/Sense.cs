/*
 * A detectable node with an area that keeps two-way links to its scenes, layers and frames. It
 * also lists the layers and senses it checks and the senses it found. The Add_ and Remove_ methods
 * for scenes, layers and frames update both sides so that they stay in step. The renderer clears
 * Senses_Detected on each pass and refills it through Add_to_Sensor.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

namespace GameFrame.Nodes.Elements
{
	public class Sense : Element
	{
		public Shape Area = new Shape();
		/// <summary>
		/// While this sense is the detector, senses listed here are skipped even when they overlap.
		/// </summary>
		public List<Sense> Exclude_Senses = new List<Sense>();

		public List<Scene> Parent_Scenes = new List<Scene>();
		public List<Layer> Parent_Layers = new List<Layer>();

		public List<Layer> Layers_to_Detect = new List<Layer>();

		public List<Frame> Frames = new List<Frame>();
		public List<Sense> Senses_to_Detect = new List<Sense>();
		public List<Sense> Senses_Detected = new List<Sense>();
		#region CONSTRUCTORS
		public Sense()
		{
			
		}
		#endregion
		#region OBJECT MANAGEMENT
		/// <summary>
		/// The renderer calls Add_to_Sensor on every sense found overlapping, passing the detecting
		/// sense, which records the hit in its Senses_Detected; subclasses may add to what a hit means.
		/// </summary>
		public virtual void Detect_Senses() { }
		/// <summary>
		/// An override that skips the base call keeps the hit out of the detector's
		/// Senses_Detected.
		/// </summary>
		public virtual void Add_to_Sensor(Sense sense) { sense.Detected_Sense(this); }
		
		public void Add_Excluded_Sense(Sense element)
		{
			if (!Exclude_Senses.Contains(element))
			{ Exclude_Senses.Add(element); }
		}
		public void Remove_Excluded_Sense(Sense element)
		{ Exclude_Senses.Remove(element); }
		#endregion
		#region SCENE MANAGEMENT
		public void Add_to_Scene(Scene scene)
		{
			// A second call does nothing, because membership is checked on the scene's side.
			if (!scene.Senses.Contains(this))
			{
				scene.Senses.Add(this);
				Parent_Scenes.Add(scene);
			}
		}
		public void Remove_From_Scene(Scene scene)
		{
			// List.Remove returns false for a missing item, so removing from a scene that was
			// never joined changes nothing.
			scene.Senses.Remove(this);
			Parent_Scenes.Remove(scene);
		}

		public void Add_to_Layer(Layer layer)
		{
			if (!layer.Senses.Contains(this))
			{
				layer.Senses.Add(this);
				Parent_Layers.Add(layer);
			}
		}
		public void Remove_From_Layer(Layer layer)
		{
			layer.Senses.Remove(this);
			Parent_Layers.Remove(layer);
		}
		#endregion
		#region SENSOR MANAGEMENT
		public void Do_Detect_Layer(Layer element)
		{ if (!Layers_to_Detect.Contains(element)) { Layers_to_Detect.Add(element); } }
		public void Dont_Detect_Layer(Layer element)
		{ Layers_to_Detect.Remove(element); }
		#endregion
		#region OBJECT MANAGEMENT
		public void Add_Frame(Frame frame)
		{
			if (!Frames.Contains(frame))
			{
				Frames.Add(frame);
				frame.Parent_Sensors.Add(this);
			}
		}
		public void Remove_Frame(Frame frame)
		{
			Frames.Remove(frame);
			frame.Parent_Sensors.Remove(this);
		}
		#endregion
		#region SENSOR MANAGEMENT
		public void Do_Detect_Sense(Sense element)
		{ if (!Senses_to_Detect.Contains(element)) { Senses_to_Detect.Add(element); } }
		public void Dont_Detect_Sense(Sense element)
		{ Senses_to_Detect.Remove(element); }
		
		/// <summary>
		/// Duplicates are not allowed, so a sense reached through both a layer and Senses_to_Detect
		/// is recorded once.
		/// </summary>
		public void Detected_Sense(Sense element)
		{ if (!Senses_Detected.Contains(element)) { Senses_Detected.Add(element); } }
		public void UnDetected_Sense(Sense element)
		{ Senses_Detected.Remove(element); }
		#endregion
	}
}
