using System;
using System.Collections.Generic;
using g4;

namespace App.MeshIO
{
    internal static class NormalCalculator
    {
        /// <summary>
        /// One direction per triangle, in TriangleIndices order: the gradient of the linear field
        /// that samples (one per vertex, by vertex ID) define on the triangle. With flag set the
        /// directions are normalised; a field constant on the triangle then gives the zero vector.
        /// Item2 holds the triangle IDs in the same order.
        /// </summary>
        public static (List<Vector3d>, List<int>) SampleGradients(DMesh3 mesh, List<double> samples, bool flag)
        {
            List<Vector3d> directions = new List<Vector3d>();
            List<int> triangles = new List<int>();
            foreach (int tID in mesh.TriangleIndices())
            {
                Index3i t = mesh.GetTriangle(tID);
                Vector3d a = mesh.GetVertex(t.a);
                Vector3d b = mesh.GetVertex(t.b);
                Vector3d c = mesh.GetVertex(t.c);
                // n × (edge opposite a corner) points from that edge toward the corner, with
                // length |n| times the edge; dividing by |n|² leaves the edge over twice the area.
                Vector3d n = (b - a).Cross(c - a);
                Vector3d gradient = (samples[t.a] * n.Cross(c - b) + samples[t.b] * n.Cross(a - c) + samples[t.c] * n.Cross(b - a)) / n.Dot(n);
                if (flag)
                {
                    gradient.Normalize();
                }
                directions.Add(gradient);
                triangles.Add(tID);
            }
            return (directions, triangles);
        }
    }
}
