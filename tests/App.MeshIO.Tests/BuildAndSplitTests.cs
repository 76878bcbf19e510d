/*
 * Checks GeometryUtils on small cube blocks. BuildQuadMesh must merge coincident points and
 * repeated faces into shared ones, and can sort cells by height. PairQuadsByNormalAngle and
 * ComputeQuadEdgeSplits must sort each cell's quad slots into the same up, down, x and y pairs,
 * including for a tilted cube and for a cube where every pair qualifies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using g4;
using Xunit;

namespace App.MeshIO.Tests
{
    public class BuildAndSplitTests
    {
        /// <summary>
        /// Built anew on each call, so each classifier receives its own mesh.
        /// </summary>
        private static GraphModel.Adjacency TwoCubes()
        {
            (List<List<int>> quads, List<Point3d> points) = CubeBlocks.Block(1, 1, 2);
            return GeometryUtils.BuildQuadMesh(quads, points, 6, false);
        }

        [Fact]
        public void BuildMergesPointsAndFacesIntoCells()
        {
            (List<List<int>> quads, List<Point3d> points) = CubeBlocks.Block(1, 1, 2);
            // Noise past the precision must not keep the shared points apart.
            for (int i = 8; i < 12; i++)
            {
                points[i] = new Point3d(points[i].x + 1e-9, points[i].y, points[i].z - 1e-9);
            }
            // The shared face, listed the other way round, is still one face.
            quads[6] = new List<int> { 11, 10, 9, 8 };
            // 16 points and 12 quads go in; four points and the shared face merge, leaving 12
            // points and 11 faces, with face 1 listed in both cells.
            GraphModel.Adjacency mesh = GeometryUtils.BuildQuadMesh(quads, points, 6, false);
            Assert.Equal(12, mesh.GetPoints().Count);
            Assert.Equal(new Point3d(0, 0, 1), mesh.GetPoints()[4]);
            Assert.Equal(11, mesh.GetFaces().Count);
            Assert.Equal(new List<int> { 4, 5, 9, 8 }, mesh.GetFaces()[7]);
            Assert.Equal(new List<List<int>> { new List<int> { 0, 1, 2, 3, 4, 5 }, new List<int> { 1, 6, 7, 8, 9, 10 } }, mesh.GetCellFaces());
            Assert.Equal(new[] { 0, 1 }, mesh.GetCellOrder());
            // The unmerged input is kept alongside the merged lists.
            Assert.Equal(16, mesh.GetInputPoints().Count);
            Assert.Equal(12, mesh.GetInputQuads().Count);

            // A 2x2x2 block shares faces across x, y and z.
            (quads, points) = CubeBlocks.Block(2, 2, 2);
            mesh = GeometryUtils.BuildQuadMesh(quads, points, 6, false);
            // A 3x3x3 lattice gives 27 points, and 3 planes per axis with 4 faces each over 3 axes
            // gives 36 faces.
            Assert.Equal(27, mesh.GetPoints().Count);
            Assert.Equal(36, mesh.GetFaces().Count);
            Assert.Equal(8, mesh.GetCellFaces().Count);
        }

        [Fact]
        public void ReorderSortsCellsByHeight()
        {
            (List<List<int>> quads, List<Point3d> points) = CubeBlocks.Block(1, 1, 3);
            // Input cells: the middle cube, the top cube, then the bottom cube.
            List<List<int>> shuffled = new[] { 1, 2, 0 }.SelectMany(c => quads.Skip(6 * c).Take(6)).ToList();
            GraphModel.Adjacency plain = GeometryUtils.BuildQuadMesh(shuffled, points, 6, false);
            GraphModel.Adjacency sorted = GeometryUtils.BuildQuadMesh(shuffled, points, 6, true);
            // The bottom cube was input cell 2, so it comes first, then the middle cube (0) and
            // the top cube (1).
            Assert.Equal(new[] { 2, 0, 1 }, sorted.GetCellOrder());
            // Sorting moves whole cells, and each cell keeps its face list.
            Assert.Equal(sorted.GetCellOrder().Select(c => plain.GetCellFaces()[c]).ToList(), sorted.GetCellFaces());
            Assert.Equal(new[] { 0.5, 1.5, 2.5 }, GeometryUtils.PairQuadsByNormalAngle(sorted, 30).GetCellHeights());
        }

        [Fact]
        public void PairByNormalAngleFindsTheZXAndYPairs()
        {
            AssertStackedPairs(GeometryUtils.PairQuadsByNormalAngle(TwoCubes(), 30));
        }

        [Fact]
        public void EdgeSplitsGiveTheSamePairs()
        {
            AssertStackedPairs(GeometryUtils.ComputeQuadEdgeSplits(TwoCubes(), new List<double> { 30, 30 }));
        }

        private static void AssertStackedPairs(GraphModel.Adjacency mesh)
        {
            List<int>[] both(int a) => new[] { new List<int> { a }, new List<int> { a } };
            Assert.Equal(new[] { 1, 1 }, mesh.GetSplitCounts());
            // Slots follow the cube quad order: 0/1 are bottom/top, 2/3 are low/high y, and 4/5
            // are high/low x.
            Assert.Equal(both(1), mesh.GetZUpSlots());
            Assert.Equal(both(0), mesh.GetZDownSlots());
            Assert.Equal(both(4), mesh.GetXHighSlots());
            Assert.Equal(both(5), mesh.GetXLowSlots());
            Assert.Equal(both(3), mesh.GetYHighSlots());
            Assert.Equal(both(2), mesh.GetYLowSlots());
            // Face 1 is the up face of the lower cell and the down face of the upper cell.
            Assert.Equal(new[] { new List<int> { 1 }, new List<int> { 6 } }, mesh.GetZUpFaces());
            Assert.Equal(new[] { new List<int> { 0 }, new List<int> { 1 } }, mesh.GetZDownFaces());
            Assert.Equal(new[] { 0.5, 1.5 }, mesh.GetCellHeights());
        }

        /// <summary>A unit cube turned 50 degrees about x, so no face is within 30 degrees of +Z.</summary>
        private static GraphModel.Adjacency TiltedCube()
        {
            (List<List<int>> quads, List<Point3d> points) = CubeBlocks.Block(1, 1, 1);
            double t = 50 * Math.PI / 180;
            // This rotates about x, so the +y face normal ends 40 degrees from +Z and the old top
            // normal ends 50 degrees from it, pointing toward -y.
            points = points.Select(p => new Point3d(p.x, p.y * Math.Cos(t) - p.z * Math.Sin(t), p.y * Math.Sin(t) + p.z * Math.Cos(t))).ToList();
            return GeometryUtils.BuildQuadMesh(quads, points, 6, false);
        }

        [Fact]
        public void NoFaceWithinTheLimitFallsBackToTheMostUpwardFace()
        {
            foreach (GraphModel.Adjacency mesh in new[]
            {
                GeometryUtils.PairQuadsByNormalAngle(TiltedCube(), 30),
                GeometryUtils.ComputeQuadEdgeSplits(TiltedCube(), new List<double> { 30 }),
            })
            {
                // The +y face (40 degrees from +Z) beats the old top face (50 degrees).
                Assert.Equal(new[] { 1 }, mesh.GetSplitCounts());
                // The old bottom now faces +y and the old top faces -y, so slots 0 and 1 become
                // the y pair.
                Assert.Equal(new[] { 3, 2, 4, 5, 0, 1 }, new[] { mesh.GetZUpSlots(), mesh.GetZDownSlots(), mesh.GetXHighSlots(), mesh.GetXLowSlots(), mesh.GetYHighSlots(), mesh.GetYLowSlots() }.Select(s => s[0].Single()));
            }
        }

        [Fact]
        public void SeveralPairsAreSortedMostUpwardFirst()
        {
            (List<List<int>> quads, List<Point3d> points) = CubeBlocks.Block(1, 1, 1);
            // z faces moved to slots 4/5, the top face last; at 100 degrees every pair qualifies.
            quads = new[] { 4, 5, 2, 3, 0, 1 }.Select(s => quads[s]).ToList();
            foreach (GraphModel.Adjacency mesh in new[]
            {
                GeometryUtils.PairQuadsByNormalAngle(GeometryUtils.BuildQuadMesh(quads, points, 6, false), 100),
                GeometryUtils.ComputeQuadEdgeSplits(GeometryUtils.BuildQuadMesh(quads, points, 6, false), new List<double> { 100 }),
            })
            {
                // The top (0 degrees) and the four sides (90) lie within 100 degrees, while the
                // bottom at 180 does not, which gives 5 pairs.
                Assert.Equal(new[] { 5 }, mesh.GetSplitCounts());
                // The top in slot 5 comes first, the tied sides keep slot order, and each down
                // slot is the opposite of its up slot.
                Assert.Equal(new List<int> { 5, 0, 1, 2, 3 }, mesh.GetZUpSlots()[0]);
                Assert.Equal(new List<int> { 4, 1, 0, 3, 2 }, mesh.GetZDownSlots()[0]);
            }
        }
    }
}
