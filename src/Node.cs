/*
 * Base for scene objects, holding an active flag, position, velocity, scale and rotation, each
 * with a centre defaulting to 0.5 per axis, plus the previous position and velocity.
 */
using Microsoft.Xna.Framework;

using Microsoft.Xna.Framework.Graphics;
using GameFrame.Nodes.Elements;

namespace GameFrame
{
	public class Node
	{
		public bool IsActive;
		/// <summary>
		/// For senses, the sensor renderer passes Pos and Pos_Cntr together to Tool.Overlapping.
		/// </summary>
		public Vector3 Pos, Pos_Cntr, Pos_Vel;
		public Vector3 Scl, Scl_Cntr;
		public Vector3 Rtn, Rtn_Cntr;

		public Vector3 Prev_Pos, Prev_Pos_Vel;

		private Task CurrentTask;
		private enum Task { Idle, Processing, Stacking };
		#region CONSTRUCTORS
		public Node()
		{
			IsActive = true;

			Pos.X = 0; Pos.Y = 0; Pos.Z = 0;
			Pos_Cntr.X = 0.5f; Pos_Cntr.Y = 0.5f; Pos_Cntr.Z = 0.5f;
			Pos_Vel = Vector3.Zero;
			Scl.X = 1; Scl.Y = 1; Scl.Z = 1;
			Scl_Cntr.X = 0.5f; Scl_Cntr.Y = 0.5f; Scl_Cntr.Z = 0.5f;
			Rtn.X = 0; Rtn.Y = 0; Rtn.Z = 0;
			Rtn_Cntr.X = 0.5f; Rtn_Cntr.Y = 0.5f; Rtn_Cntr.Z = 0.5f;

			Prev_Pos.X = 0; Prev_Pos.Y = 0; Prev_Pos.Z = 0;
			Prev_Pos_Vel.X = 0; Prev_Pos_Vel.Y = 0; Prev_Pos_Vel.Z = 0;
		}
		#endregion
	}
}
