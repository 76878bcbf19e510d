/*
 * Keeps the small projections, predicates and factories that LINQ calls can take as method groups,
 * all on one shared object. The class has no fields besides the static Instance, and each method
 * reads only its arguments, so one instance serves every query without carrying state between
 * calls. The methods fall into sets: Point3d coordinate readers, readers for the five int fields
 * and the double angle of an EdgeRecord, factories and readers for IndexedValue and
 * DoubleValuePair, emptiness and null tests on int lists, and readers for SentinelPair. Methods in
 * different sets with the same body return the same result.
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
    /// Private to GeometryUtils, so these methods can be reached only from that class's partial
    /// files.
    /// </summary>
    private sealed class DelegateCache
    {
        /// <summary>
        /// Created once, when the type is first used; because no other field exists, sharing it
        /// passes nothing from one query to the next.
        /// </summary>
        public static readonly DelegateCache Instance = new DelegateCache();

        // GeometryUtils.cs (BuildQuadMesh / PairQuadsByNormalAngle)
        internal List<double> PointCoordinateList(Point3d point) => new List<double> { point.x, point.y, point.z };
        /// <summary>
        /// Builds a new ascending list and leaves the face as given, so faces naming the same
        /// vertices in another order, such as [7, 2, 5] and [5, 7, 2], both yield [2, 5, 7] and
        /// compare equal element by element.
        /// </summary>
        internal List<int> SortedFaceIndices(List<int> face) => face.OrderBy(index => index).ToList();
        /// <summary>
        /// Returns the same list typed as a sequence, with no copy, so SelectMany over groups
        /// yields their indices in stored order.
        /// </summary>
        internal IEnumerable<int> CellGroupAsSequence(List<int> group) => group;
        /// <summary>
        /// The (value, index) order fits LINQ's indexed Select, so index is the value's position in
        /// the source; after the pairs are sorted by CellAverageValue, CellAverageIndex still
        /// recovers which cell each average came from.
        /// </summary>
        internal DoubleValuePair<double, int> MakeCellAveragePair(double value, int index) => new DoubleValuePair<double, int>(value, index);
        internal double CellAverageValue(DoubleValuePair<double, int> pair) => pair.GetValue();
        internal int CellAverageIndex(DoubleValuePair<double, int> pair) => pair.GetIndex();
        /// <summary>
        /// Three plain coordinate readers, usable as Min or Max selectors over a cell's corner
        /// points.
        /// </summary>
        internal double PairingCornerX(Point3d point) => point.x;
        internal double PairingCornerY(Point3d point) => point.y;
        internal double PairingCornerZ(Point3d point) => point.z;
        // Pair records sort on Item6, the z angle of the up slot; angles of -1 mark the slots of
        // the z pair, which the x and y filters leave out.
        internal double PairingRecordZAngle(EdgeRecord<int, int, int, int, int, double> record) => record.Item6;
        /// <summary>
        /// Item1 to Item5 hold, in order, the up slot, up quad, down slot, down quad and pair flag,
        /// as SplitState.MakePairRecord fills them.
        /// </summary>
        internal int PairingRecordUpSlot(EdgeRecord<int, int, int, int, int, double> record) => record.Item1;
        internal int PairingRecordUpQuad(EdgeRecord<int, int, int, int, int, double> record) => record.Item2;
        internal int PairingRecordDownSlot(EdgeRecord<int, int, int, int, int, double> record) => record.Item3;
        internal int PairingRecordDownQuad(EdgeRecord<int, int, int, int, int, double> record) => record.Item4;
        internal int PairingRecordPairFlag(EdgeRecord<int, int, int, int, int, double> record) => record.Item5;
        /// <summary>
        /// Shaped for the indexed Select, so the index stored with each angle is its slot number.
        /// </summary>
        internal IndexedValue<double, int> PairingXAngleEntry(double angle, int index) => new IndexedValue<double, int>(angle, index);
        /// <summary>
        /// Keeps angles of zero and above and drops the -1 marker; for angles [-1, 0, 35] the
        /// candidates are slots 1 and 2.
        /// </summary>
        internal bool PairingXAngleIsCandidate(IndexedValue<double, int> item) => item.Value >= 0d;
        /// <summary>
        /// Reads the slot back after filtering, since the filter removes entries and positions in
        /// the filtered sequence no longer match slot numbers.
        /// </summary>
        internal int PairingXCandidateSlot(IndexedValue<double, int> item) => item.Index;
        /// <summary>
        /// The y versions follow the x ones, with the same -1 rule.
        /// </summary>
        internal IndexedValue<double, int> PairingYAngleEntry(double angle, int index) => new IndexedValue<double, int>(angle, index);
        internal bool PairingYAngleIsCandidate(IndexedValue<double, int> item) => item.Value >= 0d;
        internal int PairingYCandidateSlot(IndexedValue<double, int> item) => item.Index;

        // GeometryUtils.QuadEdgeSplits.cs (ComputeQuadEdgeSplits)
        internal double SplitCornerX(Point3d point) => point.x;
        internal double SplitCornerY(Point3d point) => point.y;
        internal double SplitCornerZ(Point3d point) => point.z;
        /// <summary>
        /// The Split readers take the same EdgeRecord fields, in the same order, as the Pairing
        /// readers above.
        /// </summary>
        internal double SplitRecordZAngle(EdgeRecord<int, int, int, int, int, double> record) => record.Item6;
        internal int SplitRecordUpSlot(EdgeRecord<int, int, int, int, int, double> record) => record.Item1;
        internal int SplitRecordUpQuad(EdgeRecord<int, int, int, int, int, double> record) => record.Item2;
        internal int SplitRecordDownSlot(EdgeRecord<int, int, int, int, int, double> record) => record.Item3;
        internal int SplitRecordDownQuad(EdgeRecord<int, int, int, int, int, double> record) => record.Item4;
        internal int SplitRecordPairFlag(EdgeRecord<int, int, int, int, int, double> record) => record.Item5;
        /// <summary>
        /// Same (angle, slot) entry and the same test that excludes -1 as the pairing x and y
        /// entries.
        /// </summary>
        internal IndexedValue<double, int> SplitXAngleEntry(double angle, int index) => new IndexedValue<double, int>(angle, index);
        internal bool SplitXAngleIsCandidate(IndexedValue<double, int> item) => item.Value >= 0d;
        internal int SplitXCandidateSlot(IndexedValue<double, int> item) => item.Index;
        internal IndexedValue<double, int> SplitYAngleEntry(double angle, int index) => new IndexedValue<double, int>(angle, index);
        internal bool SplitYAngleIsCandidate(IndexedValue<double, int> item) => item.Value >= 0d;
        internal int SplitYCandidateSlot(IndexedValue<double, int> item) => item.Index;

        // GeometryUtils.Clusters.cs (BuildClusters / FindComponents)
        internal IEnumerable<List<int>> AsEnumerable(List<List<int>> cell) => cell;
        /// <summary>
        /// Count on a null list throws NullReferenceException, so each Count test assumes the list
        /// exists.
        /// </summary>
        internal bool HasItemsAlt(List<int> list) => list.Count > 0;
        internal IEnumerable<int> AsSequenceAltB(List<int> list) => list;
        internal bool HasItemsAltB(List<int> list) => list.Count > 0;
        internal IEnumerable<int> AsSequenceAltC(List<int> list) => list;
        /// <summary>
        /// For int-valued pairs the key returned is the Value, while the HashSet overload below
        /// returns the Key; the compiler picks the overload by the pair's type, so changing the
        /// dictionary's value type changes which side becomes the group key.
        /// </summary>
        internal int GetGroupKey(KeyValuePair<int, int> pair) => pair.Value;
        internal int GetGroupKey(KeyValuePair<int, HashSet<int>> pair) => pair.Key;
        /// <summary>
        /// Returns a new set, so changing the result leaves the dictionary's own set untouched; the
        /// int overload below returns the Value itself.
        /// </summary>
        internal HashSet<int> PairValue(KeyValuePair<int, HashSet<int>> pair) => new HashSet<int>(pair.Value);
        internal int PairValue(KeyValuePair<int, int> pair) => pair.Value;
        /// <summary>
        /// These read the (index, intersection) tuples that ListIntersector and IntersectionBuilder
        /// return: keep those with a non-empty intersection, then take the index or the list.
        /// </summary>
        internal bool HasGroupItems((int, List<int>) match) => match.Item2.Count > 0;
        internal int GetPairKey((int, List<int>) match) => match.Item1;
        internal IEnumerable<int> GetPairList((int, List<int>) match) => match.Item2;
        internal IEnumerable<int> ListAsSequence(List<int> list) => list;
        /// <summary>
        /// Min throws InvalidOperationException on an empty list, so the list must first pass a
        /// Count &gt; 0 test such as ListHasItems.
        /// </summary>
        internal int ListMinimum(List<int> list) => list.Min();
        internal bool ListHasItems(List<int> list) => list.Count > 0;
        internal IEnumerable<int> ListAsEnumerable(List<int> list) => list;
        internal bool ListIsNonEmpty(List<int> list) => list.Count > 0;
        /// <summary>
        /// Lets an int sequence be passed where a projection is needed, for example as the key
        /// selector that groups equal values.
        /// </summary>
        internal int IdentityInt(int value) => value;

        // GeometryUtils.RingSets.cs (FindRingSets / CollectPairs / BuildRingMap)
        internal List<List<int>> CopyNestedListsA(List<List<int>> side) => side.Select(list => new List<int>(list)).ToList();
        internal bool ListIsNonEmptyB(List<int> list) => list.Count > 0;
        internal IEnumerable<int> ListAsSequenceB(List<int> list) => list;
        internal bool ListIsNonEmptyC(List<int> list) => list.Count > 0;
        internal IEnumerable<int> ListAsSequenceC(List<int> list) => list;
        /// <summary>
        /// Key and set copy of a dictionary entry; the copy keeps the stored set from being changed
        /// through the result.
        /// </summary>
        internal int PairKeyOfSets(KeyValuePair<int, HashSet<int>> pair) => pair.Key;
        internal HashSet<int> CloneSetOfPair(KeyValuePair<int, HashSet<int>> pair) => new HashSet<int>(pair.Value);
        /// <summary>
        /// Same tuple tests as HasGroupItems and GetPairList.
        /// </summary>
        internal bool PairHasItems((int, List<int>) group) => group.Item2.Count > 0;
        internal IEnumerable<int> GetPairListB((int, List<int>) group) => group.Item2;
        internal IEnumerable<int> ListAsSequenceD(List<int> list) => list;
        /// <summary>
        /// Throws on an empty list, like ListMinimum.
        /// </summary>
        internal int ListMinimumB(List<int> list) => list.Min();
        internal bool ListIsNonEmptyD(List<int> list) => list.Count > 0;
        internal IEnumerable<int> ListAsSequenceE(List<int> list) => list;
        internal bool ListIsNonEmptyE(List<int> list) => list.Count > 0;
        /// <summary>
        /// Each coordinate has two readers that return the same value.
        /// </summary>
        internal double PointXValue(Point3d point) => point.x;
        internal double PointXValueB(Point3d point) => point.x;
        internal double PointYValue(Point3d point) => point.y;
        internal double PointYValueB(Point3d point) => point.y;
        internal double PointZValue(Point3d point) => point.z;
        internal double PointZValueB(Point3d point) => point.z;
        /// <summary>
        /// A separate set with the same members, so a later Add or Remove on either set does not
        /// reach the other.
        /// </summary>
        internal HashSet<int> CloneSet(HashSet<int> set) => new HashSet<int>(set);

        // GeometryUtils.CubeCells.cs (BuildCubeCells)
        internal List<int> NewEmptyList(int index) => new List<int>();
        /// <summary>
        /// Ascending, as a new list; the input keeps its order.
        /// </summary>
        internal List<int> SortIntList(List<int> list) => list.OrderBy(id => id).ToList();
        internal IEnumerable<int> ListAsSequenceS(List<int> list) => list;
        /// <summary>
        /// (value, index) for the indexed Select, so ValuePairKey recovers the position of each
        /// value once the sequence is filtered.
        /// </summary>
        internal DoubleValuePair<int, int> MakeValuePair(int value, int index) => new DoubleValuePair<int, int>(value, index);
        /// <summary>
        /// Matches entries whose value is exactly 0; with values [0, 3, 0] the positions kept are 0
        /// and 2.
        /// </summary>
        internal bool ValuePairIsZero(DoubleValuePair<int, int> pair) => pair.GetValue() == 0;
        internal int ValuePairKey(DoubleValuePair<int, int> pair) => pair.GetIndex();
        /// <summary>
        /// The null tests let an array of lists with missing entries be filtered before its lists
        /// are read as sequences.
        /// </summary>
        internal bool ListIsNotNullC(List<int> list) => list != null;
        internal IEnumerable<int> ListAsSequenceT(List<int> list) => list;
        internal DoubleValuePair<int, int> MakeValuePairC(int value, int index) => new DoubleValuePair<int, int>(value, index);
        internal int ValuePairKeyC(DoubleValuePair<int, int> pair) => pair.GetIndex();
        internal bool ListIsNotNullD(List<int> list) => list != null;
        internal IEnumerable<int> ListAsSequenceU(List<int> list) => list;
        internal DoubleValuePair<int, int> MakeValuePairE(int value, int index) => new DoubleValuePair<int, int>(value, index);
        internal int ValuePairKeyE(DoubleValuePair<int, int> pair) => pair.GetIndex();
        internal bool ListIsNotNullE(List<int> list) => list != null;
        internal IEnumerable<int> ListAsSequenceV(List<int> list) => list;
        internal bool ListIsNotNullF(List<int> list) => list != null;
        internal IEnumerable<int> ListAsSequenceW(List<int> list) => list;
        internal IEnumerable<int> ListAsSequenceX(List<int> list) => list;
        internal DoubleValuePair<int, int> MakeValuePairI(int value, int index) => new DoubleValuePair<int, int>(value, index);
        internal int ValuePairKeyI(DoubleValuePair<int, int> pair) => pair.GetIndex();
        /// <summary>
        /// Copies both levels: the outer list and each row are new, so adding to or removing from a
        /// copied row leaves layer unchanged; CopyNestedListsA and CopyNestedListsD copy the same
        /// way.
        /// </summary>
        internal List<List<int>> CopyNestedListsC(List<List<int>> layer) => layer.Select(row => new List<int>(row)).ToList();
        internal bool ListIsNonEmptyF(List<int> list) => list.Count > 0;
        /// <summary>
        /// Pairs a double with its position; DoubleValuePairKey gives the double to sort by and
        /// DoubleValuePairIndex gives the original position back.
        /// </summary>
        internal DoubleValuePair<double, int> MakeDoubleValuePair(double value, int index) => new DoubleValuePair<double, int>(value, index);
        internal double DoubleValuePairKey(DoubleValuePair<double, int> pair) => pair.GetValue();
        internal int DoubleValuePairIndex(DoubleValuePair<double, int> pair) => pair.GetIndex();
        internal bool ListIsNonEmptyG(List<int> list) => list.Count > 0;
        internal List<List<int>> CopyNestedListsD(List<List<int>> layer) => layer.Select(row => new List<int>(row)).ToList();
        internal bool ListIsNonEmptyH(List<int> list) => list.Count > 0;

        // GeometryUtils.Generate.cs (Generate)
        internal double MeasureValue(GraphModel.Measure segment) => segment.Length();
        /// <summary>
        /// Second holds the slot that IndexPairBuilder finds with IndexOf, which is -1 when the
        /// endpoint is absent; for endpointIds [4, 9] and StartIndex 9, Second is 1 and the pair
        /// counts as set.
        /// </summary>
        internal bool SentinelIsSet(SentinelPair<int, int> pair) => pair.Second != -1;
        /// <summary>
        /// First is the segment position stored with the pair; Second is the slot, 0 or 1 once the
        /// test has passed.
        /// </summary>
        internal int SentinelValue(SentinelPair<int, int> pair) => pair.First;
        internal int SentinelValueB(SentinelPair<int, int> pair) => pair.Second;
        internal bool SentinelIsSetB(SentinelPair<int, int> pair) => pair.Second != -1;
        internal int SentinelValueC(SentinelPair<int, int> pair) => pair.First;
        internal int SentinelValueD(SentinelPair<int, int> pair) => pair.Second;
        /// <summary>
        /// Turns slot 0 into 1 and slot 1 into 0, giving the other end of a two-endpoint segment;
        /// an input of -1 yields 2.
        /// </summary>
        internal int AbsoluteMinusOne(int slot) => Math.Abs(slot - 1);
        internal int AbsoluteMinusOneB(int slot) => Math.Abs(slot - 1);
    }
}
