/*
 * Holds the data passed between the mesh stages as plain objects. Graph and Adjacency keep each
 * value in a private field behind a getter and setter; the setters store the reference they are
 * given and the getters return it, so lists and arrays are shared with the caller, not copied, and
 * a getter called before its setter returns null, or 0 for a count. RingMatch, FlipCandidate and
 * RingSet are records of public fields, Measure is a two-point segment, and SampleRange wraps a
 * point list that it copies on construction and afterwards only grows.
 */
using System.Collections.Generic;
using g4;

namespace App.MeshIO
{
    /// <summary>
    /// The hexahedral cell mesh and the grid of cells built on it. Each value is stored once, and
    /// each getter shares its name with the setter that fills it.
    /// </summary>
    public static class GraphModel
    {
        /// <summary>
        /// Which side face a strip walks toward.
        /// </summary>
        public enum Orientation
        {
            /// <summary>
            /// The values are explicit, so casting an int from 0 to 3 gives these members; a cast
            /// from any other int gives an unnamed value without error.
            /// </summary>
            South = 0,
            West = 1,
            East = 2,
            North = 3
        }

        /// <summary>
        /// Groups (layers) of strips of cells, and the grids that the refinement steps place the
        /// cells in.
        /// </summary>
        public class Graph
        {
            /// <summary>
            /// Every field starts at its default, 0 for groupCount and null for the arrays and
            /// lists, until the matching setter runs.
            /// </summary>
            private int groupCount;
            /// <summary>
            /// cellGroup, cellStrip and cellPosition are separate arrays, set one at a time;
            /// whoever sets one keeps the others and layers in step.
            /// </summary>
            private int[] cellGroup;
            private int[] cellStrip;
            private int[] cellPosition;
            /// <summary>
            /// Stored as a list of lists of lists, so replacing an inner list through the getter
            /// changes the graph without any setter call.
            /// </summary>
            private List<List<List<int>>> layers;
            /// <summary>
            /// A jagged array: each row is its own int array, so rows can differ in length and one
            /// row can be replaced without touching the rest.
            /// </summary>
            private int[][] cellCorners;
            /// <summary>
            /// The refined grid and the cube grid each have their own layer, row and column arrays,
            /// stored independently of each other.
            /// </summary>
            private List<List<List<int>>> refinedGrid;
            private int[] childLayer;
            private int[] childRow;
            private int[] childColumn;
            private List<List<List<int>>> cubeGrid;
            private int[] cubeLayer;
            private int[] cubeRow;
            private int[] cubeColumn;
            private List<int> childPointIds;

            /// <summary>
            /// Each getter returns the stored object itself, so modifying a returned array or list
            /// modifies the graph's data too.
            /// </summary>
            public int GetGroupCount() => groupCount;
            public int[] GetCellGroups() => cellGroup;
            public int[] GetCellStrips() => cellStrip;
            public int[] GetCellPositions() => cellPosition;
            public List<List<List<int>>> GetLayers() => layers;
            public int[][] GetCellCorners() => cellCorners;
            public List<List<List<int>>> GetRefinedGrid() => refinedGrid;
            public int[] GetChildLayers() => childLayer;
            public int[] GetChildRows() => childRow;
            public int[] GetChildColumns() => childColumn;
            public List<List<List<int>>> GetCubeGrid() => cubeGrid;
            public int[] GetCubeLayers() => cubeLayer;
            public int[] GetCubeRows() => cubeRow;
            public int[] GetCubeColumns() => cubeColumn;
            public List<int> GetChildPointIds() => childPointIds;

            /// <summary>
            /// Setters replace the reference with no copy or check; passing null clears a field,
            /// and its getter then returns null.
            /// </summary>
            public void SetGroupCount(int value) => groupCount = value;
            public void SetCellGroups(int[] value) => cellGroup = value;
            public void SetCellStrips(int[] value) => cellStrip = value;
            public void SetCellPositions(int[] value) => cellPosition = value;
            public void SetLayers(List<List<List<int>>> value) => layers = value;
            public void SetCellCorners(int[][] value) => cellCorners = value;
            public void SetRefinedGrid(List<List<List<int>>> value) => refinedGrid = value;
            public void SetChildLayers(int[] value) => childLayer = value;
            public void SetChildRows(int[] value) => childRow = value;
            public void SetChildColumns(int[] value) => childColumn = value;
            public void SetCubeGrid(List<List<List<int>>> value) => cubeGrid = value;
            public void SetCubeLayers(int[] value) => cubeLayer = value;
            public void SetCubeRows(int[] value) => cubeRow = value;
            public void SetCubeColumns(int[] value) => cubeColumn = value;
            public void SetChildPointIds(List<int> value) => childPointIds = value;
        }

        /// <summary>
        /// The cell mesh: points, quad faces and cells as face lists, the per-cell face pairs of
        /// the split step, the faces Traverse picks per cell, the subdivided child mesh, the cube
        /// cells and the struts written onto it.
        /// </summary>
        public class Adjacency
        {
            // Base mesh (BuildQuadMesh).
            private List<Point3d> inputPoints;
            /// <summary>
            /// The input fields and the unprefixed faces, cellFaces and points beside them are
            /// stored separately, so setting one set leaves the other as it was.
            /// </summary>
            private List<List<int>> inputQuads;
            private List<List<int>> inputCellQuadSlots;
            private List<List<int>> faces;
            private List<List<int>> cellFaces;
            private List<Point3d> points;
            /// <summary>
            /// cellOrder and cellOrderInverse are set by separate calls; the caller keeps each the
            /// inverse of the other.
            /// </summary>
            private int[] cellOrder;
            private int[] cellOrderInverse;
            private int[] inputPointToPoint;
            private int[] inputQuadToFace;

            // Per-cell split lists (PairQuadsByNormalAngle or ComputeQuadEdgeSplits): one entry
            // per accepted z pair of a cell.
            private List<int>[] zUpSlots;
            /// <summary>
            /// Each array holds one list per cell, so a list's entries belong to that cell alone;
            /// the arrays are set one at a time, and the caller keeps a cell's lists of equal
            /// length.
            /// </summary>
            private List<int>[] zDownSlots;
            private List<int>[] xHighSlots;
            private List<int>[] xLowSlots;
            private List<int>[] yHighSlots;
            private List<int>[] yLowSlots;
            private List<int>[] zUpFaces;
            private List<int>[] zDownFaces;
            private List<int>[] xHighFaces;
            private List<int>[] xLowFaces;
            private List<int>[] yHighFaces;
            private List<int>[] yLowFaces;
            private int[] splitCounts;
            /// <summary>
            /// One row per cell; GetCellHeights reads the third column, so each row needs at least
            /// three columns.
            /// </summary>
            private double[,] cellCentroids;
            private int[] pairFlags;

            // Per-cell choice of Traverse.
            private int[] topSlot;
            /// <summary>
            /// Slot arrays and face arrays are set by separate calls, so a slot and its face agree
            /// only as far as the caller keeps them so.
            /// </summary>
            private int[] bottomSlot;
            private int[] slotA;
            private int[] slotB;
            private int[] slotC;
            private int[] slotD;
            private int[] topFace;
            private int[] bottomFace;
            private int[] faceA;
            private int[] faceB;
            private int[] faceC;
            private int[] faceD;

            // Subdivision mesh (BuildCellMesh).
            private List<List<int>> childCellFaces;
            private List<List<int>> childFaces;
            private List<Point3d> childPoints;
            private List<Point3d> childRawPoints;
            private int[] childOctants;
            private int[] childSharedFaces;
            /// <summary>
            /// The dictionary is stored as given, so keys the caller adds to it later appear here
            /// too.
            /// </summary>
            private Dictionary<int, List<int>> links;

            // Cube cells (BuildCubeCells); the target faces are set by the caller.
            private int[] targetFaces;
            private int[] cubeCodes;
            private List<Point3d> cubeCorners;
            private List<int> cubeCornerIds;
            /// <summary>
            /// These counts start at 0 and change only through their setters.
            /// </summary>
            private int solidCount;
            private int addedCount;
            private int cellCount;

            /// <summary>Per grown cube cell, the child cell it grew from.</summary>
            public List<int> CubeOwners;
            /// <summary>Per child cell, the cube cells grown from it.</summary>
            public List<List<int>> GrownCubes;

            // Struts (Generate).
            private List<SampleRange> chains;
            private List<SampleRange> outlines;
            private List<List<double>> sampleLists;
            private List<List<double>> fillRatioRanges;
            /// <summary>Per outline, the tag values of its segments.</summary>
            public List<List<double>> TagRanges;
            private List<List<double>> diameterRanges;
            private List<List<double>> firstRanges;
            private List<List<double>> secondRanges;
            private List<List<double>> thirdRanges;
            private List<List<double>> fourthRanges;

            /// <summary>
            /// Like Graph's getters, these hand back the stored object, not a copy.
            /// </summary>
            public List<Point3d> GetInputPoints() => inputPoints;
            public List<List<int>> GetInputQuads() => inputQuads;
            public List<List<int>> GetInputCellQuadSlots() => inputCellQuadSlots;
            public List<List<int>> GetFaces() => faces;
            public List<List<int>> GetCellFaces() => cellFaces;
            public List<Point3d> GetPoints() => points;
            public int[] GetCellOrder() => cellOrder;

            public List<int>[] GetZUpSlots() => zUpSlots;
            public List<int>[] GetZDownSlots() => zDownSlots;
            public List<int>[] GetXHighSlots() => xHighSlots;
            public List<int>[] GetXLowSlots() => xLowSlots;
            public List<int>[] GetYHighSlots() => yHighSlots;
            public List<int>[] GetYLowSlots() => yLowSlots;
            public List<int>[] GetZUpFaces() => zUpFaces;
            public List<int>[] GetZDownFaces() => zDownFaces;
            public int[] GetSplitCounts() => splitCounts;

            /// <summary>The z coordinate of each cell centre.</summary>
            public double[] GetCellHeights()
            {
                // Allocates a new array on each call, so changing the heights never alters the
                // centroids; it throws NullReferenceException when SetCellCentroids has not run.
                double[] heights = new double[cellCentroids.GetLength(0)];
                // GetLength(0) counts rows, one per cell.
                for (int i = 0; i < heights.Length; i++)
                {
                    // Index 2 is the third column: for rows (0, 0, 1.5) and (2, 0, 3) the result
                    // is [1.5, 3].
                    heights[i] = cellCentroids[i, 2];
                }
                return heights;
            }

            public int[] GetTopFaces() => topFace;
            public int[] GetBottomFaces() => bottomFace;
            public int[] GetFacesA() => faceA;
            public int[] GetFacesB() => faceB;
            public int[] GetFacesC() => faceC;
            public int[] GetFacesD() => faceD;

            public List<List<int>> GetChildCellFaces() => childCellFaces;
            public List<List<int>> GetChildFaces() => childFaces;
            public List<Point3d> GetChildPoints() => childPoints;
            public List<Point3d> GetChildRawPoints() => childRawPoints;
            public int[] GetChildOctants() => childOctants;

            /// <summary>
            /// Returns null before SetTargetFaces runs, and an empty array when there are no
            /// targets, so the two cases read differently.
            /// </summary>
            public int[] GetTargetFaces() => targetFaces;
            public int[] GetCubeCodes() => cubeCodes;
            public List<Point3d> GetCubeCorners() => cubeCorners;
            public List<int> GetCubeCornerIds() => cubeCornerIds;
            /// <summary>
            /// Each count returns 0 until its setter runs.
            /// </summary>
            public int GetSolidCount() => solidCount;
            public int GetAddedCount() => addedCount;
            public int GetCellCount() => cellCount;

            /// <summary>
            /// Setters store the reference they get, with no copy or check.
            /// </summary>
            public void SetInputPoints(List<Point3d> value) => inputPoints = value;
            public void SetInputQuads(List<List<int>> value) => inputQuads = value;
            public void SetInputCellQuadSlots(List<List<int>> value) => inputCellQuadSlots = value;
            public void SetFaces(List<List<int>> value) => faces = value;
            public void SetCellFaces(List<List<int>> value) => cellFaces = value;
            public void SetPoints(List<Point3d> value) => points = value;
            public void SetCellOrder(int[] value) => cellOrder = value;
            public void SetCellOrderInverse(int[] value) => cellOrderInverse = value;
            public void SetInputPointToPoint(int[] value) => inputPointToPoint = value;
            public void SetInputQuadToFace(int[] value) => inputQuadToFace = value;

            public void SetZUpSlots(List<int>[] value) => zUpSlots = value;
            public void SetZDownSlots(List<int>[] value) => zDownSlots = value;
            public void SetXHighSlots(List<int>[] value) => xHighSlots = value;
            public void SetXLowSlots(List<int>[] value) => xLowSlots = value;
            public void SetYHighSlots(List<int>[] value) => yHighSlots = value;
            public void SetYLowSlots(List<int>[] value) => yLowSlots = value;
            public void SetZUpFaces(List<int>[] value) => zUpFaces = value;
            public void SetZDownFaces(List<int>[] value) => zDownFaces = value;
            public void SetXHighFaces(List<int>[] value) => xHighFaces = value;
            public void SetXLowFaces(List<int>[] value) => xLowFaces = value;
            public void SetYHighFaces(List<int>[] value) => yHighFaces = value;
            public void SetYLowFaces(List<int>[] value) => yLowFaces = value;
            public void SetSplitCounts(int[] value) => splitCounts = value;
            public void SetCellCentroids(double[,] value) => cellCentroids = value;
            public void SetPairFlags(int[] value) => pairFlags = value;

            public void SetTopSlots(int[] value) => topSlot = value;
            public void SetBottomSlots(int[] value) => bottomSlot = value;
            public void SetSlotsA(int[] value) => slotA = value;
            public void SetSlotsB(int[] value) => slotB = value;
            public void SetSlotsC(int[] value) => slotC = value;
            public void SetSlotsD(int[] value) => slotD = value;
            public void SetTopFaces(int[] value) => topFace = value;
            public void SetBottomFaces(int[] value) => bottomFace = value;
            public void SetFacesA(int[] value) => faceA = value;
            public void SetFacesB(int[] value) => faceB = value;
            public void SetFacesC(int[] value) => faceC = value;
            public void SetFacesD(int[] value) => faceD = value;

            public void SetChildCellFaces(List<List<int>> value) => childCellFaces = value;
            public void SetChildFaces(List<List<int>> value) => childFaces = value;
            public void SetChildPoints(List<Point3d> value) => childPoints = value;
            public void SetChildRawPoints(List<Point3d> value) => childRawPoints = value;
            public void SetChildOctants(int[] value) => childOctants = value;
            public void SetChildSharedFaces(int[] value) => childSharedFaces = value;
            public void SetLinks(Dictionary<int, List<int>> value) => links = value;

            /// <summary>
            /// The child faces on which BuildCubeCells grows one cube cell each; an empty array
            /// when there are none.
            /// </summary>
            public void SetTargetFaces(int[] value) => targetFaces = value;
            public void SetCubeCodes(int[] value) => cubeCodes = value;
            public void SetCubeCorners(List<Point3d> value) => cubeCorners = value;
            public void SetCubeCornerIds(List<int> value) => cubeCornerIds = value;
            public void SetSolidCount(int value) => solidCount = value;
            public void SetAddedCount(int value) => addedCount = value;
            public void SetCellCount(int value) => cellCount = value;

            /// <summary>
            /// SampleRange copies its points on construction, but the list of ranges passed here is
            /// stored as given.
            /// </summary>
            public void SetChains(List<SampleRange> value) => chains = value;
            public void SetOutlines(List<SampleRange> value) => outlines = value;
            public void SetSampleLists(List<List<double>> value) => sampleLists = value;
            public void SetFillRatioRanges(List<List<double>> value) => fillRatioRanges = value;
            public void SetDiameterRanges(List<List<double>> value) => diameterRanges = value;
            public void SetFirstRanges(List<List<double>> value) => firstRanges = value;
            public void SetSecondRanges(List<List<double>> value) => secondRanges = value;
            public void SetThirdRanges(List<List<double>> value) => thirdRanges = value;
            public void SetFourthRanges(List<List<double>> value) => fourthRanges = value;
        }

        /// <summary>
        /// Public int fields start at 0, so a field left unset reads as index 0 and cannot be told
        /// apart from a real 0.
        /// </summary>
        public class RingMatch
        {
            public int FirstGroup;
            public int SecondGroup;
            public int FirstTag;
            public int SecondTag;
            public int FirstOutline;
            public int SecondOutline;
            /// <summary>
            /// Occluder and OccluderIndex are separate fields, each set on its own.
            /// </summary>
            public int Occluder;
            public int OccluderIndex;
        }

        /// <summary>
        /// Same rule as RingMatch: an unset field reads as 0.
        /// </summary>
        public class FlipCandidate
        {
            public int FirstGroup;
            public int SecondGroup;
            public int FirstLayer;
            public int SecondLayer;
            public int FirstItem;
            public int SecondItem;
            public int UpperCell;
            public int LowerCell;
        }

        public class RingSet
        {
            /// <summary>
            /// Precedence and ReducedPrecedence start null, while the two lists below exist from
            /// construction, so Add works on them at once.
            /// </summary>
            public List<HashSet<int>> Precedence;
            /// <summary>Precedence per group, with every mutual pair reduced to one direction.</summary>
            public List<HashSet<int>> ReducedPrecedence;
            /// <summary>
            /// Each int[] stands for one pair; the list starts empty.
            /// </summary>
            public List<int[]> MutualPairs = new List<int[]>();
            public List<FlipCandidate> FlipCandidates = new List<FlipCandidate>();
        }

        /// <summary>A segment from Start to End.</summary>
        public struct Measure
        {
            /// <summary>
            /// Measure is a struct, so assignment copies Start and End; a default Measure has both
            /// points at their default.
            /// </summary>
            public Point3d Start;
            public Point3d End;

            public Measure(Point3d start, Point3d end)
            {
                Start = start;
                End = end;
            }

            /// <summary>
            /// Not normalised: from (1, 1, 0) to (4, 5, 0) it gives (3, 4, 0), the full offset from
            /// Start to End.
            /// </summary>
            public Vector3d Direction() => End - Start;

            /// <summary>
            /// Uses the same two points as Direction, with the distance Point3d.DistanceTo reports.
            /// </summary>
            public double Length() => Start.DistanceTo(End);
        }

        /// <summary>A growable list of points.</summary>
        public class SampleRange
        {
            /// <summary>
            /// readonly fixes the list reference, not its contents; Add still grows the list.
            /// </summary>
            private readonly List<Point3d> points;

            public SampleRange()
            {
                points = new List<Point3d>();
            }

            /// <summary>
            /// Copies the list, so later changes to the caller's list do not reach the range and
            /// Add here does not reach the caller's list; a null argument makes the List
            /// constructor throw ArgumentNullException.
            /// </summary>
            public SampleRange(List<Point3d> points)
            {
                this.points = new List<Point3d>(points);
            }

            /// <summary>
            /// A method returning the list's count, so callers write Count() with parentheses.
            /// </summary>
            public int Count() => points.Count;

            /// <summary>
            /// An index outside the range makes the list throw ArgumentOutOfRangeException.
            /// </summary>
            public Point3d GetPoint(int index) => points[index];

            /// <summary>
            /// Appends at the end, so indices already read through GetPoint stay valid as the range
            /// grows.
            /// </summary>
            public void Add(Point3d point) => points.Add(point);
        }
    }
}
