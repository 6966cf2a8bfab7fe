using System;
using System.Linq;

namespace Util {
	/// <summary>
	/// Perlin noise: smooth in three dimensions, in [0, 1], and the same for the same point.
	/// </summary>
	public static class Noise {
		static readonly int[] permutation = MakePermutation ();

		static int[] MakePermutation () {
			System.Random random = new System.Random (0);
			int[] order = Enumerable.Range (0, 256).OrderBy (i => random.Next ()).ToArray ();
			return order.Concat (order).ToArray ();
		}

		public static float GetNoise (double x, double y, double z) {
			int[] p = permutation;
			int X = (int)Math.Floor (x) & 255, Y = (int)Math.Floor (y) & 255, Z = (int)Math.Floor (z) & 255;
			x -= Math.Floor (x);
			y -= Math.Floor (y);
			z -= Math.Floor (z);
			double u = Fade (x), v = Fade (y), w = Fade (z);
			int A = p[X] + Y, AA = p[A] + Z, AB = p[A + 1] + Z, B = p[X + 1] + Y, BA = p[B] + Z, BB = p[B + 1] + Z;
			double n = Lerp (w, Lerp (v, Lerp (u, Grad (p[AA], x, y, z), Grad (p[BA], x - 1, y, z)),
					Lerp (u, Grad (p[AB], x, y - 1, z), Grad (p[BB], x - 1, y - 1, z))),
				Lerp (v, Lerp (u, Grad (p[AA + 1], x, y, z - 1), Grad (p[BA + 1], x - 1, y, z - 1)),
					Lerp (u, Grad (p[AB + 1], x, y - 1, z - 1), Grad (p[BB + 1], x - 1, y - 1, z - 1))));
			return (float)Math.Clamp ((n + 1) / 2, 0, 1);
		}

		static double Fade (double t) {
			return t * t * t * (t * (t * 6 - 15) + 10);
		}

		static double Lerp (double t, double a, double b) {
			return a + t * (b - a);
		}

		/// <summary>
		/// The dot product of the offset with one of twelve edge directions, picked by the hash.
		/// </summary>
		static double Grad (int hash, double x, double y, double z) {
			int h = hash & 15;
			double u = h < 8 ? x : y, v = h < 4 ? y : h == 12 || h == 14 ? x : z;
			return ((h & 1) == 0 ? u : -u) + ((h & 2) == 0 ? v : -v);
		}
	}
}
