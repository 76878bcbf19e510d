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

        /// <summary>
        /// Pairs the position with the slot (0 or 1) of StartIndex in endpointIds; the slot is −1
        /// when the segment at that position does not touch StartIndex. The segment's own
        /// position matches too.
        /// </summary>
        internal SentinelPair<int, int> FindStartPair(List<int> endpointIds, int position) => new SentinelPair<int, int>(position, endpointIds.IndexOf(StartIndex));

        internal SentinelPair<int, int> FindEndPair(List<int> endpointIds, int position) => new SentinelPair<int, int>(position, endpointIds.IndexOf(EndIndex));
    }

    private sealed partial class WeightSet
    {
        internal List<Point3d> GetSampleRange(GraphModel.SampleRange outline) => Enumerable.Range(0, outline.Count()).Select(outline.GetPoint).ToList();

        /// <summary>
        /// Takes one entry of Values per sample, starting at Count, and moves Count past them.
        /// </summary>
        internal List<double> AppendSamples(List<Point3d> samples)
        {
            List<double> range = Values.GetRange(Count, samples.Count);
            Count += samples.Count;
            return range;
        }
    }
}
