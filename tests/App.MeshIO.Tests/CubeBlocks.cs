/*
 * Builds the block cube by cube, and each cube appends its own 8 corner points, so corners shared
 * by neighbouring cubes appear once per cube. Each quad lists four indices into the returned point
 * list; a zero count on any axis returns two empty lists.
 */
using System.Collections.Generic;
using g4;

namespace App.MeshIO.Tests
{
    /// <summary>
    /// Input for BuildQuadMesh: a block of unit cubes, 8 points and 6 quads per cube, opposite
    /// faces in quad slots 0/1 (z), 2/3 (y) and 4/5 (x). Cubes run x fastest, then y, then z.
    /// </summary>
    internal static class CubeBlocks
    {
        private static readonly int[][] Corners =
        {
            new[] { 0, 0, 0 }, new[] { 1, 0, 0 }, new[] { 1, 1, 0 }, new[] { 0, 1, 0 },
            new[] { 0, 0, 1 }, new[] { 1, 0, 1 }, new[] { 1, 1, 1 }, new[] { 0, 1, 1 },
        };

        /// <summary>
        /// Slot 0 lies at z 0 and slot 1 at z 1, slot 2 at y 0 and slot 3 at y 1, slot 4 at x 1 and
        /// slot 5 at x 0.
        /// </summary>
        private static readonly int[][] Quads =
        {
            new[] { 0, 1, 2, 3 }, new[] { 4, 5, 6, 7 }, new[] { 0, 1, 5, 4 },
            new[] { 3, 2, 6, 7 }, new[] { 1, 2, 6, 5 }, new[] { 0, 3, 7, 4 },
        };

        public static (List<List<int>> quads, List<Point3d> points) Block(int nx, int ny, int nz)
        {
            List<List<int>> quads = new List<List<int>>();
            List<Point3d> points = new List<Point3d>();
            for (int z = 0; z < nz; z++)
            {
                for (int y = 0; y < ny; y++)
                {
                    for (int x = 0; x < nx; x++)
                    {
                        // Offsets the cube's quads onto its own corners; in a 2x1x1 block the
                        // second cube gets first 8, so its quad 0 is 8,9,10,11.
                        int first = points.Count;
                        foreach (int[] c in Corners)
                        {
                            points.Add(new Point3d(x + c[0], y + c[1], z + c[2]));
                        }
                        foreach (int[] q in Quads)
                        {
                            quads.Add(new List<int> { first + q[0], first + q[1], first + q[2], first + q[3] });
                        }
                    }
                }
            }
            return (quads, points);
        }
    }
}
