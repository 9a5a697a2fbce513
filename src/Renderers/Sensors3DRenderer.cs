/*
 * Runs sensing for every active scene. Each sense in turn becomes the current sensor, has its
 * results cleared, and walks its layers to detect and then its senses to detect. Every other
 * active sense reached is tested for overlap against the sensor. Layers holds the chain of layers
 * currently being walked.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using GameFrame.Nodes;
using GameFrame.Nodes.Elements;

namespace GameFrame.Renderers
{
	public class Sensors3DRenderer
	{
		public bool IsActive;
		public SceneManager Scene_Manager;

		public Sense Current_Sensor;
		public List<Layer> Layers = new List<Layer>();
		#region CONSTRUCTORS
		public Sensors3DRenderer(SceneManager scene_manager)
		{
			IsActive = true;
			Scene_Manager = scene_manager;

			Current_Sensor = null;
		}
		#endregion
		#region LOAD / INIT
		public void Init(SceneManager scene_manager)
		{

		}
		#endregion
		#region COMMAND FUNCTIONS
		public void Render(SceneManager scene_manager)
		{
			if (IsActive)
			{
				foreach (Scene scene in scene_manager.Scenes) { if (scene.IsActive)
				{
					foreach (Sense sense in scene.Senses)
					{
						sense.Senses_Detected.Clear();
						// Resetting to null makes the next Process call treat this sense as the
						// sensor rather than as a target.
						Current_Sensor = null;
						Process(sense);
					}
				}}
			}
		}
		public void Process(Layer layer)
		{
			if (layer.IsActive)
			{
				Layers.Add(layer);
				foreach (Layer sub_layer in layer.Layers) { Process(sub_layer); }
				foreach (Sense sense in layer.Senses) { Process(sense); }
				Layers.Remove(layer);
			}
		}
		public void Process(Sense sense)
		{
			if (sense.IsActive)
			{
				// The first active sense reached becomes the sensor, and later ones are targets.
				// For example, if A detects layer L holding A and B, A is skipped as itself and B
				// is tested.
				if (Current_Sensor == null)
				{
					Current_Sensor = sense;

					foreach (Layer layer in sense.Layers_to_Detect) { Process(layer); }
					foreach (Sense sensed in sense.Senses_to_Detect) { Process(sensed); }
				}
				else if (!Current_Sensor.Equals(sense))
				{
					bool isExcluded = false;
					foreach (Sense excluded in Current_Sensor.Exclude_Senses) { if (sense.Equals(excluded)) { isExcluded = true; } }

					if (!isExcluded)
					{
						if (Tool.Overlapping(Current_Sensor.Area, Current_Sensor.Pos_Cntr, Current_Sensor.Pos, sense.Area, sense.Pos_Cntr, sense.Pos))
						{
							sense.Add_to_Sensor(Current_Sensor);
						}
					}
				}
			}
		}
		#endregion
	}
}
