using System;
using System.Collections.Generic;
using System.Linq;
using Encodings;
using g4;

namespace App.MeshIO;

public static partial class GeometryUtils
{
    private sealed class MeshBuildState
    {
        public int Precision;
        public List<Point3d> Points;
        public List<List<int>> Groups;
        public List<List<int>> Neighbours;
        public List<int> Ranks;
        internal List<double> RoundValues(List<double> values) => values.Select(value => Math.Round(value, Precision)).ToList();
        /// <summary>
        /// The rounded z values of the group's points, so a cell's average over its faces is its
        /// height.
        /// </summary>
        internal List<double> RoundValues(List<int> group) => group.Select(index => Math.Round(Points[index].z, Precision)).ToList();
        internal Point3d RoundPointValue(Point3d point) => new Point3d(Math.Round(point.x, Precision), Math.Round(point.y, Precision), Math.Round(point.z, Precision));
        internal int GetRankAt(int index) => Ranks[index];
        internal List<int> GetGroupAt(int index) => Groups[index];
        internal List<int> GetNeighboursAt(int index) => Neighbours[index];
    }

    private sealed class SplitState
    {
        public List<List<int>> QuadVertexIndices;
        public List<Point3d> Points;
        public int CellIndex;
        public double[] SlotXAngles;
        public double[] SlotYAngles;
        public double[] SlotZAngles;
        public List<int>[] DownQuads;
        public List<int>[] DownSlots;
        public List<int>[] UpQuads;
        public List<int>[] RealPairFlags;
        internal IEnumerable<double> QuadVertexXValues(int quad) => QuadVertexIndices[quad].Select(index => Points[index].x);
        internal IEnumerable<double> QuadVertexYValues(int quad) => QuadVertexIndices[quad].Select(index => Points[index].y);
        internal IEnumerable<double> QuadVertexZValues(int quad) => QuadVertexIndices[quad].Select(index => Points[index].z);
        /// <summary>
        /// Builds a record from entry index of cell CellIndex's lists, keyed by the slot's z angle.
        /// </summary>
        internal EdgeRecord<int, int, int, int, int, double> MakePairRecord(int slot, int index)
        {
            return new EdgeRecord<int, int, int, int, int, double>(slot, UpQuads[CellIndex][index], DownSlots[CellIndex][index], DownQuads[CellIndex][index], RealPairFlags[CellIndex][index], SlotZAngles[slot]);
        }
        /// <summary>
        /// Folds the x angle onto its distance from 0 or 180 degrees; d does the same for y.
        /// </summary>
        internal double FoldedXAngle(int slot) => Math.Min(Math.Abs(SlotXAngles[slot]), Math.Abs(180d - SlotXAngles[slot]));
        internal double FoldedYAngle(int slot) => Math.Min(Math.Abs(SlotYAngles[slot]), Math.Abs(180d - SlotYAngles[slot]));
    }
}
