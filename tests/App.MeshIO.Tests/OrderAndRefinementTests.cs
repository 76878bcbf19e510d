using System.Collections.Generic;
using System.Linq;
using g4;
using Xunit;

namespace App.MeshIO.Tests
{
    public class OrderAndRefinementTests
    {
        // tilt raises each point by tilt times its x.
        private static (GraphModel.Graph, GraphModel.Adjacency) Walk(int nx, int ny, int nz, int start = 0, double tilt = 0)
        {
            var (quads, points) = CubeBlocks.Block(nx, ny, nz);
            points = points.Select(p => new Point3d(p.x, p.y, p.z + tilt * p.x)).ToList();
            var mesh = GeometryUtils.PairQuadsByNormalAngle(GeometryUtils.BuildQuadMesh(quads, points, 6, false), 30);
            return GeometryUtils.Traverse(start, GraphModel.Orientation.North, mesh);
        }

        private static (GraphModel.Graph, GraphModel.Adjacency) Refine(int nx, int ny, int nz, double tilt = 0)
        {
            var (grid, mesh) = Walk(nx, ny, nz, 0, tilt);
            GeometryUtils.BuildCellMesh(grid, mesh);
            return (GeometryUtils.SubdivideCells(grid, 1), mesh);
        }

        private static string Show(List<List<List<int>>> layers)
            => string.Join(" | ", layers.Select(g => string.Join(" ", g.Select(s => string.Join(",", s)))));

        [Theory]
        [InlineData("Ranking")]
        [InlineData("GreedyPick")]
        [InlineData("Reachability")]
        [InlineData("AverageWeight")]
        [InlineData("AverageWeightRingMap")]
        public void ReorderDrawsTheLowerGroupFirst(string method)
        {
            // Traverse started on a top cell numbers the top layer as group 0.
            foreach (var (nz, start, before, after) in new[] { (1, 1, "1 | 0", "0 | 1"), (2, 4, "5,4 7,6 | 1,0 3,2", "1,0 3,2 | 5,4 7,6") })
            {
                var (grid, mesh) = Walk(nz, nz, 2, start);
                Assert.Equal(before, Show(grid.GetLayers()));
                if (method == "Ranking")
                {
                    // An empty strip and an all -1 strip are skipped, and left out of the result.
                    grid.GetLayers()[0].Add(new List<int>());
                    grid.GetLayers()[1].Insert(0, new List<int> { -1, -1 });
                    GeometryUtils.ReorderByRanking(grid, mesh);
                }
                if (method == "GreedyPick") GeometryUtils.ReorderByGreedyPick(grid, mesh);
                if (method == "Reachability") GeometryUtils.ReorderByReachability(grid, mesh);
                if (method == "AverageWeight") GeometryUtils.ReorderByAverageWeight(grid, mesh, GeometryUtils.BuildAdjacency(grid, mesh));
                if (method == "AverageWeightRingMap")
                    GeometryUtils.ReorderByAverageWeight(grid, mesh, GeometryUtils.BuildRingMap(grid, mesh, GeometryUtils.BuildAdjacency(grid, mesh)).ReducedPrecedence);
                Assert.Equal(after, Show(grid.GetLayers()));
                int cells = 2 * nz * nz;
                Assert.Equal(Enumerable.Range(0, cells).Select(c => 2 * c / cells), grid.GetCellGroups());
                Assert.Equal(2, grid.GetGroupCount());
            }
        }

        [Fact]
        public void ReorderByAverageWeightPutsPrecedenceBeforeHeight()
        {
            var (grid, mesh) = Walk(1, 1, 2);
            List<HashSet<int>> Sets(params int[][] before) => before.Select(b => new HashSet<int>(b)).ToList();
            GeometryUtils.ReorderByAverageWeight(grid, mesh, Sets(new[] { 1 }, new int[0]));
            Assert.Equal("1 | 0", Show(grid.GetLayers()));
            Assert.Equal(new[] { 1, 0 }, grid.GetCellGroups());
            // A cycle leaves no group ready; the lowest one is then forced out first.
            GeometryUtils.ReorderByAverageWeight(grid, mesh, Sets(new[] { 1 }, new[] { 0 }));
            Assert.Equal("0 | 1", Show(grid.GetLayers()));
            GeometryUtils.ReorderByAverageWeight(grid, mesh, Sets(new[] { 1 }, new int[0]));
            // With no precedence at all, the lower of the ready groups goes first.
            GeometryUtils.ReorderByAverageWeight(grid, mesh, Sets(new int[0], new int[0]));
            Assert.Equal("0 | 1", Show(grid.GetLayers()));
        }

        [Fact]
        public void BuildCellMeshSplitsEveryCellIntoEightChildren()
        {
            var (grid, mesh) = Refine(1, 1, 2);
            // 2x2x4 half-size cubes: 3x3x5 points, 2*2*5 + 3*2*4 + 2*3*4 faces.
            Assert.Equal(45, mesh.GetChildPoints().Count);
            Assert.Equal(68, mesh.GetChildFaces().Count);
            Assert.Equal(128, mesh.GetChildRawPoints().Count);
            Assert.Equal(16, mesh.GetChildCellFaces().Count);
            // Children sharing a face are mirror images: their octant codes differ in the bit that
            // BuildCubeCells toggles for that side (4 for faces 0/1, 2 for 2/3, 1 for 4/5).
            for (int c = 0; c < 16; c++)
                for (int side = 0; side < 6; side++)
                    foreach (int other in Enumerable.Range(0, 16).Where(o => o != c && mesh.GetChildCellFaces()[o].Contains(mesh.GetChildCellFaces()[c][side])))
                        Assert.Equal(side < 2 ? 4 : side < 4 ? 2 : 1, mesh.GetChildOctants()[c] ^ mesh.GetChildOctants()[other]);
            for (int c = 0; c < 16; c++)
            {
                List<int> ids = grid.GetChildPointIds().Skip(8 * c).Take(8).ToList();
                Point3d[] p = ids.Select(i => mesh.GetChildPoints()[i]).ToArray();
                Assert.Equal(mesh.GetChildRawPoints().Skip(8 * c).Take(8), p);
                Assert.Equal(8, ids.Distinct().Count());
                Assert.Equal(0.5, p.Max(q => q.x) - p.Min(q => q.x));
                Assert.Equal(0.5, p.Max(q => q.y) - p.Min(q => q.y));
                Assert.Equal(0.5, p.Max(q => q.z) - p.Min(q => q.z));
                Assert.Equal(ids.OrderBy(i => i), mesh.GetChildCellFaces()[c].SelectMany(f => mesh.GetChildFaces()[f]).Distinct().OrderBy(i => i));
            }

            // The stack given with each of its 12 points once splits the same way.
            var (quads, points) = CubeBlocks.Block(1, 1, 2);
            List<Point3d> once = points.Distinct().ToList();
            var onceMesh = GeometryUtils.PairQuadsByNormalAngle(GeometryUtils.BuildQuadMesh(quads.Select(q => q.Select(i => once.IndexOf(points[i])).ToList()).ToList(), once, 6, false), 30);
            GeometryUtils.BuildCellMesh(GeometryUtils.Traverse(0, GraphModel.Orientation.North, onceMesh).Item1, onceMesh);
            Assert.Equal(mesh.GetChildOctants(), onceMesh.GetChildOctants());
            Assert.Equal(45, onceMesh.GetChildPoints().Count);
        }

        [Fact]
        public void SubdivideCellsFillsTheRefinedGrid()
        {
            var (grid, mesh) = Refine(2, 2, 2);
            List<List<List<int>>> refined = grid.GetRefinedGrid();
            Assert.All(refined, layer => Assert.All(layer, row => Assert.Equal(4, row.Count)));
            Assert.Equal(Enumerable.Range(0, 64), refined.SelectMany(l => l).SelectMany(r => r).OrderBy(c => c));
            for (int c = 0; c < 64; c++)
            {
                int parent = c / 8;
                Assert.Equal(c, refined[grid.GetChildLayers()[c]][grid.GetChildRows()[c]][grid.GetChildColumns()[c]]);
                Assert.Equal(grid.GetCellGroups()[parent], grid.GetChildLayers()[c] / 2);
                Assert.Equal(grid.GetCellStrips()[parent], grid.GetChildRows()[c] / 2);
                Assert.Equal(grid.GetCellPositions()[parent], grid.GetChildColumns()[c] / 2);
                Assert.Equal(0.25 + 0.5 * grid.GetChildLayers()[c], mesh.GetChildRawPoints().Skip(8 * c).Take(8).Average(p => p.z));
            }
            // Each row is straight, and so are the rows of a layer: consecutive centres step one
            // child edge in one direction.
            void AssertStraight(List<int> cells)
            {
                Point3d[] centres = cells.Select(c => GeometryUtils.Centroid(mesh.GetChildRawPoints().Skip(8 * c).Take(8).ToArray())).ToArray();
                var steps = centres.Skip(1).Select((p, i) => (p.x - centres[i].x, p.y - centres[i].y, p.z - centres[i].z)).ToList();
                Assert.Single(steps.Distinct());
                Assert.Equal(0.5, System.Math.Abs(steps[0].Item1) + System.Math.Abs(steps[0].Item2) + System.Math.Abs(steps[0].Item3));
            }
            foreach (List<List<int>> layer in refined)
            {
                Assert.All(layer, AssertStraight);
                AssertStraight(layer.Select(row => row[0]).ToList());
            }
        }

        [Fact]
        public void BuildCubeCellsPlacesEveryCellAndGrowsOnePerTargetFace()
        {
            var (grid, mesh) = Refine(2, 2, 2);
            mesh.SetTargetFaces(new int[0]);
            GeometryUtils.BuildCubeCells(grid, mesh, 1, false);
            Assert.Equal(64, mesh.GetCellCount());
            Assert.Equal(0, mesh.GetAddedCount());
            Assert.Equal(mesh.GetChildOctants(), mesh.GetCubeCodes());
            Assert.Equal(512, mesh.GetCubeCorners().Count);
            Assert.Equal(Enumerable.Range(0, 64), grid.GetCubeGrid().SelectMany(l => l).SelectMany(r => r).OrderBy(c => c));
            Assert.All(Enumerable.Range(0, 64), c => Assert.Contains(c, grid.GetCubeGrid()[grid.GetCubeLayers()[c]][grid.GetCubeRows()[c]]));
            // Columns ascend along every row, the reversed ones too.
            Assert.All(grid.GetCubeGrid().SelectMany(l => l), row => Assert.Equal(row.Select(c => grid.GetCubeColumns()[c]).OrderBy(t => t), row.Select(c => grid.GetCubeColumns()[c])));

            // Stacked cubes: one target on the bottom face of the lowest child 0, one on the top face
            // of child 12 in the highest child layer. Each grows a flat cell in a layer of its own.
            (grid, mesh) = Refine(1, 1, 2);
            int[] layers = grid.GetChildLayers().ToArray();
            mesh.SetTargetFaces(new[] { mesh.GetChildCellFaces()[0][0], mesh.GetChildCellFaces()[12][1] });
            GeometryUtils.BuildCubeCells(grid, mesh, 1, true);
            Assert.Equal(18, mesh.GetCellCount());
            Assert.Equal(16, mesh.GetSolidCount());
            Assert.Equal(2, mesh.GetAddedCount());
            Assert.Equal(new[] { 0, 12 }, mesh.CubeOwners);
            Assert.Equal(new[] { 5, 1 }, mesh.GetCubeCodes().Skip(16));
            Assert.Equal(layers.Select(l => l + 1).Concat(new[] { 0, 5 }), grid.GetCubeLayers());
            // Rows whose first cell has code bit 1 set run backward: one row forward, the next back.
            Assert.Equal(" 16 | 3,2 1,0 | 7,6 5,4 | 11,10 9,8 | 15,14 13,12 |  17", Show(grid.GetCubeGrid()));
            Assert.All(mesh.GetCubeCorners().Skip(128).Take(8), p => Assert.Equal(0, p.z));
            Assert.All(mesh.GetCubeCorners().Skip(136), p => Assert.Equal(2, p.z));

            // On a block tilted along x, reorder moves the row that holds the cell grown beside
            // child 0, and that cell's row key moves with it.
            (grid, mesh) = Refine(2, 1, 1, 0.3);
            mesh.SetTargetFaces(new[] { mesh.GetChildCellFaces()[0][4] });
            GeometryUtils.BuildCubeCells(grid, mesh, 1, true);
            Assert.All(Enumerable.Range(0, 17), c => Assert.Contains(c, grid.GetCubeGrid()[grid.GetCubeLayers()[c]][grid.GetCubeRows()[c]]));
        }
    }
}
