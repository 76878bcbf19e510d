using System.Collections.Generic;
using g4;

namespace App.MeshIO
{
    /// <summary>
    /// The hexahedral cell mesh and the grid of cells built on it. Each value is stored once; the
    /// short getter and setter names are the spellings the pipeline calls, and a getter does not
    /// always share its letter with the setter that fills it.
    /// </summary>
    public static class GraphModel
    {
        /// <summary>
        /// Which side face a strip walks toward. Each compass name is an alias of one short name.
        /// </summary>
        public enum Orientation
        {
            jf = 0, South = jf,
            jG = 1, West = jG,
            jg = 2, East = jg,
            jH = 3, North = jH
        }

        /// <summary>
        /// Groups (layers) of strips of cells, and the grids that the refinement steps place the
        /// cells in.
        /// </summary>
        public class Graph
        {
            private int groupCount;
            private int[] cellGroup;
            private int[] cellStrip;
            private int[] cellPosition;
            private List<List<List<int>>> layers;
            private int[][] cellCorners;
            private List<List<List<int>>> refinedGrid;
            private int[] childLayer;
            private int[] childRow;
            private int[] childColumn;
            private List<List<List<int>>> cubeGrid;
            private int[] cubeLayer;
            private int[] cubeRow;
            private int[] cubeColumn;
            private List<int> childPointIds;

            public int A() => groupCount;
            public int[] vy() => cellGroup;
            public int[] B() => cellStrip;
            public int[] b() => cellPosition;
            public List<List<List<int>>> F() => layers;
            public List<List<List<int>>> GetLayers() => layers;
            public int[][] g() => cellCorners;
            public List<List<List<int>>> f() => refinedGrid;
            public int[] C() => childLayer;
            public int[] c() => childRow;
            public int[] D() => childColumn;
            public List<List<List<int>>> G() => cubeGrid;
            public int[] d() => cubeLayer;
            public int[] E() => cubeRow;
            public int[] e() => cubeColumn;
            public List<int> H() => childPointIds;

            public void SetCount(int value) => groupCount = value;
            public void A(int value) => groupCount = value;
            public void SetGroups(int[] value) => cellGroup = value;
            public void A(int[] value) => cellGroup = value;
            public void SetOrder(int[] value) => cellStrip = value;
            public void vy(int[] value) => cellStrip = value;
            public void SetFlipOrder(int[] value) => cellPosition = value;
            public void SetLayers(List<List<List<int>>> value) => layers = value;
            public void A(List<List<List<int>>> value) => layers = value;
            public void SetCorners(int[][] value) => cellCorners = value;
            public void vy(List<List<List<int>>> value) => refinedGrid = value;
            public void b(int[] value) => childLayer = value;
            public void C(int[] value) => childRow = value;
            public void c(int[] value) => childColumn = value;
            public void B(List<List<List<int>>> value) => cubeGrid = value;
            public void D(int[] value) => cubeLayer = value;
            public void d(int[] value) => cubeRow = value;
            public void E(int[] value) => cubeColumn = value;
            public void A(List<int> value) => childPointIds = value;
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
            private List<List<int>> inputQuads;
            private List<List<int>> inputCellQuadSlots;
            private List<List<int>> faces;
            private List<List<int>> cellFaces;
            private List<Point3d> points;
            private int[] cellOrder;
            private int[] cellOrderInverse;
            private int[] inputPointToPoint;
            private int[] inputQuadToFace;

            // Per-cell split lists (PairQuadsByNormalAngle or ComputeQuadEdgeSplits): one entry
            // per accepted z pair of a cell.
            private List<int>[] zUpSlots;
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
            private double[,] cellCentroids;
            private int[] pairFlags;

            // Per-cell choice of Traverse.
            private int[] topSlot;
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
            private Dictionary<int, List<int>> links;

            // Cube cells (BuildCubeCells); the target faces are set by the caller.
            private int[] targetFaces;
            private int[] cubeCodes;
            private List<Point3d> cubeCorners;
            private List<int> cubeCornerIds;
            private int solidCount;
            private int addedCount;
            private int cellCount;

            /// <summary>Per grown cube cell, the child cell it grew from.</summary>
            public List<int> JN;
            /// <summary>Per child cell, the cube cells grown from it.</summary>
            public List<List<int>> Jn;

            // Struts (Generate).
            private List<SampleRange> chains;
            private List<SampleRange> outlines;
            private List<List<double>> sampleLists;
            private List<List<double>> fillRatioRanges;
            /// <summary>Per outline, the tag values of its segments.</summary>
            public List<List<double>> JI;
            private List<List<double>> diameterRanges;
            private List<List<double>> firstRanges;
            private List<List<double>> secondRanges;
            private List<List<double>> thirdRanges;
            private List<List<double>> fourthRanges;

            public List<Point3d> o() => inputPoints;
            public List<List<int>> n() => inputQuads;
            public List<List<int>> O() => inputCellQuadSlots;
            public List<List<int>> P() => faces;
            public List<List<int>> GetNodeLinks() => faces;
            public List<List<int>> p() => cellFaces;
            public List<List<int>> GetCells() => cellFaces;
            public List<Point3d> Q() => points;
            public List<Point3d> GetPoints() => points;
            public int[] V() => cellOrder;

            public List<int>[] GetNeighbours() => zUpSlots;
            public List<int>[] GetNeighbourEdges() => zDownSlots;
            public List<int>[] B() => xHighSlots;
            public List<int>[] b() => xLowSlots;
            public List<int>[] C() => yHighSlots;
            public List<int>[] c() => yLowSlots;
            public List<int>[] GetNeighbourNodes() => zUpFaces;
            public List<int>[] GetOppositeNodes() => zDownFaces;
            public int[] GetNeighbourCounts() => splitCounts;

            /// <summary>The z coordinate of each cell centre.</summary>
            public double[] g()
            {
                double[] heights = new double[cellCentroids.GetLength(0)];
                for (int i = 0; i < heights.Length; i++)
                {
                    heights[i] = cellCentroids[i, 2];
                }
                return heights;
            }

            public int[] M() => topFace;
            public int[] m() => bottomFace;
            public int[] K() => faceA;
            public int[] k() => faceB;
            public int[] L() => faceC;
            public int[] l() => faceD;

            public List<List<int>> R() => childCellFaces;
            public List<List<int>> q() => childFaces;
            public List<Point3d> r() => childPoints;
            public List<Point3d> w() => childRawPoints;
            public int[] S() => childOctants;

            public int[] u() => targetFaces;
            public int[] s() => cubeCodes;
            public List<Point3d> X() => cubeCorners;
            public List<int> x() => cubeCornerIds;
            public int Y() => solidCount;
            public int y() => addedCount;
            public int Z() => cellCount;

            public void vx(List<Point3d> value) => inputPoints = value;
            public void vx(List<List<int>> value) => inputQuads = value;
            public void a(List<List<int>> value) => inputCellQuadSlots = value;
            public void B(List<List<int>> value) => faces = value;
            public void b(List<List<int>> value) => cellFaces = value;
            public void a(List<Point3d> value) => points = value;
            public void K(int[] value) => cellOrder = value;
            public void k(int[] value) => cellOrderInverse = value;
            public void L(int[] value) => inputPointToPoint = value;
            public void l(int[] value) => inputQuadToFace = value;

            public void vx(List<int>[] value) => zUpSlots = value;
            public void a(List<int>[] value) => zDownSlots = value;
            public void B(List<int>[] value) => xHighSlots = value;
            public void b(List<int>[] value) => xLowSlots = value;
            public void C(List<int>[] value) => yHighSlots = value;
            public void c(List<int>[] value) => yLowSlots = value;
            public void D(List<int>[] value) => zUpFaces = value;
            public void d(List<int>[] value) => zDownFaces = value;
            public void E(List<int>[] value) => xHighFaces = value;
            public void e(List<int>[] value) => xLowFaces = value;
            public void F(List<int>[] value) => yHighFaces = value;
            public void f(List<int>[] value) => yLowFaces = value;
            public void vx(int[] value) => splitCounts = value;
            public void vx(double[,] value) => cellCentroids = value;
            public void g(int[] value) => pairFlags = value;

            public void SetNeighbours(int[] value) => topSlot = value;
            public void SetNeighbourEdges(int[] value) => bottomSlot = value;
            public void SetSlotsA(int[] value) => slotA = value;
            public void SetSlotsB(int[] value) => slotB = value;
            public void SetSlotsC(int[] value) => slotC = value;
            public void SetSlotsD(int[] value) => slotD = value;
            public void SetNodes(int[] value) => topFace = value;
            public void SetOppositeNodes(int[] value) => bottomFace = value;
            public void SetCornersA(int[] value) => faceA = value;
            public void SetCornersB(int[] value) => faceB = value;
            public void SetCornersC(int[] value) => faceC = value;
            public void SetCornersD(int[] value) => faceD = value;

            public void c(List<List<int>> value) => childCellFaces = value;
            public void C(List<List<int>> value) => childFaces = value;
            public void B(List<Point3d> value) => childPoints = value;
            public void b(List<Point3d> value) => childRawPoints = value;
            public void H(int[] value) => childOctants = value;
            public void i(int[] value) => childSharedFaces = value;
            public void vx(Dictionary<int, List<int>> value) => links = value;

            /// <summary>
            /// The child faces on which BuildCubeCells grows one cube cell each; an empty array
            /// when there are none.
            /// </summary>
            public void SetTargetFaces(int[] value) => targetFaces = value;
            public void h(int[] value) => cubeCodes = value;
            public void C(List<Point3d> value) => cubeCorners = value;
            public void vx(List<int> value) => cubeCornerIds = value;
            public void vx(int value) => solidCount = value;
            public void a(int value) => addedCount = value;
            public void B(int value) => cellCount = value;

            public void a(List<SampleRange> value) => chains = value;
            public void vx(List<SampleRange> value) => outlines = value;
            public void vx(List<List<double>> value) => sampleLists = value;
            public void a(List<List<double>> value) => fillRatioRanges = value;
            public void B(List<List<double>> value) => diameterRanges = value;
            public void b(List<List<double>> value) => firstRanges = value;
            public void C(List<List<double>> value) => secondRanges = value;
            public void c(List<List<double>> value) => thirdRanges = value;
            public void D(List<List<double>> value) => fourthRanges = value;
        }

        public class RingMatch
        {
            public int Jv;
            public int JW;
            public int Jw;
            public int JX;
            public int Jx;
            public int JY;
            public int Jy;
            public int JZ;
        }

        public class FlipCandidate
        {
            public int Jz;
            public int jA;
            public int ja;
            public int jB;
            public int jb;
            public int jC;
            public int jc;
            public int jD;
        }

        public class RingSet
        {
            public List<HashSet<int>> jd;
            /// <summary>Precedence per group, with every mutual pair reduced to one direction.</summary>
            public List<HashSet<int>> jF;
            public List<int[]> jE = new List<int[]>();
            public List<FlipCandidate> je = new List<FlipCandidate>();
        }

        /// <summary>A segment from jI to ji.</summary>
        public struct Measure
        {
            public Point3d jI;
            public Point3d ji;

            public Measure(Point3d start, Point3d end)
            {
                jI = start;
                ji = end;
            }

            public Vector3d A() => ji - jI;

            public double a() => jI.DistanceTo(ji);
        }

        /// <summary>A growable list of points.</summary>
        public class SampleRange
        {
            private readonly List<Point3d> points;

            public SampleRange()
            {
                points = new List<Point3d>();
            }

            public SampleRange(List<Point3d> points)
            {
                this.points = new List<Point3d>(points);
            }

            public int A() => points.Count;

            public Point3d A(int index) => points[index];

            public void A(Point3d point) => points.Add(point);
        }
    }
}
