/*
 * Checks how MeshFileIO writes and reads text, JSON and mesh files, and how ExposureMetrics turns
 * polylines, triangle directions, per-vertex samples and sample lists into angles or normalised
 * values plus a weight. Each test instance gets a fresh temporary directory, and Dispose deletes
 * it with its contents. Small meshes come from the fan helper Mesh. Angles are in degrees, and the
 * expected weights show that 10 is returned when every value passes the filter and 0 when one
 * fails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using g4;
using Newtonsoft.Json.Linq;
using Xunit;

namespace App.MeshIO.Tests
{
    public class FilesAndExposureTests : IDisposable
    {
        /// <summary>
        /// Created per test-class instance, so every test writes into its own empty directory.
        /// </summary>
        private readonly string dir = Directory.CreateTempSubdirectory().FullName;

        public void Dispose() => Directory.Delete(dir, true);

        /// <summary>
        /// Closed unit square in the z = 0 plane: five vertices, the last repeating the first.
        /// </summary>
        private static readonly List<Vector3d> Square = new List<Vector3d>
        {
            new Vector3d(0, 0, 0), new Vector3d(1, 0, 0), new Vector3d(1, 1, 0), new Vector3d(0, 1, 0), new Vector3d(0, 0, 0)
        };

        /// <summary>
        /// Vertex ids equal the argument positions, so n vertices give n - 2 triangles: three give
        /// one, four give two.
        /// </summary>
        private static DMesh3 Mesh(params Vector3d[] vertices)
        {
            // Triangles are (0,1,2), (0,1,3), ... : corners 0 and 1 shared, one further corner each.
            DMesh3 mesh = new DMesh3();
            foreach (Vector3d v in vertices)
                mesh.AppendVertex(v);
            for (int i = 2; i < vertices.Length; i++)
                mesh.AppendTriangle(0, 1, i);
            return mesh;
        }

        [Fact]
        public void LineTextHasOneLinePerItem()
        {
            // Five points give five lines, each ending in a newline, so splitting leaves a
            // trailing empty sixth piece.
            string[] pointLines = MeshFileIO.ToLineText(Square).Split(Environment.NewLine);
            Assert.Equal(6, pointLines.Length);
            Assert.Equal("", pointLines[5]);
            // An empty list produces no text at all, not even a newline.
            Assert.Equal("", MeshFileIO.ToLineText(new List<Vector3d>()));
            // Two lines give two newline-terminated entries, hence three pieces after the split.
            Assert.Equal(3, MeshFileIO.ToLineText(new List<Line3d> { new Line3d(), new Line3d() }).Split(Environment.NewLine).Length);

            string path = Path.Combine(dir, "points.txt");
            // Filled first so the next assertion shows that WriteLines replaces the file's content
            // instead of appending to it.
            File.WriteAllText(path, "old content that must go");
            MeshFileIO.WriteLines(Square, path);
            Assert.Equal(MeshFileIO.ToLineText(Square), File.ReadAllText(path));
        }

        [Fact]
        public void EachPointGetsThreeKeys()
        {
            var dictionaries = MeshFileIO.ToVectorDictionaries(new List<Vector3d> { new Vector3d(1, 2, 3), new Vector3d(4, 5, 6) });
            Assert.Equal(2, dictionaries.Count);
            // Each dictionary yields the point's x, y and z values in that order.
            Assert.Equal(new[] { 4.0, 5.0, 6.0 }, dictionaries[1].Values);
        }

        [Fact]
        public void MeshFilesRejectPathsOutsideTheBlankExtensionList()
        {
            DMesh3 mesh = Mesh(new Vector3d(0, 0, 0), new Vector3d(1, 0, 0), new Vector3d(0, 1, 0));
            // Both a .obj name and a name with no extension are refused by writing and by reading.
            foreach (string name in new[] { "mesh.obj", "mesh" })
            {
                string path = Path.Combine(dir, name);
                Assert.Throws<NotSupportedException>(() => MeshFileIO.WriteMeshFile(mesh, path));
                // The rejected write must not leave even an empty file behind.
                Assert.False(File.Exists(path));
                Assert.Throws<NotSupportedException>(() => MeshFileIO.ReadMeshFile(path));
            }
        }

        [Fact]
        public void PolyLinesRoundTripThroughJson()
        {
            PolyLine3d open = new PolyLine3d(new[] { new Vector3d(0.5, -1, 2), new Vector3d(3, 4, 5.25) });
            string path = Path.Combine(dir, "lines.json");
            // The list is written as a JSON array with one object per polyline. The square, which
            // ends where it starts, is flagged closed, and the two-point line is flagged open.
            MeshFileIO.WriteLines(new List<PolyLine3d> { new PolyLine3d(Square), open }, path);
            JArray written = JArray.Parse(File.ReadAllText(path));
            Assert.Equal(new[] { true, false }, written.Select(item => (bool)item["IsClosed"]));
            List<PolyLine3d> read = MeshFileIO.ReadPolyLinesJson(path);
            Assert.Equal(2, read.Count);
            // All five square vertices come back, the repeated end point included.
            Assert.Equal(Square, read[0].Vertices);
            Assert.Equal(open.Vertices, read[1].Vertices);

            // Writing a single polyline to the same path replaces the two-item array, and reading
            // it back gives a one-item list.
            MeshFileIO.WritePolyLineJson(open, path);
            Assert.Equal(open.Vertices, Assert.Single(MeshFileIO.ReadPolyLinesJson(path)).Vertices);
        }

        [Fact]
        public void DetailJsonCarriesVerticesAndFlags()
        {
            string path = Path.Combine(dir, "detail.json");
            MeshFileIO.WritePolyLineDetailJson(new PolyLine3d(Square), path);
            JObject closed = JObject.Parse(File.ReadAllText(path));
            // Index 2 of Square is (1, 1, 0), hence Y = 1.
            Assert.Equal(5, ((JArray)closed["Vertices"]).Count);
            Assert.Equal(1.0, (double)closed["Vertices"][2]["Y"]);
            Assert.True((bool)closed["IsClosed"]);
            Assert.True((bool)closed["IsValid"]);

            // A polyline with a single vertex is reported as neither closed nor valid.
            MeshFileIO.WritePolyLineDetailJson(new PolyLine3d(Square.Take(1)), path);
            JObject single = JObject.Parse(File.ReadAllText(path));
            Assert.False((bool)single["IsClosed"]);
            Assert.False((bool)single["IsValid"]);
        }

        [Fact]
        public void ValuesRoundTripAndUnconvertibleLinesAreSkipped()
        {
            string path = Path.Combine(dir, "values.txt");
            // Integers are written one per line and read back in the same order.
            MeshFileIO.WriteLines(new List<int> { 7, -2, 40 }, path);
            Assert.Equal(new List<int> { 7, -2, 40 }, MeshFileIO.ReadValues<int>(path));

            MeshFileIO.WriteLines(new List<string> { "1", "x", "", " 3 ", "2.5" }, path);
            // Only lines that convert to int survive. "1" and " 3 " become 1 and 3, while "x", the
            // empty line and "2.5" are dropped.
            Assert.Equal(new List<int> { 1, 3 }, MeshFileIO.ReadValues<int>(path));
        }

        [Fact]
        public void PolyLineElevationsAndWeight()
        {
            // Horizontal, zero-length, then 45 degrees up: all near the middle of [-45, 80].
            PolyLine3d line = new PolyLine3d(new[] { new Vector3d(0, 0, 0), new Vector3d(2, 0, 0), new Vector3d(2, 0, 0), new Vector3d(3, 1, 1.4142135623730951) });
            // Four vertices give one elevation per segment, three in all. The zero-length middle
            // segment yields 0. The last segment climbs √2 over a horizontal run of √(1² + 1²) =
            // √2, so its elevation is 45.
            var (angles, weight) = ExposureMetrics.ComputeFromPolyLine(line);
            Assert.Equal(3, angles.Count);
            Assert.Equal(0, angles[0], 9);
            Assert.Equal(0, angles[1], 9);
            Assert.Equal(45, angles[2], 9);
            // All three elevations pass the filter, so the full weight of 10 comes back.
            Assert.Equal(10, weight, 9);
        }

        [Fact]
        public void PolyLineWeightDropsToZeroAboveTheFilterValue()
        {
            // A 45 degree drop maps onto -0.38, giving NOP = exp(-1/0.38²) ≈ 0.000982.
            Vector3d[] drop = { new Vector3d(0, 0, 1), new Vector3d(1, 0, 0) };
            // Two vertices: filter 0.0006 < NOP.
            Assert.Equal(0, ExposureMetrics.ComputeFromPolyLine(new PolyLine3d(drop)).Item2);
            // Five vertices: filter 0.0015, r ≈ 0.655, 10 * (1 - r - sin(πr)/π) ≈ 0.636.
            var (angles, weight) = ExposureMetrics.ComputeFromPolyLine(new PolyLine3d(drop.Concat(new[] { new Vector3d(2, 0, 0), new Vector3d(3, 0, 0), new Vector3d(4, 0, 0) })));
            // The first segment falls 1 over a run of 1, giving -45. The three flat segments that
            // follow add 0.
            Assert.Equal(-45, angles[0], 9);
            Assert.Equal(0.636, weight, 3);
        }

        [Fact]
        public void TriangleAnglesNormalsAndScore()
        {
            // Triangle 0 lies in the XY plane (normal +Z), triangle 1 in the XZ plane (normal -Y).
            DMesh3 mesh = Mesh(new Vector3d(0, 0, 0), new Vector3d(1, 0, 0), new Vector3d(0, 1, 0), new Vector3d(0, 0, 1));
            // Triangle (0,1,2) gives (1,0,0) × (0,1,0) = (0,0,1). Triangle (0,1,3) gives (1,0,0) ×
            // (0,0,1) = (0,-1,0).
            Assert.Equal(new List<Vector3d> { new Vector3d(0, 0, 1), new Vector3d(0, -1, 0) }, ExposureMetrics.GetTriangleNormals(mesh));
            // (0,-3,0) × (2,0,0) = (0,0,6), which scales to unit length (0,0,1).
            Assert.Equal(new Vector3d(0, 0, 1), ExposureMetrics.CrossNormalized(new Vector3d(0, -3, 0), new Vector3d(2, 0, 0)));

            // One direction per triangle, matched by index.
            List<Vector3d> directions = new List<Vector3d> { new Vector3d(2, 0, 0), new Vector3d(0, 0, 5) };
            var (direction, cross) = ExposureMetrics.ComputeTriangleAngles(mesh, directions);
            // (2,0,0) lies flat in triangle 0, giving 0 degrees. (0,0,5) rises straight up in
            // triangle 1, giving 90.
            Assert.Equal(new[] { 0.0, 90.0 }, direction.Select(a => Math.Round(a, 9)));
            Assert.Equal(new[] { 0.0, 0.0 }, cross.Select(a => Math.Round(a, 9)));

            // By triangle ID: triangle 1 with a direction along X crosses to straight up.
            var picked = ExposureMetrics.ComputeTriangleAngles(mesh, new List<Vector3d> { new Vector3d(1, 0, 0) }, new List<int> { 1 });
            Assert.Equal(0, Assert.Single(picked.Item1), 9);
            Assert.Equal(90, Assert.Single(picked.Item2), 9);

            // A direction at 90 degrees lies beyond MaxAngle and its NOP exceeds 0.0003 * 2.
            var (angles, weight) = ExposureMetrics.ComputeNormalScore(mesh, directions);
            // ComputeNormalScore reports the same direction angles that ComputeTriangleAngles
            // gives.
            Assert.Equal(direction, angles);
            Assert.Equal(0, weight);
            // Two horizontal directions both pass, so the weight stays at 10.
            Assert.Equal(10, ExposureMetrics.ComputeNormalScore(mesh, new List<Vector3d> { directions[0], directions[0] }).Item2, 9);
        }

        [Fact]
        public void SampleGradientsGiveCrossElevations()
        {
            // Triangle 0 tilted 45 degrees about X, triangle 1 flat; the samples are x + y.
            DMesh3 mesh = Mesh(new Vector3d(0, 0, 0), new Vector3d(1, 0, 0), new Vector3d(0, 1, 1), new Vector3d(1, 1, 0));
            // One sample per mesh vertex, matched by vertex id.
            var (angles, weight) = ExposureMetrics.ComputeFromMeshSamples(mesh, new List<double> { 0, 1, 1, 2 });
            // Gradient (1, 0.5, 0.5) in the tilted plane, whose isoline runs along (-1, 1, 1):
            // 90 - acos(1/√3) ≈ 35.26 degrees; on the flat triangle the isoline is horizontal.
            Assert.Equal(2, angles.Count);
            Assert.Equal(90 - Math.Acos(1 / Math.Sqrt(3)) * 180 / Math.PI, angles[0], 9);
            Assert.Equal(0, angles[1], 9);
            Assert.Equal(10, weight, 9);

            // Samples x on the vertical triangle (0,0,0), (1,0,0), (0,0,1): the isoline is vertical.
            DMesh3 wall = Mesh(new Vector3d(0, 0, 0), new Vector3d(1, 0, 0), new Vector3d(0, 0, 1));
            // The samples grow along x only, so on a wall in the XZ plane the isolines run along
            // z.
            var steep = ExposureMetrics.ComputeFromMeshSamples(wall, new List<double> { 0, 1, 0 });
            Assert.Equal(90, Assert.Single(steep.Item1), 9);
            // An isoline at 90 degrees fails the filter and zeroes the weight.
            Assert.Equal(0, steep.Item2);
        }

        [Fact]
        public void SamplesAreNormalisedAgainstBoundsAroundTheReference()
        {
            // Each reference value v becomes the band [v - 1, v + 1], so 2 gives [1, 3] and -2
            // gives [-3, -1].
            Assert.Equal(new[] { (1.0, 3.0), (-3.0, -1.0) }, ExposureMetrics.BuildBumpCoefficients(new List<double> { 2, -2 }).Select(b => (b.Lower, b.Upper)));

            // Each sample against its own reference: 5 in [4, 6] is the midpoint, 4.5 in [3, 5] three quarters.
            var (normalized, weight) = ExposureMetrics.ScoreSamples(new List<double> { 5, 4.5 }, new List<double> { 5, 4 });
            Assert.Equal(new List<double> { 0.5, 0.75 }, normalized);
            Assert.Equal(10, weight, 6);

            // A single reference of 5 serves every sample, giving the band [4, 6]: 5 maps to 0.5
            // and 5.5 to 0.75.
            var uniform = ExposureMetrics.ScoreUniform(new List<double> { 5, 5.5 }, 5);
            Assert.Equal(new List<double> { 0.5, 0.75 }, uniform.Item1);
            Assert.Equal(10, uniform.Item2, 6);
        }

        [Fact]
        public void RepeatedReferenceIsWidenedAndFarSamplesZeroTheWeight()
        {
            List<double> reference = new List<double> { 5, 5 };
            // 8 lies 1.5 band-widths beyond the upper bound 6: exp(-1/1.52²) ≈ 0.65 > 0.002 * 3.
            var (normalized, weight) = ExposureMetrics.ScoreSamples(new List<double> { 4, 5, 8 }, reference);
            // The reference list handed in is left unchanged.
            Assert.Equal(new List<double> { 5, 5, 5 }, reference);
            // Against [4, 6], a sample s maps to (s - 4) / 2, so 4, 5 and 8 give 0, 0.5 and 2.
            // Values outside the band are not clamped.
            Assert.Equal(new List<double> { 0, 0.5, 2 }, normalized);
            Assert.Equal(0, weight);
        }
    }
}
