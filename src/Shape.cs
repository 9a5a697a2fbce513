/*
 * An Edge value and a Dimension vector, 100 per axis by default, used in sense overlap tests.
 */
using Microsoft.Xna.Framework;

namespace GameFrame
{
	public class Shape
	{
		public float Edge;
		public Vector3 Dimension = new Vector3(100);
		#region CONSTRUCTORS
		public Shape()
		{ }
		#endregion
	}
}
