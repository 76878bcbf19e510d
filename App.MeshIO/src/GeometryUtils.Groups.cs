/*
 * Declares the records that bundle mesh data and the small holders that carry state into LINQ
 * calls. Each holder keeps in public fields the values its methods read, so a method group bound
 * to one instance works as a predicate or projection with that state fixed; the fields must be set
 * before the method is passed on. IndexMap and AdjacencyData resolve an index or tag through
 * parallel arrays into a level, weight, cost, vertex, group or component, which needs every array
 * filled over the same range. The other holders test list membership, intersect lists with a
 * reference list, or test XY box overlap.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Encodings;
using g4;

namespace App.MeshIO;

public static partial class GeometryUtils
{
    /// <summary>
    /// A struct, so assignment copies it, but its arrays and the two GraphModel references stay
    /// shared by every copy.
    /// </summary>
    private struct SegmentData
    {
        public GraphModel.Orientation Source;
        public GraphModel.Adjacency Adjacency;
        public int[] IndexA;
        public int[] IndexB;
        public int[] IndexC;
        public int[] IndexD;
        public int[] IndexE;
    }

    /// <summary>
    /// Copies of this struct share Layers, Faces, Cells and Positions, so a change to one of those
    /// lists shows through every copy; Area alone is copied by value.
    /// </summary>
    private struct MeshData
    {
        public GraphModel.Adjacency Topology;
        public List<List<List<int>>> Layers;
        public List<List<int>> Faces;
        public List<List<int>> Cells;
        public List<Point3d> Positions;
        public double Area;
    }

    /// <summary>
    /// Groups is reached in two steps through FirstGroupIndex or SecondGroupIndex: with
    /// FirstGroupIndex[4] = 2, GetFirstGroup(4) yields Groups[2]. Each Alt method returns the same
    /// value as its partner.
    /// </summary>
    private sealed class IndexMap
    {
        public List<List<int>> Groups;
        public int[] FirstLevel;
        public int[] SecondLevel;
        public int[] ThirdLevel;
        public int[] FourthLevel;
        public int[] FirstGroupIndex;
        public int[] SecondGroupIndex;
        internal int GetFirstGroupIndex(int index) => FirstGroupIndex[index];
        internal int GetFirstGroupIndexAlt(int index) => FirstGroupIndex[index];
        internal int GetSecondGroupIndex(int index) => SecondGroupIndex[index];
        internal int GetSecondGroupIndexAlt(int index) => SecondGroupIndex[index];
        /// <summary>
        /// Returns the stored group itself as a sequence, not a copy.
        /// </summary>
        internal IEnumerable<int> GetFirstGroup(int index) => Groups[FirstGroupIndex[index]];
        internal IEnumerable<int> GetFirstGroupAlt(int index) => Groups[FirstGroupIndex[index]];
        internal IEnumerable<int> GetSecondGroup(int index) => Groups[SecondGroupIndex[index]];
        internal IEnumerable<int> GetSecondGroupAlt(int index) => Groups[SecondGroupIndex[index]];
        internal int GetFirstLevel(int index) => FirstLevel[index];
        internal int GetSecondLevel(int index) => SecondLevel[index];
        internal int GetThirdLevel(int index) => ThirdLevel[index];
        internal int GetFourthLevel(int index) => FourthLevel[index];
        internal int GetFirstLevelAlt(int index) => FirstLevel[index];
        internal int GetSecondLevelAlt(int index) => SecondLevel[index];
        internal int GetThirdLevelAlt(int index) => ThirdLevel[index];
        internal int GetFourthLevelAlt(int index) => FourthLevel[index];
    }

    private sealed class ListIntersector
    {
        public List<int> ReferenceIndices;
        /// <summary>
        /// Intersect keeps the distinct members of component that occur in the reference, in
        /// component's order; component [5, 3, 5, 8] with reference [8, 5] gives [5, 8]. The (list,
        /// index) signature fits the indexed Select, so the tuple's first item is the component's
        /// position.
        /// </summary>
        internal (int, List<int>) IntersectWithReference(List<int> component, int index) => (index, component.Intersect(ReferenceIndices).ToList());
    }

    /// <summary>
    /// Contains scans the whole list, so each test is linear in the list's length.
    /// </summary>
    private sealed class ContainsFilter
    {
        public int FirstValue;
        public int SecondValue;
        internal bool ContainsFirst(List<int> list) => list.Contains(FirstValue);
        internal bool ContainsSecond(List<int> list) => list.Contains(SecondValue);
    }

    /// <summary>
    /// Each getter indexes one of the parallel arrays by tag; the component getters go two steps,
    /// Components[FirstVertices[tag]] or Components[SecondVertices[tag]], and every B getter
    /// returns what its partner returns.
    /// </summary>
    private sealed class AdjacencyData
    {
        /// <summary>
        /// Indexed by the ids HasCommonNeighbour receives; for sets {1, 2, 3} and {2, 3, 4} it
        /// returns true with allowed {3} and false with allowed {1}.
        /// </summary>
        public List<HashSet<int>> AdjacencySets;
        public List<List<int>> Components;
        public int[] FirstCosts;
        public int[] SecondCosts;
        public int[] FirstWeights;
        public int[] SecondWeights;
        public int[] FirstVertices;
        public int[] SecondVertices;
        internal int GetFirstVertex(int tag) => FirstVertices[tag];
        internal int GetFirstVertexB(int tag) => FirstVertices[tag];
        internal int GetSecondVertex(int tag) => SecondVertices[tag];
        internal int GetSecondVertexB(int tag) => SecondVertices[tag];
        internal IEnumerable<int> GetComponentOfFirst(int tag) => Components[FirstVertices[tag]];
        internal IEnumerable<int> GetComponentOfFirstB(int tag) => Components[FirstVertices[tag]];
        internal IEnumerable<int> GetComponentOfSecond(int tag) => Components[SecondVertices[tag]];
        internal IEnumerable<int> GetComponentOfSecondB(int tag) => Components[SecondVertices[tag]];
        internal int GetFirstWeight(int tag) => FirstWeights[tag];
        internal int GetSecondWeight(int tag) => SecondWeights[tag];
        internal int GetFirstCost(int tag) => FirstCosts[tag];
        internal int GetSecondCost(int tag) => SecondCosts[tag];
        internal int GetFirstWeightB(int tag) => FirstWeights[tag];
        internal int GetSecondWeightB(int tag) => SecondWeights[tag];
        internal int GetFirstCostB(int tag) => FirstCosts[tag];
        internal int GetSecondCostB(int tag) => SecondCosts[tag];
        /// <summary>
        /// True when some group of allowed lies in the adjacency sets of both first and second.
        /// </summary>
        internal bool HasCommonNeighbour(int first, int second, HashSet<int> allowed) => AdjacencySets[first].Intersect(AdjacencySets[second]).Any(allowed.Contains);
    }

    private sealed class PairFilter
    {
        public HashSet<int> AllowedIds;
        /// <summary>
        /// Both array entries must be allowed; an array shorter than two throws
        /// IndexOutOfRangeException.
        /// </summary>
        internal bool ContainsBothIds(int[] pair) => AllowedIds.Contains(pair[0]) && AllowedIds.Contains(pair[1]);
    }

    private sealed class IntersectionBuilder
    {
        public List<int> ReferenceItems;
        /// <summary>
        /// Same intersection rule, order and tuple shape as ListIntersector.IntersectWithReference.
        /// </summary>
        internal (int, List<int>) BuildIntersection(List<int> component, int index) => (index, component.Intersect(ReferenceItems).ToList());
    }

    private sealed class NeighbourChecker
    {
        /// <summary>
        /// Both ids start at 0, so a checker whose ids were never set tests for 0.
        /// </summary>
        public int PrimaryId;
        public int SecondaryId;
        internal bool ContainsPrimary(List<int> list) => list.Contains(PrimaryId);
        internal bool ContainsSecondary(List<int> list) => list.Contains(SecondaryId);
    }

    private sealed partial class BoxOverlapTester
    {
        public GraphModel.Adjacency Source;
        public List<List<int>> Adjacency;
        public List<List<int>> FaceVertices;
        public List<Point3d> Vertices;
        public double Tolerance;
        /// <summary>
        /// BoxesOverlap reads Item1 and Item2 as the low and high ends on x, and Item3 and Item4 on
        /// y.
        /// </summary>
        public (double, double, double, double, double, double)[] Boxes;
        /// <summary>
        /// Returns the vertex index list stored for face index.
        /// </summary>
        internal IEnumerable<int> GetNeighbours(int index) => FaceVertices[index];
        internal Point3d GetVertex(int index) => Vertices[index];
        /// <summary>
        /// XY overlap of the two boxes, with Tolerance as slack, so boxes that only touch count.
        /// </summary>
        internal bool BoxesOverlap(int first, int second)
        {
            // Each axis needs both inequalities: x ranges [0, 1] and [1.05, 2] pass with Tolerance
            // 0.1, since 1.05 <= 1 + 0.1, and fail with Tolerance 0.
            return Boxes[first].Item1 <= Boxes[second].Item2 + Tolerance
                && Boxes[second].Item1 <= Boxes[first].Item2 + Tolerance
                && Boxes[first].Item3 <= Boxes[second].Item4 + Tolerance
                && Boxes[second].Item3 <= Boxes[first].Item4 + Tolerance;
        }
    }
}
