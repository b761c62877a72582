// Stand-in for the PrimitivePlus package's types and meshes, which are not served here: each
// shape's vertices and triangles, built in code.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PrimitivePlus
{
	public enum PrimitivePlusType { Cube, Sphere, Cylinder, Heart }

	public static class PrimitivePlusMeshes
	{
		public static Mesh GetMeshType(PrimitivePlusType type)
		{
			switch (type)
			{
				case PrimitivePlusType.Cube:
					var corners = new Vector3[8];
					for (int i = 0; i < 8; i++)
						corners[i] = new Vector3((i & 1) - 0.5f, (i >> 1 & 1) - 0.5f, (i >> 2) - 0.5f);
					return new Mesh { vertices = corners, triangles = new[] { 0, 2, 1, 1, 2, 3, 4, 5, 6, 5, 7, 6, 0, 1, 4, 1, 5, 4, 2, 6, 3, 3, 6, 7, 0, 4, 2, 2, 4, 6, 1, 3, 5, 3, 7, 5 } };
				case PrimitivePlusType.Sphere:
					var arc = new List<float>();
					for (int j = 0; j <= 8; j++)
						arc.AddRange(new[] { 0.5f * (float)Math.Sin(Math.PI * j / 8), -0.5f * (float)Math.Cos(Math.PI * j / 8) });
					return Lathe(16, arc.ToArray());
				case PrimitivePlusType.Cylinder:
					return Lathe(16, 0f, -1f, 0.5f, -1f, 0.5f, 1f, 0f, 1f);
				default:
					return Heart(32);
			}
		}

		// Turns a profile of (radius, height) pairs around the y axis.
		static Mesh Lathe(int sides, params float[] profile)
		{
			var vertices = new List<Vector3>();
			var triangles = new List<int>();
			int n = profile.Length / 2;
			for (int i = 0; i <= sides; i++)
			{
				double angle = 2 * Math.PI * i / sides;
				for (int j = 0; j < n; j++)
					vertices.Add(new Vector3(profile[2 * j] * (float)Math.Cos(angle), profile[2 * j + 1], profile[2 * j] * (float)Math.Sin(angle)));
			}
			for (int i = 0; i < sides; i++)
				for (int j = 0; j < n - 1; j++)
				{
					int k = i * n + j;
					triangles.AddRange(new[] { k, k + 1, k + n + 1, k, k + n + 1, k + n });
				}
			return new Mesh { vertices = vertices.ToArray(), triangles = triangles.ToArray() };
		}

		// The heart curve, filled front and back and joined round its edge.
		static Mesh Heart(int points)
		{
			var vertices = new List<Vector3> { new Vector3(0, 0, -0.1f), new Vector3(0, 0, 0.1f) };
			var triangles = new List<int>();
			for (int i = 0; i < points; i++)
			{
				double a = 2 * Math.PI * i / points;
				float x = (float)(16 * Math.Pow(Math.Sin(a), 3)) / 32, y = (float)(13 * Math.Cos(a) - 5 * Math.Cos(2 * a) - 2 * Math.Cos(3 * a) - Math.Cos(4 * a)) / 32;
				vertices.Add(new Vector3(x, y, -0.1f));
				vertices.Add(new Vector3(x, y, 0.1f));
				int k = 2 + 2 * i, m = 2 + 2 * ((i + 1) % points);
				triangles.AddRange(new[] { 0, m, k, 1, k + 1, m + 1, k, m, m + 1, k, m + 1, k + 1 });
			}
			return new Mesh { vertices = vertices.ToArray(), triangles = triangles.ToArray() };
		}
	}
}
