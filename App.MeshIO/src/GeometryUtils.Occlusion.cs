/*
 * Helpers for testing whether quads of a mesh lie above the surfaces of nearby quads, plus small
 * holder classes that wrap arrays and lists in indexed accessors. The three occlusion methods
 * share one test. For each quad around a face's vertices, they take five sample points and project
 * them into XY. They find each sample's barycentric coordinates in both triangles of a candidate
 * quad and report a hit when the sample's Z exceeds the interpolated surface Z by more than
 * Tolerance. They differ in where candidates come from and which bounding-box rejections run
 * first. All classes read public fields that the caller must fill beforehand, with no checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Encodings;
using g4;

namespace App.MeshIO;

public static partial class GeometryUtils
{
    private sealed partial class BoxOverlapTester
    {
        /// <summary>
        /// Returns true on the first sample, from any quad around first, that lies more than
        /// Tolerance above a quad listed in Adjacency[second]. It reports that pair through the out
        /// parameters.
        /// </summary>
        internal bool TryFindOccluder(int first, int second, out int occludedFace, out int occludingFace)
        {
            // Both outs stay -1 on every false return, so callers can tell no pair was found
            // without reading the return value.
            occludedFace = -1;
            occludingFace = -1;
            if (!BoxesOverlap(first, second))
                return false;
            // Rejects the pair before any sampling when Item5 of second's box exceeds Item6 of
            // first's box by more than Tolerance.
            if (Boxes[second].Item5 > Boxes[first].Item6 + Tolerance)
                return false;

            // first indexes both Boxes and these five face arrays of Source. Distinct drops
            // repeated entries, so a quad listed under several lookups is sampled once.
            int[] around = { Source.GetBottomFaces()[first], Source.GetFacesC()[first], Source.GetFacesD()[first], Source.GetFacesB()[first], Source.GetFacesA()[first] };
            foreach (int quad in around.Distinct())
            {
                List<int> corners = FaceVertices[quad];
                Point3d c0 = Vertices[corners[0]];
                Point3d c1 = Vertices[corners[1]];
                Point3d c2 = Vertices[corners[2]];
                Point3d c3 = Vertices[corners[3]];
                // The first sample is the corner average. Each of the other four sits 98% of the
                // way to one corner and 2% toward the mean of the other three. For a unit square
                // with c0=(0,0), c1=(1,0), c2=(1,1), c3=(0,1), the c0 sample is (0.0133, 0.0133).
                // The nudge keeps it just inside the quad so it does not sit on shared edges.
                Point3d[] samples =
                {
                    new Point3d((c0.x + c1.x + c2.x + c3.x) / 4d, (c0.y + c1.y + c2.y + c3.y) / 4d, (c0.z + c1.z + c2.z + c3.z) / 4d),
                    new Point3d(c0.x * 0.98 + (c1.x + c2.x + c3.x) / 3d * 0.02, c0.y * 0.98 + (c1.y + c2.y + c3.y) / 3d * 0.02, c0.z * 0.98 + (c1.z + c2.z + c3.z) / 3d * 0.02),
                    new Point3d(c1.x * 0.98 + (c0.x + c2.x + c3.x) / 3d * 0.02, c1.y * 0.98 + (c0.y + c2.y + c3.y) / 3d * 0.02, c1.z * 0.98 + (c0.z + c2.z + c3.z) / 3d * 0.02),
                    new Point3d(c2.x * 0.98 + (c0.x + c1.x + c3.x) / 3d * 0.02, c2.y * 0.98 + (c0.y + c1.y + c3.y) / 3d * 0.02, c2.z * 0.98 + (c0.z + c1.z + c3.z) / 3d * 0.02),
                    new Point3d(c3.x * 0.98 + (c0.x + c1.x + c2.x) / 3d * 0.02, c3.y * 0.98 + (c0.y + c1.y + c2.y) / 3d * 0.02, c3.z * 0.98 + (c0.z + c1.z + c2.z) / 3d * 0.02)
                };

                // Candidates come only from Adjacency[second]. Quads not listed there are never
                // tested, even if they overlap in XY.
                foreach (int otherQuad in Adjacency[second])
                {
                    // Skips the quad being sampled, since its own samples lie on its surface and
                    // would only be compared with themselves.
                    if (otherQuad == quad)
                        continue;

                    // The other quad is split along its d0-d2 diagonal into (d0,d1,d2) and
                    // (d0,d2,d3). This assumes four corners per quad. A list with fewer than four
                    // entries throws here.
                    List<int> otherCorners = FaceVertices[otherQuad];
                    Point3d d0 = Vertices[otherCorners[0]];
                    Point3d d1 = Vertices[otherCorners[1]];
                    Point3d d2 = Vertices[otherCorners[2]];
                    Point3d d3 = Vertices[otherCorners[3]];
                    (Point3d, Point3d, Point3d)[] triangles = { (d0, d1, d2), (d0, d2, d3) };

                    foreach (Point3d sample in samples)
                    {
                        foreach (var (t0, t1, t2) in triangles)
                        {
                            // det is twice the signed XY area of the triangle. For t0=(0,0),
                            // t1=(1,0), t2=(0,1) it is (0-1)*(0-0) + (0-1)*(0-1) = 1.
                            double det = (t1.y - t2.y) * (t0.x - t2.x) + (t2.x - t1.x) * (t0.y - t2.y);
                            // A triangle with near-zero XY area, such as one seen edge-on from
                            // above, has no usable barycentric solve and is skipped.
                            if (Math.Abs(det) < Tolerance)
                                continue;
                            // With the triangle above and sample (0.25,0.25): u = (-1*0.25 +
                            // -1*-0.75)/1 = 0.5, v = 0.25, w = 0.25. Rebuilding 0.5*t0 + 0.25*t1 +
                            // 0.25*t2 gives back (0.25,0.25).
                            double u = ((t1.y - t2.y) * (sample.x - t2.x) + (t2.x - t1.x) * (sample.y - t2.y)) / det;
                            double v = ((t2.y - t0.y) * (sample.x - t2.x) + (t0.x - t2.x) * (sample.y - t2.y)) / det;
                            double w = 1d - u - v;
                            // Allowing each coordinate down to -Tolerance keeps samples on or just
                            // past an edge inside the triangle, so a point on the shared diagonal
                            // is caught by either half.
                            if (u < -Tolerance || v < -Tolerance || w < -Tolerance)
                                continue;
                            // The triangle plane's height directly below or above the sample, as a
                            // weighted sum of the three corner Zs. In the example it is 0.5*z0 +
                            // 0.25*z1 + 0.25*z2.
                            double surfaceZ = u * t0.z + v * t1.z + w * t2.z;
                            // Only a sample strictly above the surface by more than Tolerance
                            // counts. Equal heights or samples below never produce a hit.
                            if (sample.z > surfaceZ + Tolerance)
                            {
                                occludedFace = quad;
                                occludingFace = otherQuad;
                                return true;
                            }
                        }
                    }
                }
            }
            // Reached when no sample of any quad around first rises above any candidate, including
            // when every candidate triangle was degenerate or missed in XY.
            return false;
        }
    }

    /// <summary>
    /// Holds a grid and a value array read by index. The delegate fields are filled by the caller.
    /// </summary>
    private sealed class RankingState
    {
        public double[,] Grid;
        public double[] Values;
        public Func<int, double> ValueAt;
        public Func<int, double> CostAt;
        public Func<int, double> DepthAt;

        /// <summary>
        /// Reads column 2 of Grid, so Grid needs at least three columns.
        /// </summary>
        internal double GetGridZ(int index) => Grid[index, 2];

        internal double GetValue(int index) => Values[index];

        /// <summary>
        /// Returns the same Values entry as GetValue.
        /// </summary>
        internal double GetWeight(int index) => Values[index];
    }

    /// <summary>
    /// Visibility test state. Bounds arrays, corner lists and points are indexed by face or vertex,
    /// and Visible marks which faces are checked as possible occluders.
    /// </summary>
    private sealed class FaceVisibilityTester
    {
        public double[,] Heights;
        public List<List<int>> Neighbors;
        public List<List<int>> FaceCorners;
        public List<Point3d> Points;
        public double[] MinX;
        public double[] MaxX;
        public double Tolerance;
        public double[] MinY;
        public double[] MaxY;
        public List<List<List<int>>> VertexFaceGroups;
        public GraphModel.Adjacency Topology;
        public bool[] Visible;
        public int FaceCount;
        public double[] Offsets;
        public Func<int, double> MeasureAt;
        public Func<int, IEnumerable<int>> NeighborsOf;
        public Func<int, IEnumerable<int>> CornersOf;
        public Func<int, Point3d> PointAt;
        public Func<int, double> ScoreOf;
        public Func<int, bool> IsAccessible;
        public Func<int, double> RankOf;

        /// <summary>
        /// Reads column 2 of Heights, so each row needs at least three columns.
        /// </summary>
        internal double GetHeight(int index) => Heights[index, 2];

        internal IEnumerable<int> GetNeighbors(int index) => Neighbors[index];

        internal IEnumerable<int> GetCorners(int index) => FaceCorners[index];

        internal Point3d GetPoint(int index) => Points[index];

        internal bool BoundsOverlap(int first, int second)
        {
            // Passes when the XY boxes overlap, with Tolerance as slack, so boxes that only touch
            // count.
            return !(MinX[first] > MaxX[second] + Tolerance)
                && !(MaxX[first] < MinX[second] - Tolerance)
                && !(MinY[first] > MaxY[second] + Tolerance)
                && !(MaxY[first] < MinY[second] - Tolerance);
        }

        /// <summary>
        /// Returns false as soon as any sample of a quad around face's vertices lies above a quad
        /// reached from another face currently marked Visible. Otherwise it returns true, including
        /// when face has no vertices or no other face is visible.
        /// </summary>
        internal bool IsUnoccluded(int face)
        {
            // Flattens the per-face vertex groups into one list of vertex indices. Vertices
            // repeated across groups are visited again.
            foreach (int vertex in VertexFaceGroups[face].SelectMany(group => group).ToList())
            {
                // The five face lookups are indexed by vertex here, unlike TryFindOccluder, which
                // indexes them by its first argument.
                int[] around = { Topology.GetBottomFaces()[vertex], Topology.GetFacesC()[vertex], Topology.GetFacesD()[vertex], Topology.GetFacesB()[vertex], Topology.GetFacesA()[vertex] };
                foreach (int quad in around.Distinct())
                {
                    List<int> corners = FaceCorners[quad];
                    Point3d c0 = Points[corners[0]];
                    Point3d c1 = Points[corners[1]];
                    Point3d c2 = Points[corners[2]];
                    Point3d c3 = Points[corners[3]];
                    // Same five samples as the other tests: the corner average plus four points
                    // 98% toward each corner.
                    Point3d[] samples =
                    {
                        new Point3d((c0.x + c1.x + c2.x + c3.x) / 4d, (c0.y + c1.y + c2.y + c3.y) / 4d, (c0.z + c1.z + c2.z + c3.z) / 4d),
                        new Point3d(c0.x * 0.98 + (c1.x + c2.x + c3.x) / 3d * 0.02, c0.y * 0.98 + (c1.y + c2.y + c3.y) / 3d * 0.02, c0.z * 0.98 + (c1.z + c2.z + c3.z) / 3d * 0.02),
                        new Point3d(c1.x * 0.98 + (c0.x + c2.x + c3.x) / 3d * 0.02, c1.y * 0.98 + (c0.y + c2.y + c3.y) / 3d * 0.02, c1.z * 0.98 + (c0.z + c2.z + c3.z) / 3d * 0.02),
                        new Point3d(c2.x * 0.98 + (c0.x + c1.x + c3.x) / 3d * 0.02, c2.y * 0.98 + (c0.y + c1.y + c3.y) / 3d * 0.02, c2.z * 0.98 + (c0.z + c1.z + c3.z) / 3d * 0.02),
                        new Point3d(c3.x * 0.98 + (c0.x + c1.x + c2.x) / 3d * 0.02, c3.y * 0.98 + (c0.y + c1.y + c2.y) / 3d * 0.02, c3.z * 0.98 + (c0.z + c1.z + c2.z) / 3d * 0.02)
                    };

                    // No bounding-box rejection runs before this loop. Every face below FaceCount
                    // is scanned, so the cost grows with FaceCount for each sampled quad.
                    for (int otherFace = 0; otherFace < FaceCount; otherFace++)
                    {
                        // The result depends on Visible at call time. If a caller marks faces
                        // visible while iterating, earlier and later faces see different occluder
                        // sets.
                        if (!Visible[otherFace] || otherFace == face)
                            continue;

                        foreach (int otherVertex in VertexFaceGroups[otherFace].SelectMany(group => group))
                        {
                            // Here candidate quads come from Topology.GetCellFaces(), whereas IsOccluded uses
                            // Neighbors.
                            foreach (int otherQuad in Topology.GetCellFaces()[otherVertex])
                            {
                                // A quad reached from another face's vertices can be the sampled
                                // quad itself, which would be compared with its own surface.
                                if (otherQuad == quad)
                                    continue;

                                // Same d0-d2 diagonal split into two triangles, needing four
                                // corners per quad.
                                List<int> otherCorners = FaceCorners[otherQuad];
                                Point3d d0 = Points[otherCorners[0]];
                                Point3d d1 = Points[otherCorners[1]];
                                Point3d d2 = Points[otherCorners[2]];
                                Point3d d3 = Points[otherCorners[3]];
                                (Point3d, Point3d, Point3d)[] triangles = { (d0, d1, d2), (d0, d2, d3) };

                                foreach (Point3d sample in samples)
                                {
                                    foreach (var (t0, t1, t2) in triangles)
                                    {
                                        double det = (t1.y - t2.y) * (t0.x - t2.x) + (t2.x - t1.x) * (t0.y - t2.y);
                                        if (Math.Abs(det) < Tolerance)
                                            continue;
                                        double u = ((t1.y - t2.y) * (sample.x - t2.x) + (t2.x - t1.x) * (sample.y - t2.y)) / det;
                                        double v = ((t2.y - t0.y) * (sample.x - t2.x) + (t0.x - t2.x) * (sample.y - t2.y)) / det;
                                        double w = 1d - u - v;
                                        if (u < -Tolerance || v < -Tolerance || w < -Tolerance)
                                            continue;
                                        double surfaceZ = u * t0.z + v * t1.z + w * t2.z;
                                        // Any single sample above any candidate surface ends the
                                        // search. One overlapping quad is enough to report face as
                                        // occluded.
                                        if (sample.z > surfaceZ + Tolerance)
                                            return false;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // No visible face had a candidate surface below any sample.
            return true;
        }

        internal double GetOffset(int index) => Offsets[index];

        internal bool IsVisible(int index) => Visible[index];

        /// <summary>
        /// Returns the same Offsets entry as GetOffset.
        /// </summary>
        internal double GetDepthOffset(int index) => Offsets[index];
    }

    /// <summary>
    /// State for the pairwise occlusion test. It adds Z bounds to the XY bounds so pairs can be
    /// rejected before sampling, and a Hidden flag array.
    /// </summary>
    private sealed class EdgeOcclusionTester
    {
        public double[,] Heights;
        public List<List<int>> Neighbors;
        public List<List<int>> FaceCorners;
        public List<Point3d> Points;
        public double[] MinX;
        public double[] MaxX;
        public double Tolerance;
        public double[] MinY;
        public double[] MaxY;
        public double[] MinZ;
        public double[] MaxZ;
        public List<List<List<int>>> VertexFaceGroups;
        public GraphModel.Adjacency Topology;
        public bool[] Hidden;
        public double[] Offsets;
        public Func<int, double> MeasureAt;
        public Func<int, IEnumerable<int>> NeighborsOf;
        public Func<int, IEnumerable<int>> CornersOf;
        public Func<int, Point3d> PointAt;
        public Func<int, bool> IsAccessible;
        public Func<int, double> DepthAt;
        public Func<int, bool> IsHidden;
        public Func<int, double> OffsetAt;

        internal double GetHeight(int index) => Heights[index, 2];

        internal IEnumerable<int> GetNeighbors(int index) => Neighbors[index];

        internal IEnumerable<int> GetCorners(int index) => FaceCorners[index];

        internal Point3d GetPoint(int index) => Points[index];

        /// <summary>
        /// With Tolerance 0.01, MinX[first]=1.005 and MaxX[second]=1.0, the X test still passes,
        /// because 1.005 is not greater than 1.01.
        /// </summary>
        internal bool BoundsOverlap(int first, int second)
        {
            return !(MinX[first] > MaxX[second] + Tolerance)
                && !(MaxX[first] < MinX[second] - Tolerance)
                && !(MinY[first] > MaxY[second] + Tolerance)
                && !(MaxY[first] < MinY[second] - Tolerance);
        }

        /// <summary>
        /// True when a sample from a quad around first's vertices lies above a quad listed in
        /// Neighbors for a vertex of second. The argument order matters, because only first's quads
        /// are sampled.
        /// </summary>
        internal bool IsOccluded(int first, int second)
        {
            // Both cheap box checks run before any sampling; the first needs overlapping XY bounds
            // as in BoundsOverlap.
            if (!BoundsOverlap(first, second))
                return false;
            // Example: with MaxZ[first]=2, MinZ[second]=2.5 and Tolerance 0.01, this returns false
            // with no sampling done.
            if (MinZ[second] > MaxZ[first] + Tolerance)
                return false;

            // Each vertex's five face lookups are deduplicated, but a quad shared by several
            // vertices of first is sampled again for each one.
            foreach (int vertex in VertexFaceGroups[first].SelectMany(group => group))
            {
                int[] around = { Topology.GetBottomFaces()[vertex], Topology.GetFacesC()[vertex], Topology.GetFacesD()[vertex], Topology.GetFacesB()[vertex], Topology.GetFacesA()[vertex] };
                foreach (int quad in around.Distinct())
                {
                    List<int> corners = FaceCorners[quad];
                    Point3d c0 = Points[corners[0]];
                    Point3d c1 = Points[corners[1]];
                    Point3d c2 = Points[corners[2]];
                    Point3d c3 = Points[corners[3]];
                    Point3d[] samples =
                    {
                        new Point3d((c0.x + c1.x + c2.x + c3.x) / 4d, (c0.y + c1.y + c2.y + c3.y) / 4d, (c0.z + c1.z + c2.z + c3.z) / 4d),
                        new Point3d(c0.x * 0.98 + (c1.x + c2.x + c3.x) / 3d * 0.02, c0.y * 0.98 + (c1.y + c2.y + c3.y) / 3d * 0.02, c0.z * 0.98 + (c1.z + c2.z + c3.z) / 3d * 0.02),
                        new Point3d(c1.x * 0.98 + (c0.x + c2.x + c3.x) / 3d * 0.02, c1.y * 0.98 + (c0.y + c2.y + c3.y) / 3d * 0.02, c1.z * 0.98 + (c0.z + c2.z + c3.z) / 3d * 0.02),
                        new Point3d(c2.x * 0.98 + (c0.x + c1.x + c3.x) / 3d * 0.02, c2.y * 0.98 + (c0.y + c1.y + c3.y) / 3d * 0.02, c2.z * 0.98 + (c0.z + c1.z + c3.z) / 3d * 0.02),
                        new Point3d(c3.x * 0.98 + (c0.x + c1.x + c2.x) / 3d * 0.02, c3.y * 0.98 + (c0.y + c1.y + c2.y) / 3d * 0.02, c3.z * 0.98 + (c0.z + c1.z + c2.z) / 3d * 0.02)
                    };

                    foreach (int otherVertex in VertexFaceGroups[second].SelectMany(group => group))
                    {
                        // Neighbors is indexed by vertex here. GetNeighbors exposes the same list.
                        foreach (int otherQuad in Neighbors[otherVertex])
                        {
                            if (otherQuad == quad)
                                continue;

                            List<int> otherCorners = FaceCorners[otherQuad];
                            Point3d d0 = Points[otherCorners[0]];
                            Point3d d1 = Points[otherCorners[1]];
                            Point3d d2 = Points[otherCorners[2]];
                            Point3d d3 = Points[otherCorners[3]];
                            (Point3d, Point3d, Point3d)[] triangles = { (d0, d1, d2), (d0, d2, d3) };

                            foreach (Point3d sample in samples)
                            {
                                foreach (var (t0, t1, t2) in triangles)
                                {
                                    double det = (t1.y - t2.y) * (t0.x - t2.x) + (t2.x - t1.x) * (t0.y - t2.y);
                                    if (Math.Abs(det) < Tolerance)
                                        continue;
                                    double u = ((t1.y - t2.y) * (sample.x - t2.x) + (t2.x - t1.x) * (sample.y - t2.y)) / det;
                                    double v = ((t2.y - t0.y) * (sample.x - t2.x) + (t0.x - t2.x) * (sample.y - t2.y)) / det;
                                    double w = 1d - u - v;
                                    if (u < -Tolerance || v < -Tolerance || w < -Tolerance)
                                        continue;
                                    double surfaceZ = u * t0.z + v * t1.z + w * t2.z;
                                    // The first sample found above a candidate surface decides the
                                    // result. The remaining quads are not examined.
                                    if (sample.z > surfaceZ + Tolerance)
                                        return true;
                                }
                            }
                        }
                    }
                }
            }
            // Reached when the boxes overlap but no sample of first's quads rises above any
            // candidate from second.
            return false;
        }

        /// <summary>
        /// IsNotHidden and IsHiddenAt read the same Hidden entry and always return opposite values.
        /// </summary>
        internal bool IsNotHidden(int index) => !Hidden[index];

        internal double GetOffsetValue(int index) => Offsets[index];

        internal bool IsHiddenAt(int index) => Hidden[index];

        /// <summary>
        /// Returns the same Offsets entry as GetOffsetValue.
        /// </summary>
        internal double GetOffsetAt(int index) => Offsets[index];
    }

    /// <summary>
    /// Wraps a height grid, a Blocked flag array bounded by Count, and offsets read by index.
    /// </summary>
    private sealed class SampleFilter
    {
        public double[,] Heights;
        public int Count;
        public bool[] Blocked;
        public double[] Offsets;
        public Func<int, double> MeasureAt;
        public Func<int, bool> IsBlocked;
        public Func<int, double> DepthAt;
        public Func<int, bool> IsFree;
        public Func<int, double> WidthAt;

        internal double GetHeight(int index) => Heights[index, 2];

        /// <summary>
        /// The range checks run first and &amp;&amp; short-circuits, so indices below 0 or at least
        /// Count return false without reading Blocked. Count must not exceed Blocked's length.
        /// </summary>
        internal bool IsInRangeAndFree(int index) => index >= 0 && index < Count && !Blocked[index];

        internal double GetOffset(int index) => Offsets[index];

        internal bool IsBlockedAt(int index) => Blocked[index];

        internal double GetOffsetAt(int index) => Offsets[index];
    }

    private sealed class MeshOutput
    {
        public List<int> Indices;
        public List<Point3d> Points;
        public Func<int, Point3d> PointAt;

        internal int GetIndex(int index) => Indices[index];

        internal Point3d GetPoint(int index) => Points[index];
    }

    private sealed class FaceFilter
    {
        public List<int> Selected;

        /// <summary>
        /// Linear scan of Selected, so the cost grows with the list size. A face absent from the
        /// list, or listed more than once, gives false or true as a plain membership test.
        /// </summary>
        internal bool IsSelected(int face) => Selected.Contains(face);
    }

    private sealed class TopologyHolder
    {
        public GraphModel.Adjacency Topology;
    }

    /// <summary>
    /// Topology is read through Holder at each call. Replacing Holder.Topology changes later
    /// results without touching this object.
    /// </summary>
    private sealed class ReachabilityChecker
    {
        public HashSet<int> Members;
        public TopologyHolder Holder;

        /// <summary>
        /// True when every entry of GetFaces() at index is in Members, including when that entry is empty.
        /// </summary>
        internal bool AllMembersIn(int index) => Holder.Topology.GetFaces()[index].All(Members.Contains);
    }

    /// <summary>
    /// Per-face coordinate lists and per-index angle arrays. MakeRecord reads the four index arrays
    /// at the row chosen by Current.
    /// </summary>
    private sealed class CurvatureSampler
    {
        public List<List<int>> FaceIndices;
        public List<Point3d> Points;
        public List<int>[] FirstIndices;
        public int Current;
        public List<int>[] SecondIndices;
        public List<int>[] ThirdIndices;
        public List<int>[] FourthIndices;
        public double[] Weights;
        public double[] TiltAngles;
        public double[] SlopeAngles;
        public Func<int, double> XOf;
        public Func<int, IEnumerable<double>> XValuesOf;
        public Func<int, double> YOf;
        public Func<int, IEnumerable<double>> YValuesOf;
        public Func<int, double> ZOf;
        public Func<int, IEnumerable<double>> ZValuesOf;
        public Func<int, int, EdgeRecord<int, int, int, int, int, double>> RecordFactory;
        public Func<int, double> WeightOf;
        public Func<int, double> TiltOf;

        /// <summary>
        /// The first call stores GetX in XOf and later calls reuse it. If XOf was already set, that
        /// delegate is used instead. Select is deferred, so Points is read only when the result is
        /// enumerated.
        /// </summary>
        internal IEnumerable<double> GetXValues(int face) => FaceIndices[face].Select(XOf ??= GetX);

        internal double GetX(int index) => Points[index].x;

        internal IEnumerable<double> GetYValues(int face) => FaceIndices[face].Select(YOf ??= GetY);

        internal double GetY(int index) => Points[index].y;

        internal IEnumerable<double> GetZValues(int face) => FaceIndices[face].Select(ZOf ??= GetZ);

        internal double GetZ(int index) => Points[index].z;

        /// <summary>
        /// index picks the Weights entry and is stored as the record's first value, while Current
        /// picks which row of the four index arrays slot reads from. Current must be set before
        /// calling.
        /// </summary>
        internal EdgeRecord<int, int, int, int, int, double> MakeRecord(int index, int slot)
        {
            return new EdgeRecord<int, int, int, int, int, double>(
                index,
                FirstIndices[Current][slot],
                SecondIndices[Current][slot],
                ThirdIndices[Current][slot],
                FourthIndices[Current][slot],
                Weights[index]);
        }

        /// <summary>
        /// Folds an angle to its distance from the nearer of 0 and 180. For 170 it gives min(170,
        /// 10) = 10, for 30 it gives 30, for -20 it gives 20, and for 200 it gives 20.
        /// </summary>
        internal double GetTiltFactor(int index) => Math.Min(Math.Abs(TiltAngles[index]), Math.Abs(180d - TiltAngles[index]));

        /// <summary>
        /// Same folding as GetTiltFactor, applied to SlopeAngles.
        /// </summary>
        internal double GetSlopeFactor(int index) => Math.Min(Math.Abs(SlopeAngles[index]), Math.Abs(180d - SlopeAngles[index]));
    }

    /// <summary>
    /// Shared graph bookkeeping. Flags, Counts, Levels, Tallies and Keys are per-index arrays, and
    /// many accessors shift an index past the group range by adding Groups.Count.
    /// </summary>
    private sealed class GraphMap
    {
        public List<int> Order;
        public List<List<int>> Groups;
        public int[] Flags;
        public int[] Counts;
        public int[] Levels;
        public int[] Tallies;
        public List<Point3d> Points;
        public int TargetKey;
        public int[] Keys;
        public int KeyValue;
        public int Threshold;
        public List<List<int>> Adjacency;
        public Func<int, int> KeyOf;
        public Func<int, bool> HasKey;
        public Func<int, int> LevelOf;
        public Action<int> OnIncrement;
        public Action<int> OnCount;
        public Func<int, int> PrevOf;
        public Func<int, bool> FlagTest;
        public Func<int, int> NextIndexOf;
        public Action<int> OnStep;
        public Action<int> OnSkip;
        public Func<int, int> CountOf;
        public Func<int, bool> MarkTest;
        public Func<int, int> IndexOf;
        public Func<int, int> OffsetOf;
        public Func<int, bool> DoneTest;
        public Func<int, int> RankOf;
        public Func<int, int> WeightOf;
        public Func<int, bool> ReadyTest;
        public Action<int> OnReady;
        public Action<int> OnFinish;
        public Func<DoubleValuePair<int, int>, bool> PairTest;
        public Func<int, int> SizeOf;
        public Func<int, bool> OpenTest;
        public Func<int, int> ValueOf;
        public Func<int, bool> ValidTest;
        public Func<int, List<int>> GroupOf;
        public Func<int, double> ZOf;
        public Func<List<int>, IEnumerable<double>> GroupZSelector;

        internal int GetOrder(int index) => Order[index];

        /// <summary>
        /// Shifts by the current Groups.Count. With 5 groups, index 2 maps to 7, and adding a group
        /// later shifts every result by one.
        /// </summary>
        internal int GetGroupIndex(int index) => index + Groups.Count;

        /// <summary>
        /// Only the value 1 counts as flagged. Zero, 2 or any other value gives false. IsMarked,
        /// IsReady, IsOpen and IsDone test the same entry.
        /// </summary>
        internal bool IsFlagged(int index) => Flags[index] == 1;

        internal int GetRelativeIndex(int index) => index + Groups.Count;

        /// <summary>
        /// IncrementCount, BumpCount, BumpSlot and BumpTotal all add one to the same Counts entry,
        /// which SlotRangeChecker reads.
        /// </summary>
        internal void IncrementCount(int index) => Counts[index]++;

        internal void BumpCount(int index) => Counts[index]++;

        internal int GetLinkIndex(int index) => index + Groups.Count;

        internal bool IsMarked(int index) => Flags[index] == 1;

        internal int GetShiftedIndex(int index) => index + Groups.Count;

        internal void BumpSlot(int index) => Counts[index]++;

        internal void BumpTotal(int index) => Counts[index]++;

        internal int GetTargetIndex(int index) => index + Groups.Count;

        internal bool IsReady(int index) => Flags[index] == 1;

        internal int GetNextIndex(int index) => index + Groups.Count;

        internal int GetPrevIndex(int index) => index + Groups.Count;

        internal bool IsOpen(int index) => Flags[index] == 1;

        internal int GetStepIndex(int index) => index + Groups.Count;

        internal int GetSlotIndex(int index) => index + Groups.Count;

        internal bool IsDone(int index) => Flags[index] == 1;

        /// <summary>
        /// BumpUnit and IncrementUnit both add one to the same Tallies entry.
        /// </summary>
        internal void BumpUnit(int index) => Tallies[index]++;

        internal void IncrementUnit(int index) => Tallies[index]++;

        internal Point3d GetPointAt(int index) => Points[index];

        /// <summary>
        /// Compares GetValue() of the pair with TargetKey.
        /// </summary>
        internal bool MatchesPair(DoubleValuePair<int, int> pair) => pair.GetValue() == TargetKey;

        internal int GetKey(int index) => Keys[index];

        internal bool KeyMatches(int index) => Keys[index] == KeyValue;

        internal int GetTally(int index) => Tallies[index];

        /// <summary>
        /// Exact equality: a tally of Threshold + 1 does not match.
        /// </summary>
        internal bool TallyMatches(int index) => Tallies[index] == Threshold;

        internal List<int> GetGroup(int index) => Adjacency[index];

        /// <summary>
        /// Caches GetZ in ZOf on first use unless ZOf was already set. Z values are read lazily
        /// when enumerated.
        /// </summary>
        internal IEnumerable<double> ZValuesOfGroup(List<int> group) => group.Select(ZOf ??= GetZ);

        internal double GetZ(int index) => Points[index].z;
    }

    private sealed class TargetMatcher
    {
        public int Target;
        public Predicate<int> Matcher;

        /// <summary>
        /// Plain equality with Target. The Matcher field is not consulted here.
        /// </summary>
        internal bool IsTarget(int value) => value == Target;
    }

    /// <summary>
    /// Compares pairs and levels against values held in a shared GraphMap, read at call time.
    /// </summary>
    private sealed class SlotRangeChecker
    {
        public int SlotIndex;
        public int Threshold;
        public GraphMap Graph;

        /// <summary>
        /// Needs GetIndex() below Groups.Count and GetValue() at least the count in SlotIndex; IsAboveSlot needs
        /// it strictly greater.
        /// </summary>
        internal bool IsAtOrAboveSlot(DoubleValuePair<int, int> pair) => pair.GetIndex() < Graph.Groups.Count && pair.GetValue() >= Graph.Counts[SlotIndex];

        /// <summary>
        /// Example: with Counts[SlotIndex] = 3, a pair with value 3 passes IsAtOrAboveSlot but
        /// fails here. Either check also fails when GetIndex() is at least Groups.Count.
        /// </summary>
        internal bool IsAboveSlot(DoubleValuePair<int, int> pair) => pair.GetIndex() < Graph.Groups.Count && pair.GetValue() > Graph.Counts[SlotIndex];

        /// <summary>
        /// Strict: with Threshold 3, a level of 3 fails here but passes IsAtLeastThreshold.
        /// </summary>
        internal bool IsAboveThreshold(int index) => Graph.Levels[index] > Threshold;

        internal bool IsAtLeastThreshold(int index) => Graph.Levels[index] >= Threshold;
    }

    private sealed partial class WeightSet
    {
        /// <summary>
        /// Count is a separate field and is not tied to Values.Count in this class.
        /// </summary>
        public List<double> Values;
        public int Count;
    }
}
