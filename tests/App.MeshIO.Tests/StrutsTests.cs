/*
 * Tests strut and outline generation on blocks of unit cubes: grids are built either through the
 * full mesh pipeline (Cubes) or by setting the cube grid fields by hand (Zigzag). Both are passed
 * to GeometryUtils.Generate with each solid cell's index as its tag, and the returned TagRanges
 * are read back. Tests then check that every cell appears once, that grown cells repeat their
 * owner's tag, and how each order mode arranges flipped struts.
 */
using System.Collections.Generic;
using System.Linq;
using g4;
using Xunit;

namespace App.MeshIO.Tests
{
    public class StrutsTests
    {
        // BuildQuadMesh -> PairQuadsByNormalAngle -> Traverse -> BuildCellMesh -> SubdivideCells
        // -> BuildCubeCells on a block of unit cubes, optionally growing cells on two faces.
        private static (GraphModel.Graph, GraphModel.Adjacency) Cubes(int nx, int ny, int nz, bool grow)
        {
            (List<List<int>> quads, List<Point3d> points) = CubeBlocks.Block(nx, ny, nz);
            GraphModel.Adjacency mesh = GeometryUtils.PairQuadsByNormalAngle(GeometryUtils.BuildQuadMesh(quads, points, 6, false), 30);
            GraphModel.Graph grid = GeometryUtils.Traverse(0, GraphModel.Orientation.North, mesh).Item1;
            mesh = GeometryUtils.BuildCellMesh(grid, mesh);
            grid = GeometryUtils.SubdivideCells(grid, 1);
            // With grow set, the targets are face 0 of child cell 0 and face 1 of child cell 12;
            // otherwise the array is empty and BuildCubeCells gets nothing to grow.
            mesh.SetTargetFaces(grow ? new[] { mesh.GetChildCellFaces()[0][0], mesh.GetChildCellFaces()[12][1] } : new int[0]);
            return GeometryUtils.BuildCubeCells(grid, mesh, 1, grow);
        }

        // Tags are the solid cell indices, so the tag ranges (field TagRanges, the one output with a
        // reader) tell which cell each outline segment comes from, in print order.
        private static List<List<double>> Generate(GraphModel.Graph grid, GraphModel.Adjacency mesh, int orderMode, int shapeMode, double angleLimit = 0.0)
        {
            List<double> tags = Enumerable.Range(0, mesh.GetSolidCount()).Select(i => (double)i).ToList();
            List<double> none = new List<double>();
            // Every tag gets the value 0.5, and the four optional lists are passed empty.
            GraphModel.Adjacency result = GeometryUtils.Generate(grid, mesh, 1, false, 0.1, null, tags.Select(t => 0.5).ToList(), tags, none, none, none, none, orderMode, shapeMode, angleLimit);
            // Generate must return the mesh it was given rather than a new one, because the ranges
            // are read from it.
            Assert.Same(mesh, result);
            return result.TagRanges;
        }

        [Theory]
        [InlineData(1, 1, 2, 0)]
        [InlineData(1, 1, 2, 1)]
        [InlineData(2, 2, 2, 2)]
        [InlineData(2, 2, 2, 3)]
        [InlineData(2, 2, 2, 4)]
        public void ShapeMode1OutlinesCoverEveryCellOnce(int nx, int ny, int nz, int orderMode)
        {
            (GraphModel.Graph grid, GraphModel.Adjacency mesh) = Cubes(nx, ny, nz, false);
            List<List<double>> ranges = Generate(grid, mesh, orderMode, 1);
            // The test expects eight solid cells per block cube; for 1x1x2 that means tags 0
            // through 15, each once, in any order across the ranges.
            Assert.Equal(Enumerable.Range(0, 8 * nx * ny * nz).Select(i => (double)i), ranges.SelectMany(r => r).OrderBy(t => t));
        }

        [Fact]
        public void ShapeMode4OutlinesAndNoOutlinesOtherwise()
        {
            (GraphModel.Graph grid, GraphModel.Adjacency mesh) = Cubes(2, 2, 2, false);
            List<List<double>> ranges = Generate(grid, mesh, 1, 4);
            Assert.NotEmpty(ranges);
            // 64 is the number of cells in a 2x2x2 block with eight cells per cube, so shape mode
            // 4 may leave some cells out but may not repeat any.
            Assert.True(ranges.Sum(r => r.Count) <= 64);
            (grid, mesh) = Cubes(1, 1, 2, false);
            // Shape mode 7 yields no ranges at all.
            Assert.Empty(Generate(grid, mesh, 0, 7));
        }

        [Fact]
        public void GrownCellsTakeTheirOwnersValues()
        {
            (GraphModel.Graph grid, GraphModel.Adjacency mesh) = Cubes(1, 1, 2, true);
            List<double> tags = Generate(grid, mesh, 0, 1).SelectMany(r => r).OrderBy(t => t).ToList();
            List<double> expected = Enumerable.Range(0, 16).Select(i => (double)i).Concat(mesh.CubeOwners.Select(i => (double)i)).OrderBy(t => t).ToList();
            // The two grown cells add two tags to the sixteen cells of the 1x1x2 block.
            Assert.Equal(18, tags.Count);
            // A grown cell repeats the tag of the cell in CubeOwners, so owner indices appear
            // twice in the sorted list.
            Assert.Equal(expected, tags);
        }

        // A row of unit cubes with codes 0, 1, 0, 1, ...: the struts zigzag (0,0,0)-(1,1,1)-(2,0,0)
        // ... as one chain, and every second one runs downward, so angleLimit 0 flips it.
        private static List<List<double>> Zigzag(int cells, int orderMode, double angleLimit = 0.0)
        {
            (List<List<int>> quads, List<Point3d> corners) = CubeBlocks.Block(cells, 1, 1);
            // Corners shared by neighbouring cubes collapse into one node, so the ids below join
            // the struts into a single chain.
            List<Point3d> nodes = corners.Distinct().ToList();
            GraphModel.Graph grid = new GraphModel.Graph();
            // One layer holding one row of every cell; layer 0, row 0 and column equal to the cell
            // index follow.
            grid.SetCubeGrid(new List<List<List<int>>> { new List<List<int>> { Enumerable.Range(0, cells).ToList() } });
            grid.SetCubeLayers(new int[cells]);
            grid.SetCubeRows(new int[cells]);
            grid.SetCubeColumns(Enumerable.Range(0, cells).ToArray());
            GraphModel.Adjacency mesh = new GraphModel.Adjacency();
            // Alternating codes 0, 1, 0, 1 make the struts zigzag.
            mesh.SetCubeCodes(Enumerable.Range(0, cells).Select(i => i % 2).ToArray());
            mesh.SetCubeCorners(corners);
            mesh.SetCubeCornerIds(corners.Select(p => nodes.IndexOf(p)).ToList());
            mesh.SetChildPoints(nodes);
            mesh.SetSolidCount(cells);
            mesh.SetCellCount(cells);
            // An empty owner list means no cell is grown.
            mesh.CubeOwners = new List<int>();
            return Generate(grid, mesh, orderMode, 1, angleLimit);
        }

        [Fact]
        public void OrderModesRegroupFlippedStrutsAndTagsFollow()
        {
            // Mode 0 keeps the struts in chain order.
            Assert.Equal(new double[] { 0, 1, 2, 3, 4, 5 }, Zigzag(6, 0).SelectMany(r => r));
            // Mode 1: unflipped 0, 2, 4 first, then the flipped ones in reverse.
            Assert.Equal(new double[] { 0, 2, 4, 5, 3, 1 }, Zigzag(6, 1).SelectMany(r => r));
            // Mode 2 keeps each unflipped strut with the flipped one after it.
            Assert.Equal(new double[] { 4, 5, 2, 3, 0, 1 }, Zigzag(6, 2).SelectMany(r => r));
            // Modes 3 and 4 reverse the whole chain in these cases, whether it has 4 or 6 cells.
            Assert.Equal(new double[] { 3, 2, 1, 0 }, Zigzag(4, 3).SelectMany(r => r));
            Assert.Equal(new double[] { 5, 4, 3, 2, 1, 0 }, Zigzag(6, 4).SelectMany(r => r));
            // With angleLimit 40 every strut is flipped; each one is placed once, in reverse.
            foreach (int mode in new[] { 2, 3, 4 })
                Assert.Equal(new double[] { 5, 4, 3, 2, 1, 0 }, Zigzag(6, mode, 40).SelectMany(r => r));
        }
    }
}
