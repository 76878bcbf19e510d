/*
 * Builds two unit cubes stacked along z and feeds them through quad-mesh building, face pairing
 * within 30 degrees and a traversal that starts at cell 0 facing North. It then checks the grid
 * and the adjacency that come back. Traverse returns the adjacency object it was given, now
 * holding each cell's height and face indices.
 */
using System.Collections.Generic;
using g4;
using Xunit;

namespace App.MeshIO.Tests
{
    public class DataModelTests
    {
        [Fact]
        public void TwoStackedCubesPassThroughBuildSplitAndTraverse()
        {
            (List<List<int>> quads, List<Point3d> points) = CubeBlocks.Block(1, 1, 2);
            GraphModel.Adjacency mesh = GeometryUtils.PairQuadsByNormalAngle(GeometryUtils.BuildQuadMesh(quads, points, 6, false), 30);
            (GraphModel.Graph grid, GraphModel.Adjacency walked) = GeometryUtils.Traverse(0, GraphModel.Orientation.North, mesh);

            Assert.Same(mesh, walked);
            // Heights are the z centres of the cells: 0.5 for the lower unit cube and 1.5 for the
            // upper one.
            Assert.Equal(new[] { 0.5, 1.5 }, walked.GetCellHeights());
            Assert.Equal(2, grid.GetGroupCount());
            Assert.Equal(new[] { 0, 1 }, grid.GetCellGroups());
            // The upper cell's first four corners, 6,5,4,7, are the lower cell's last four, so the
            // stacked cells share their points rather than duplicating them.
            Assert.Equal(new[] { new[] { 2, 1, 0, 3, 6, 5, 4, 7 }, new[] { 6, 5, 4, 7, 10, 9, 8, 11 } }, grid.GetCellCorners());
            // Traverse's per-cell faces: top and bottom, then the sides toward +x, -x, -y and +y.
            Assert.Equal(new[] { 1, 6 }, walked.GetTopFaces());
            // Face 1 is both the lower cell's top and the upper cell's bottom, so the shared face
            // is stored once.
            Assert.Equal(new[] { 0, 1 }, walked.GetBottomFaces());
            Assert.Equal(new[] { 4, 9 }, walked.GetFacesA());
            Assert.Equal(new[] { 5, 10 }, walked.GetFacesB());
            Assert.Equal(new[] { 2, 7 }, walked.GetFacesC());
            Assert.Equal(new[] { 3, 8 }, walked.GetFacesD());
        }
    }
}
