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
        internal List<double> RoundValues(List<double> values) => throw new NotImplementedException();
        internal List<double> RoundValues(List<int> group) => throw new NotImplementedException();
        internal Point3d RoundPointValue(Point3d point) => throw new NotImplementedException();
        internal int GetRankAt(int index) => throw new NotImplementedException();
        internal List<int> GetGroupAt(int index) => throw new NotImplementedException();
        internal List<int> GetNeighboursAt(int index) => throw new NotImplementedException();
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
        internal IEnumerable<double> A(int quad) => throw new NotImplementedException();
        internal IEnumerable<double> B(int quad) => throw new NotImplementedException();
        internal IEnumerable<double> C(int quad) => throw new NotImplementedException();
        internal EdgeRecord<int, int, int, int, int, double> A(int slot, int index) => throw new NotImplementedException();
        internal double D(int slot) => throw new NotImplementedException();
        internal double d(int slot) => throw new NotImplementedException();
    }
}
