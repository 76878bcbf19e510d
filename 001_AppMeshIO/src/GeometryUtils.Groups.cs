using System;
using System.Collections.Generic;
using System.Linq;
using Encodings;
using g4;

namespace App.MeshIO;

public static partial class GeometryUtils
{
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

    private struct MeshData
    {
        public GraphModel.Adjacency Topology;
        public List<List<List<int>>> Layers;
        public List<List<int>> Faces;
        public List<List<int>> Cells;
        public List<Point3d> Positions;
        public double Area;
    }

    private sealed class IndexMap
    {
        public List<List<int>> Groups;
        public int[] FirstLevel;
        public int[] SecondLevel;
        public int[] ThirdLevel;
        public int[] FourthLevel;
        public int[] FirstGroupIndex;
        public int[] SecondGroupIndex;
        internal int GetFirstGroupIndex(int index) => throw new NotImplementedException();
        internal int GetFirstGroupIndexAlt(int index) => throw new NotImplementedException();
        internal int GetSecondGroupIndex(int index) => throw new NotImplementedException();
        internal int GetSecondGroupIndexAlt(int index) => throw new NotImplementedException();
        internal IEnumerable<int> GetFirstGroup(int index) => throw new NotImplementedException();
        internal IEnumerable<int> GetFirstGroupAlt(int index) => throw new NotImplementedException();
        internal IEnumerable<int> GetSecondGroup(int index) => throw new NotImplementedException();
        internal IEnumerable<int> GetSecondGroupAlt(int index) => throw new NotImplementedException();
        internal int GetFirstLevel(int index) => throw new NotImplementedException();
        internal int GetSecondLevel(int index) => throw new NotImplementedException();
        internal int GetThirdLevel(int index) => throw new NotImplementedException();
        internal int GetFourthLevel(int index) => throw new NotImplementedException();
        internal int GetFirstLevelAlt(int index) => throw new NotImplementedException();
        internal int GetSecondLevelAlt(int index) => throw new NotImplementedException();
        internal int GetThirdLevelAlt(int index) => throw new NotImplementedException();
        internal int GetFourthLevelAlt(int index) => throw new NotImplementedException();
    }

    private sealed class ListIntersector
    {
        public List<int> ReferenceIndices;
        internal (int, List<int>) IntersectWithReference(List<int> component, int index) => throw new NotImplementedException();
    }

    private sealed class ContainsFilter
    {
        public int FirstValue;
        public int SecondValue;
        internal bool ContainsFirst(List<int> list) => throw new NotImplementedException();
        internal bool ContainsSecond(List<int> list) => throw new NotImplementedException();
    }

    private sealed class AdjacencyData
    {
        public List<HashSet<int>> AdjacencySets;
        public List<List<int>> Components;
        public int[] FirstCosts;
        public int[] SecondCosts;
        public int[] FirstWeights;
        public int[] SecondWeights;
        public int[] FirstVertices;
        public int[] SecondVertices;
        internal int GetFirstVertex(int tag) => throw new NotImplementedException();
        internal int GetFirstVertexB(int tag) => throw new NotImplementedException();
        internal int GetSecondVertex(int tag) => throw new NotImplementedException();
        internal int GetSecondVertexB(int tag) => throw new NotImplementedException();
        internal IEnumerable<int> GetComponentOfFirst(int tag) => throw new NotImplementedException();
        internal IEnumerable<int> GetComponentOfFirstB(int tag) => throw new NotImplementedException();
        internal IEnumerable<int> GetComponentOfSecond(int tag) => throw new NotImplementedException();
        internal IEnumerable<int> GetComponentOfSecondB(int tag) => throw new NotImplementedException();
        internal int GetFirstWeight(int tag) => throw new NotImplementedException();
        internal int GetSecondWeight(int tag) => throw new NotImplementedException();
        internal int GetFirstCost(int tag) => throw new NotImplementedException();
        internal int GetSecondCost(int tag) => throw new NotImplementedException();
        internal int GetFirstWeightB(int tag) => throw new NotImplementedException();
        internal int GetSecondWeightB(int tag) => throw new NotImplementedException();
        internal int GetFirstCostB(int tag) => throw new NotImplementedException();
        internal int GetSecondCostB(int tag) => throw new NotImplementedException();
        internal bool HasCommonNeighbour(int first, int second, HashSet<int> allowed) => throw new NotImplementedException();
    }

    private sealed class PairFilter
    {
        public HashSet<int> AllowedIds;
        internal bool ContainsBothIds(int[] pair) => throw new NotImplementedException();
    }

    private sealed class IntersectionBuilder
    {
        public List<int> ReferenceItems;
        internal (int, List<int>) BuildIntersection(List<int> component, int index) => throw new NotImplementedException();
    }

    private sealed class NeighbourChecker
    {
        public int PrimaryId;
        public int SecondaryId;
        internal bool ContainsPrimary(List<int> list) => throw new NotImplementedException();
        internal bool ContainsSecondary(List<int> list) => throw new NotImplementedException();
    }

    private sealed partial class BoxOverlapTester
    {
        public GraphModel.Adjacency Source;
        public List<List<int>> Adjacency;
        public List<List<int>> FaceVertices;
        public List<Point3d> Vertices;
        public double Tolerance;
        public (double, double, double, double, double, double)[] Boxes;
        internal IEnumerable<int> GetNeighbours(int index) => throw new NotImplementedException();
        internal Point3d GetVertex(int index) => throw new NotImplementedException();
        internal bool BoxesOverlap(int first, int second) => throw new NotImplementedException();
    }
}
