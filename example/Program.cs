/*
 * Builds two stacked unit cubes as points and quads, then passes them through GeometryUtils stage
 * by stage, printing counts after each stage. Each call takes the graph or adjacency returned or
 * filled by the earlier calls. It ends by measuring one polyline, writing it to a temporary JSON
 * file and reading it back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using App.MeshIO;
using g4;

// Calls the library as a user would; see README.md. Input: two stacked unit cubes, 8 points and
// 6 quads per cube, opposite faces in quad slots 0/1, 2/3 and 4/5.
int[][] corners = { new[] { 0, 0, 0 }, new[] { 1, 0, 0 }, new[] { 1, 1, 0 }, new[] { 0, 1, 0 }, new[] { 0, 0, 1 }, new[] { 1, 0, 1 }, new[] { 1, 1, 1 }, new[] { 0, 1, 1 } };
int[][] faces = { new[] { 0, 1, 2, 3 }, new[] { 4, 5, 6, 7 }, new[] { 0, 1, 5, 4 }, new[] { 3, 2, 6, 7 }, new[] { 1, 2, 6, 5 }, new[] { 0, 3, 7, 4 } };
List<Point3d> points = new List<Point3d>();
List<List<int>> quads = new List<List<int>>();
for (int cube = 0; cube < 2; cube++)
{
    // Quads are offset before this cube's points are added, so points.Count is still the cube's
    // base index: 0 for the first cube and 8 for the second.
    quads.AddRange(faces.Select(face => face.Select(i => i + points.Count).ToList()));
    // The second cube is raised by 1, so its bottom corners repeat the first cube's top corners by
    // value, and its bottom quad repeats the first cube's top quad.
    points.AddRange(corners.Select(c => new Point3d(c[0], c[1], c[2] + cube)));
}

// False keeps the input cell order, and the tests show that true sorts cells by height; 30 is the
// angle limit in degrees that the tests also use.
GraphModel.Adjacency mesh = GeometryUtils.PairQuadsByNormalAngle(GeometryUtils.BuildQuadMesh(quads, points, 6, false), 30);
Console.WriteLine($"cell mesh: {mesh.GetPoints().Count} points, {mesh.GetFaces().Count} faces, {mesh.GetCellFaces().Count} cells, heights {string.Join(" ", mesh.GetCellHeights())}");

(GraphModel.Graph grid, GraphModel.Adjacency cells) = GeometryUtils.Traverse(0, GraphModel.Orientation.North, mesh);
Console.WriteLine($"traverse: {grid.GetGroupCount()} groups, {grid.GetCellCorners()[0].Length} corners per cell");
Console.WriteLine($"clusters: {GeometryUtils.BuildClusters(grid, cells).GetGroupCount()} groups");
// below holds one set per group, so indexing 1 needs at least two groups.
List<HashSet<int>> below = GeometryUtils.BuildAdjacency(grid, cells);
Console.WriteLine($"adjacency: group 1 lies above group {string.Join(",", below[1])}");
(GraphModel.Graph rings, List<HashSet<int>> sets) = GeometryUtils.FindRingSets(grid, cells, below);
GraphModel.RingSet ringMap = GeometryUtils.BuildRingMap(rings, cells, sets);
Console.WriteLine($"ring sets: {rings.GetGroupCount()} groups, {GeometryUtils.CollectPairs(rings, cells).Count} mutual pairs, {ringMap.ReducedPrecedence.Count} precedence sets");
// Its result is not kept; the next line reads the order back from rings.
GeometryUtils.ReorderByAverageWeight(rings, cells, ringMap.ReducedPrecedence);
Console.WriteLine($"print order: {string.Join(" | ", rings.GetLayers().Select(g => string.Join(",", g.SelectMany(s => s))))}");
GeometryUtils.SubdivideCells(rings, 1);
GeometryUtils.BuildCellMesh(rings, cells);
Console.WriteLine($"split: {cells.GetChildCellFaces().Count} children, {cells.GetChildPoints().Count} merged points, {cells.GetChildFaces().Count} faces, refined grid {rings.GetRefinedGrid().Count} layers");
// Uses the first face of the first child, so at least one child must exist.
cells.SetTargetFaces(new[] { cells.GetChildCellFaces()[0][0] });
GeometryUtils.BuildCubeCells(rings, cells, 1, false);
Console.WriteLine($"cube cells: {cells.GetCellCount()} cells, {cells.GetAddedCount()} grown on child {cells.CubeOwners[0]}, {rings.GetCubeGrid().Count} layers");
List<double> tags = Enumerable.Range(0, cells.GetSolidCount()).Select(i => (double)i).ToList();
// One empty list instance is passed for all four unused list arguments.
List<double> none = new List<double>();
GeometryUtils.Generate(rings, cells, 1, false, 0.1, null, tags.Select(t => 0.5).ToList(), tags, none, none, none, none, 1, 1, 0.0);
Console.WriteLine($"struts: {cells.TagRanges.Sum(r => r.Count)} struts of {cells.GetCellCount()} cells in {cells.TagRanges.Count} outlines");

// One polyline: segment elevations and blending weight, then the polyline JSON round trip.
PolyLine3d path = new PolyLine3d(new[] { new Vector3d(0, 0, 1), new Vector3d(1, 0, 0), new Vector3d(2, 0, 0), new Vector3d(3, 0, 0), new Vector3d(4, 0, 0) });
(List<double> elevations, double weight) = ExposureMetrics.ComputeFromPolyLine(path);
Console.WriteLine($"polyline: elevations {string.Join(" ", elevations.Select(e => Math.Round(e, 3)))}, blending weight {weight:F3}");
string json = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "example-polylines.json");
MeshFileIO.WriteLines(new List<PolyLine3d> { path }, json);
Console.WriteLine($"polylines read back: {MeshFileIO.ReadPolyLinesJson(json)[0].VertexCount} vertices");
