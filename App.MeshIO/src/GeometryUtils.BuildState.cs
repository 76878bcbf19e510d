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
        public List<List<int>> NQ;
        public List<Point3d> Nq;
        public int Nr;
        public double[] NU;
        public double[] Nu;
        public double[] Nt;
        public List<int>[] Ns;
        public List<int>[] NS;
        public List<int>[] NR;
        public List<int>[] NT;
        internal IEnumerable<double> A(int quad) => NQ[quad].Select(index => Nq[index].x);
        internal IEnumerable<double> B(int quad) => NQ[quad].Select(index => Nq[index].y);
        internal IEnumerable<double> C(int quad) => NQ[quad].Select(index => Nq[index].z);
        /// <summary>
        /// Builds a record from entry index of cell Nr's lists, keyed by the slot's z angle.
        /// </summary>
        internal EdgeRecord<int, int, int, int, int, double> A(int slot, int index)
        {
            return new EdgeRecord<int, int, int, int, int, double>(slot, NR[Nr][index], NS[Nr][index], Ns[Nr][index], NT[Nr][index], Nt[slot]);
        }
        /// <summary>
        /// Folds the x angle onto its distance from 0 or 180 degrees; d does the same for y.
        /// </summary>
        internal double D(int slot) => Math.Min(Math.Abs(NU[slot]), Math.Abs(180d - NU[slot]));
        internal double d(int slot) => Math.Min(Math.Abs(Nu[slot]), Math.Abs(180d - Nu[slot]));
    }
}
