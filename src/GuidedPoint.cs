using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GameFrame
{
	/// <summary>
	/// Default Time is 1 rather than 0, while position, speed and density all start at 0.
	/// </summary>
	public class GuidedPoint
	{
		//this is the structure of any point in a route (displacement)
        public float Pos;
		public float Time;
		public float Speed;
		public float Density;
		
		public GuidedPoint()
		{
			Pos = 0;
			Time = 1;
			Speed = 0;
			Density = 0;
		}
		public GuidedPoint(float pos, float time, float speed, float density)
		{
			Pos = pos;
			Time = time;
			Speed = speed;
			Density = density;
		}
    }
}
