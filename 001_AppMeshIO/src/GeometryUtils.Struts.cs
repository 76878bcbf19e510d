using System;
using System.Collections.Generic;
using System.Linq;
using Encodings;
using g4;

namespace App.MeshIO;

public static partial class GeometryUtils
{
    private sealed class IndexPairBuilder
    {
        public int StartIndex;
        public int EndIndex;
        internal SentinelPair<int, int> FindStartPair(List<int> endpointIds, int position) => throw new NotImplementedException();
        internal SentinelPair<int, int> FindEndPair(List<int> endpointIds, int position) => throw new NotImplementedException();
    }

    private sealed partial class WeightSet
    {
        internal List<Point3d> GetSampleRange(GraphModel.SampleRange outline) => throw new NotImplementedException();
        internal List<double> AppendSamples(List<Point3d> samples) => throw new NotImplementedException();
    }
}
