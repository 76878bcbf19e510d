/*
 * Checks the plain geometry helpers: tetrahedron volume, triangle area, reflecting a point through
 * a plane, and the centroid. It also checks the graph helpers that work on a Dictionary<int,
 * HashSet<int>> of directed neighbour sets: connected components, path search that follows edge
 * direction, and edge filtering by reachability. Each graph test builds its own copy of the same
 * small graph.
 */
using System.Collections.Generic;
using g4;
using Xunit;

namespace App.MeshIO.Tests
{
    public class PlainGeometryTests
    {
        [Fact]
        public void VolumeAreaMirrorAndCentroid()
        {
            Point3d o = new Point3d(0, 0, 0);
            Point3d x = new Point3d(1, 0, 0);
            Point3d y = new Point3d(0, 1, 0);
            Point3d z = new Point3d(0, 0, 1);
            Assert.Equal(1.0 / 6.0, GeometryUtils.TetrahedronVolume(o, x, y, z), 12);
            // Swapping two vertices flips the orientation but leaves the result at +1/6, so the
            // volume is unsigned.
            Assert.Equal(1.0 / 6.0, GeometryUtils.TetrahedronVolume(o, y, x, z), 12);
            Assert.Equal(0.5, GeometryUtils.TriangleArea(o, x, y), 12);
            // Three collinear points give zero area.
            Assert.Equal(0.0, GeometryUtils.TriangleArea(o, x, new Point3d(2, 0, 0)), 12);
            // CircumCenter reflects its first point across the plane through the other three:
            // (2,3,5) across z = 0 gives (2,3,-5).
            Assert.Equal(new Point3d(2, 3, -5), GeometryUtils.CircumCenter(new Point3d(2, 3, 5), o, x, y));
            Assert.Equal(new Point3d(0.5, 0.5, 0), GeometryUtils.Centroid(o, x, y, new Point3d(1, 1, 0)));
        }

        [Fact]
        public void CollinearPlaneMirrorsToNaN()
        {
            // Three collinear points span no plane, so the reflected coordinates come out NaN.
            Point3d mirrored = GeometryUtils.CircumCenter(new Point3d(1, 1, 1), new Point3d(0, 0, 0), new Point3d(1, 0, 0), new Point3d(2, 0, 0));
            Assert.True(double.IsNaN(mirrored.x));
        }

        private static Dictionary<int, HashSet<int>> Graph()
        {
            // 1-2-3 and 5-4 are linked both ways; 6 -> 7 one way only.
            return new Dictionary<int, HashSet<int>>
            {
                { 3, new HashSet<int> { 2 } },
                { 1, new HashSet<int> { 2 } },
                { 2, new HashSet<int> { 1, 3 } },
                { 5, new HashSet<int> { 4 } },
                { 4, new HashSet<int> { 5 } },
                { 6, new HashSet<int> { 7 } },
                { 7, new HashSet<int>() },
            };
        }

        [Fact]
        public void ComponentsComeInKeyOrderAndSorted()
        {
            // Each component is listed in ascending order. 6 and 7 share a component even though
            // the edge between them runs one way only.
            List<List<int>> components = GeometryUtils.FindComponents(Graph());
            Assert.Equal(3, components.Count);
            Assert.Equal(new List<int> { 1, 2, 3 }, components[0]);
            Assert.Equal(new List<int> { 4, 5 }, components[1]);
            Assert.Equal(new List<int> { 6, 7 }, components[2]);

            List<int> component = new List<int>();
            // Following only outgoing edges from 7 collects just 7, because 7 lists no neighbours.
            GeometryUtils.CollectComponent(7, new HashSet<int>(), component, Graph());
            Assert.Equal(new List<int> { 7 }, component);
        }

        [Fact]
        public void ReachabilityFollowsEdgeDirection()
        {
            Dictionary<int, HashSet<int>> graph = Graph();
            Assert.True(GeometryUtils.HasPath(1, 3, graph));
            Assert.True(GeometryUtils.HasPath(6, 7, graph));
            Assert.False(GeometryUtils.HasPath(7, 6, graph));
            Assert.False(GeometryUtils.HasPath(1, 4, graph));
            // A node that is not a key in the graph has no path, not even to itself.
            Assert.False(GeometryUtils.HasPath(8, 8, graph));
            // An edge pair [a, b] is kept only when b can be reached from a. [7, 6] is dropped,
            // and the surviving pairs keep their input order.
            List<int[]> kept = GeometryUtils.FilterReachableEdges(new List<int[]> { new[] { 3, 1 }, new[] { 7, 6 }, new[] { 4, 5 } }, graph);
            Assert.Equal(new[] { new[] { 3, 1 }, new[] { 4, 5 } }, kept);
        }
    }
}
