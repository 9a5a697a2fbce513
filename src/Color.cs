/*
 * Holds an RGB colour as three floats and adds two colours channel by channel, clamping each sum
 * into the range 0 to 1.
 */
using Microsoft.Xna.Framework.Graphics;

namespace GameFrame
{
	public class COLOR
	{
		public float r;
		public float g;
		public float b;

        public COLOR()
        {
            r = 1;
            g = 1;
            b = 1;
        }

		public COLOR(float red, float green, float blue)
		{
			r = red;
			g = green;
			b = blue;
		}

		public static COLOR operator+(COLOR color_1, COLOR color_2)
		{
			COLOR sum = new COLOR();

			sum.r = Add_Within_Range(color_1.r, color_2.r);
			sum.g = Add_Within_Range(color_1.g, color_2.g);
			sum.b = Add_Within_Range(color_1.b, color_2.b);

			return sum;
		}

		/// <summary>
		/// Only the sum is clamped, not the inputs: 0.7 + 0.6 gives 1, and 0.2 + -0.5 gives 0.
		/// </summary>
		private static float Add_Within_Range(float value_1, float value_2)
		{
			float sum = value_1 + value_2;

			     if (sum > 1) { sum = 1; }
			else if (sum < 0) { sum = 0; }

			return sum;
		}
	}
}
