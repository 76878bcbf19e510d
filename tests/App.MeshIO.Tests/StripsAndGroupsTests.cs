using System;
using System.Collections.Generic;
using System.Linq;
using g4;
using Xunit;

namespace App.MeshIO.Tests
{
    public class StripsAndGroupsTests
    {
        private static GraphModel.Adjacency Mesh((List<List<int>> quads, List<Point3d> points) block)
            => GeometryUtils.PairQuadsByNormalAngle(GeometryUtils.BuildQuadMesh(block.quads, block.points, 6, false), 30);

        private static (GraphModel.Graph, GraphModel.Adjacency) Walk((List<List<int>>, List<Point3d>) block, GraphModel.Orientation orientation = GraphModel.Orientation.North)
            => GeometryUtils.Traverse(0, orientation, Mesh(block));

        // Block(2, 2, 1) without cube 1 (x=1, y=0): cells (0,0), (0,1) and (1,1). Walking South from
        // cell 0, the strip [0,1] has no sideways neighbour, so cell 2 starts a second group that
        // touches the first one side by side.
        private static (List<List<int>>, List<Point3d>) LShape()
        {
            var (quads, points) = CubeBlocks.Block(2, 2, 1);
            return (quads.Where((q, i) => i / 6 != 1).Select(q => q.Select(p => p < 16 ? p : p - 8).ToList()).ToList(),
                points.Where((p, i) => i / 8 != 1).ToList());
        }

        // Every cell sits in exactly one place of the layers, the one its group, strip and position name.
        private static void AssertGrid(GraphModel.Graph graph, int cells)
        {
            Assert.Equal(Enumerable.Range(0, cells), graph.GetLayers().SelectMany(g => g).SelectMany(s => s).OrderBy(c => c));
            Assert.Equal(graph.GetLayers().Count, graph.GetGroupCount());
            for (int c = 0; c < cells; c++)
                Assert.Equal(c, graph.GetLayers()[graph.GetCellGroups()[c]][graph.GetCellStrips()[c]][graph.GetCellPositions()[c]]);
        }

        private static string Show(List<List<List<int>>> layers)
            => string.Join(" | ", layers.Select(g => string.Join(" ", g.Select(s => string.Join(",", s)))));

        [Theory]
        [InlineData(GraphModel.Orientation.North, "2,1,0 5,4,3")]
        [InlineData(GraphModel.Orientation.East, "3,4,5 0,1,2")]
        [InlineData(GraphModel.Orientation.South, "0,3 1,4 2,5")]
        [InlineData(GraphModel.Orientation.West, "5,2 4,1 3,0")]
        public void TraverseGivesStripsLayersAndCorners(GraphModel.Orientation orientation, string strips)
        {
            // 3x2x1: cell c sits at x = c % 3, y = c / 3. Positions run toward side b, and strips
            // stack toward side d.
            var (graph, mesh) = Walk(CubeBlocks.Block(3, 2, 1), orientation);
            Assert.Equal(strips, Show(graph.GetLayers()));
            AssertGrid(graph, 6);
            for (int c = 0; c < 6; c++)
            {
                Point3d[] p = graph.GetCellCorners()[c].Select(i => mesh.GetPoints()[i]).ToArray();
                Assert.Equal(8, p.Distinct().Count());
                Assert.All(p.Take(4), q => Assert.Equal(0, q.z));
                Assert.All(p.Skip(4), q => Assert.Equal(1, q.z));
                for (int k = 0; k < 4; k++)
                    Assert.Equal(new Point3d(p[k].x, p[k].y, 1), p[k + 4]);
                Assert.All(p, q => Assert.True(q.x - c % 3 is 0 or 1 && q.y - c / 3 is 0 or 1));
            }

            var (stacked, _) = Walk(CubeBlocks.Block(1, 1, 2), orientation);
            Assert.Equal("0 | 1", Show(stacked.GetLayers()));
            var (cube, _) = Walk(CubeBlocks.Block(2, 2, 2), orientation);
            Assert.Equal(2, cube.GetGroupCount());
            Assert.All(cube.GetCellGroups(), (g, c) => Assert.Equal(c / 4, g));
            AssertGrid(cube, 8);
        }

        [Fact]
        public void TraverseThrowsOnUnknownOrientation()
        {
            Assert.Throws<ArgumentOutOfRangeException>(() => Walk(CubeBlocks.Block(1, 1, 2), (GraphModel.Orientation)4));
        }

        [Fact]
        public void BuildAdjacencyListsTheGroupsBelow()
        {
            var (stacked, stackedMesh) = Walk(CubeBlocks.Block(1, 1, 2));
            Assert.Equal(new[] { "", "0" }, GeometryUtils.BuildAdjacency(stacked, stackedMesh).Select(s => string.Join(",", s)));
            var (cube, cubeMesh) = Walk(CubeBlocks.Block(2, 2, 2));
            Assert.Equal(new[] { "", "0" }, GeometryUtils.BuildAdjacency(cube, cubeMesh).Select(s => string.Join(",", s)));
            var (flat, flatMesh) = Walk(CubeBlocks.Block(3, 2, 1));
            Assert.Empty(Assert.Single(GeometryUtils.BuildAdjacency(flat, flatMesh)));
            // Side by side in one layer, each group's side faces rest on the edge of the other's
            // bottom face, which the occlusion test counts as lying above it.
            var (l, lMesh) = Walk(LShape(), GraphModel.Orientation.South);
            Assert.Equal(new[] { "1", "0" }, GeometryUtils.BuildAdjacency(l, lMesh).Select(s => string.Join(",", s)));
        }

        [Fact]
        public void ClustersAndRingSetsRegroupWithoutLosingCells()
        {
            // The two groups of the L share top and bottom edges and no face, so they join.
            var (l, lMesh) = Walk(LShape(), GraphModel.Orientation.South);
            Assert.Equal("0,1 | 2", Show(l.GetLayers()));
            GraphModel.Graph clusters = GeometryUtils.BuildClusters(l, lMesh);
            Assert.Equal("0,1 2", Show(clusters.GetLayers()));
            AssertGrid(clusters, 3);

            (l, lMesh) = Walk(LShape(), GraphModel.Orientation.South);
            var (rings, sets) = GeometryUtils.FindRingSets(l, lMesh, GeometryUtils.BuildAdjacency(l, lMesh));
            Assert.Equal("0,1 2", Show(rings.GetLayers()));
            AssertGrid(rings, 3);
            Assert.Empty(Assert.Single(sets));

            // Layers one above the other touch only through a face, so they stay apart.
            var (cube, cubeMesh) = Walk(CubeBlocks.Block(2, 2, 2));
            var (cubeRings, cubeSets) = GeometryUtils.FindRingSets(cube, cubeMesh, GeometryUtils.BuildAdjacency(cube, cubeMesh));
            Assert.Equal("1,0 3,2 | 5,4 7,6", Show(cubeRings.GetLayers()));
            Assert.Equal(new[] { "", "0" }, cubeSets.Select(s => string.Join(",", s)));
            Assert.Equal(2, GeometryUtils.BuildClusters(cubeRings, cubeMesh).GetGroupCount());
            AssertGrid(cubeRings, 8);
        }

        [Fact]
        public void CollectPairsAndRingMapResolveMutualGroups()
        {
            var (l, lMesh) = Walk(LShape(), GraphModel.Orientation.South);
            List<HashSet<int>> adjacency = GeometryUtils.BuildAdjacency(l, lMesh);
            GraphModel.RingMatch match = Assert.Single(GeometryUtils.CollectPairs(l, lMesh));
            Assert.Equal((0, 1, 1, 2), (match.FirstGroup, match.SecondGroup, match.FirstTag, match.SecondTag));

            GraphModel.RingSet ring = GeometryUtils.BuildRingMap(l, lMesh, adjacency, true);
            Assert.Equal(new[] { 0, 1 }, Assert.Single(ring.MutualPairs));
            Assert.Equal(new[] { "1", "0" }, ring.Precedence.Select(s => string.Join(",", s)));
            Assert.Equal(new[] { "1", "" }, ring.ReducedPrecedence.Select(s => string.Join(",", s)));
            Assert.NotEmpty(ring.FlipCandidates);

            // A stack has no mutual pair: nothing to collect and the precedence stays as it was.
            var (stacked, stackedMesh) = Walk(CubeBlocks.Block(1, 1, 2));
            Assert.Empty(GeometryUtils.CollectPairs(stacked, stackedMesh));
            GraphModel.RingSet plain = GeometryUtils.BuildRingMap(stacked, stackedMesh, GeometryUtils.BuildAdjacency(stacked, stackedMesh), false);
            Assert.Equal(new[] { "", "0" }, plain.ReducedPrecedence.Select(s => string.Join(",", s)));
            Assert.Empty(plain.MutualPairs);
        }
    }
}
