/*
 * Assigns each cell of a quad mesh its up and down faces along Z and its low and high faces along
 * X and Y, then stores those choices back on the mesh. Each cell's faces are read by slot, and
 * slots are treated as partner pairs (0,1), (2,3) and (4,5) throughout. Each face gets an outward
 * unit normal and its angles to the three axes. An up/down pair is a face whose Z angle is under
 * the cell's threshold together with a partner that points the opposite way; if a cell has no such
 * pair, the face with the smallest Z angle and its partner are used. For every pair, the remaining
 * slots are then split into an X pair and a Y pair, each ordered by face-centre coordinate.
 */
using g4;
using System;
using System.Collections.Generic;
using System.Linq;
using QuadMesh = App.MeshIO.GraphModel.Adjacency;
using EdgeRecord = Encodings.EdgeRecord<int, int, int, int, int, double>;
using IndexedValue = Encodings.IndexedValue<double, int>;

namespace App.MeshIO
{
    public static partial class GeometryUtils
    {
        /// <summary>
        /// Requires each cell to list at least six faces, each face to have at least four vertex
        /// indices, and angleThresholds to hold one threshold in degrees for every cell. The mesh
        /// passed in is updated through its setters, and the same instance is returned.
        /// </summary>
        public static QuadMesh ComputeQuadEdgeSplits(QuadMesh mesh, 
                                  List<double> angleThresholds)
        {
            // The delegates taken from state below are bound to this instance, so anything they
            // read from it reflects the current CellIndex and slot arrays at the moment of the
            // call.
            SplitState state = new SplitState();
            List<List<int>> cellQuads = mesh.GetCellFaces();
            state.QuadVertexIndices = mesh.GetFaces();
            state.Points = mesh.GetPoints();
            state.CellIndex = 0;

            int slot = 0;
            int splitIndex = 0;
            int axisSlot = 0;

            // Holds one centroid row per cell; of these two arrays only cellCentroids is handed to
            // the mesh at the end.
            double[,] cellCentroids = new double[cellQuads.Count, 3];
            double[,] quadCentroids = new double[state.QuadVertexIndices.Count, 3];

            // splitCounts is the number of up/down pairs processed for a cell and is at least 1.
            // pairFlags marks whether a real pair was found, and pairCounts is the raw tally of
            // real pairs.
            int[] splitCounts = new int[cellQuads.Count];
            int[] pairFlags = new int[cellQuads.Count];
            int[] pairCounts = new int[cellQuads.Count];

            int[] lowAngleCounts = new int[cellQuads.Count];

            // Stores the axis angles of each cell's six face normals per cell, so the shared slot
            // buffers can be restored after the split loop masks them.
            double[,] angleX = new double[cellQuads.Count, 6];
            double[,] angleY = new double[cellQuads.Count, 6];
            double[,] angleZ = new double[cellQuads.Count, 6];

            // These scratch buffers are reused by every cell. The Z buffer stays as computed for
            // the whole cell, while the X and Y buffers are rewritten for each split.
            state.SlotXAngles = new double[6];
            state.SlotYAngles = new double[6];
            state.SlotZAngles = new double[6];

            // Holds face-centre coordinates by slot for the current cell and is used to order each
            // X and Y pair.
            double[] quadCenterX = new double[6];
            double[] quadCenterY = new double[6];
            double[] quadCenterZ = new double[6];

            // These per-cell lists are filled in step: entry k of UpQuads, pairedSlots, DownQuads,
            // DownSlots and RealPairFlags all describe the same up/down pair.
            List<int>[] lowQuads = new List<int>[cellQuads.Count];
            List<int>[] lowSlots = new List<int>[cellQuads.Count];
            state.DownQuads = new List<int>[cellQuads.Count];
            state.DownSlots = new List<int>[cellQuads.Count];
            state.UpQuads = new List<int>[cellQuads.Count];
            List<int>[] pairedSlots = new List<int>[cellQuads.Count];
            state.RealPairFlags = new List<int>[cellQuads.Count];

            // Per-cell results of the X/Y split, with one entry appended per processed up/down
            // pair.
            List<int>[] xLowSlots = new List<int>[cellQuads.Count];
            List<int>[] xHighSlots = new List<int>[cellQuads.Count];
            List<int>[] yLowSlots = new List<int>[cellQuads.Count];
            List<int>[] yHighSlots = new List<int>[cellQuads.Count];
            List<int>[] xLowQuads = new List<int>[cellQuads.Count];
            List<int>[] xHighQuads = new List<int>[cellQuads.Count];
            List<int>[] yLowQuads = new List<int>[cellQuads.Count];
            List<int>[] yHighQuads = new List<int>[cellQuads.Count];

            state.CellIndex = 0;
            while (state.CellIndex < cellQuads.Count)
            {
                // Threshold in degrees: a face counts as facing up when its normal lies within
                // this angle of +Z.
                double threshold = angleThresholds[state.CellIndex];

                lowQuads[state.CellIndex] = new List<int>();
                lowSlots[state.CellIndex] = new List<int>();

                state.DownQuads[state.CellIndex] = new List<int>();
                state.DownSlots[state.CellIndex] = new List<int>();
                state.UpQuads[state.CellIndex] = new List<int>();

                pairedSlots[state.CellIndex] = new List<int>();
                state.RealPairFlags[state.CellIndex] = new List<int>();

                xLowSlots[state.CellIndex] = new List<int>();
                xHighSlots[state.CellIndex] = new List<int>();
                yLowSlots[state.CellIndex] = new List<int>();
                yHighSlots[state.CellIndex] = new List<int>();

                xLowQuads[state.CellIndex] = new List<int>();
                xHighQuads[state.CellIndex] = new List<int>();
                yLowQuads[state.CellIndex] = new List<int>();
                yHighQuads[state.CellIndex] = new List<int>();

                // The cell centre averages the values that state's QuadVertex delegates yield
                // across all of the cell's faces. Because SelectMany concatenates the output of
                // each face, a value yielded by several faces is counted each time.
                Point3d cellCenter = new Point3d(
                    cellQuads[state.CellIndex].SelectMany(new Func<int, IEnumerable<double>>(state.QuadVertexXValues)).Average(),
                    cellQuads[state.CellIndex].SelectMany(new Func<int, IEnumerable<double>>(state.QuadVertexYValues)).Average(),
                    cellQuads[state.CellIndex].SelectMany(new Func<int, IEnumerable<double>>(state.QuadVertexZValues)).Average());
                cellCentroids[state.CellIndex, 0] = cellCenter.x;
                cellCentroids[state.CellIndex, 1] = cellCenter.y;
                cellCentroids[state.CellIndex, 2] = cellCenter.z;

                int lowCount = 0;
                int pairCount = 0;

                // Slots 0 to 5 are read directly, so a cell listing fewer than six faces throws
                // here.
                for (slot = 0; slot < 6; slot++)
                {
                    int quad = cellQuads[state.CellIndex][slot];
                    Point3d corner0 = state.Points[state.QuadVertexIndices[quad][0]];
                    Point3d corner1 = state.Points[state.QuadVertexIndices[quad][1]];
                    Point3d corner2 = state.Points[state.QuadVertexIndices[quad][2]];
                    Point3d corner3 = state.Points[state.QuadVertexIndices[quad][3]];

                    quadCenterX[slot] = (corner0.x + corner1.x + corner2.x + corner3.x) / 4d;
                    quadCenterY[slot] = (corner0.y + corner1.y + corner2.y + corner3.y) / 4d;
                    quadCenterZ[slot] = (corner0.z + corner1.z + corner2.z + corner3.z) / 4d;

                    Point3d[] corners = new Point3d[] { corner0, corner1, corner2, corner3 };
                    Point3d quadCenter = new Point3d(
                        corners.Average(new Func<Point3d, double>(DelegateCache.Instance.SplitCornerX)),
                        corners.Average(new Func<Point3d, double>(DelegateCache.Instance.SplitCornerY)),
                        corners.Average(new Func<Point3d, double>(DelegateCache.Instance.SplitCornerZ)));
                    quadCentroids[quad, 0] = quadCenter.x;
                    quadCentroids[quad, 1] = quadCenter.y;
                    quadCentroids[quad, 2] = quadCenter.z;

                    Vector3d edgeA = new Vector3d(corner1.x - corner0.x, corner1.y - corner0.y, corner1.z - corner0.z);
                    Vector3d edgeB = new Vector3d(corner2.x - corner0.x, corner2.y - corner0.y, corner2.z - corner0.z);
                    // If the first two edges from corner0 are within 0.1 radians of parallel,
                    // their cross product is unreliable, so the edges from corner1 are used
                    // instead.
                    if (Math.Acos(edgeA.Dot(edgeB) / (edgeA.Length * edgeB.Length)) < 0.1)
                    {
                        edgeA = new Vector3d(corner2.x - corner1.x, corner2.y - corner1.y, corner2.z - corner1.z);
                        edgeB = new Vector3d(corner3.x - corner1.x, corner3.y - corner1.y, corner3.z - corner1.z);
                    }

                    Vector3d normal = edgeA.Cross(edgeB);
                    // The normal is normalised so the dot products with the unit axes below are
                    // cosines of the axis angles.
                    normal = new Vector3d(normal.x / normal.Length, normal.y / normal.Length, normal.z / normal.Length);
                    Vector3d toCell = new Vector3d(cellCenter.x - quadCenter.x, cellCenter.y - quadCenter.y, cellCenter.z - quadCenter.z);
                    // Flips the normal to point away from the cell centre. For example, a top face
                    // above the centre whose computed normal points down has a positive dot with
                    // toCell and is reversed to face +Z.
                    if (normal.Dot(toCell) > 0d)
                    {
                        normal = new Vector3d(-normal.x, -normal.y, -normal.z);
                    }

                    Vector3d axisX = new Vector3d(1d, 0d, 0d);
                    Vector3d axisY = new Vector3d(0d, 1d, 0d);
                    Vector3d axisZ = new Vector3d(0d, 0d, 1d);

                    // Converts each axis angle from radians to degrees, giving a range of 0 to
                    // 180: 0 means parallel to the axis, 180 means opposite to it.
                    state.SlotXAngles[slot] = Math.Acos(normal.Dot(axisX)) * 57.29577951308232;
                    state.SlotYAngles[slot] = Math.Acos(normal.Dot(axisY)) * 57.29577951308232;
                    state.SlotZAngles[slot] = Math.Acos(normal.Dot(axisZ)) * 57.29577951308232;

                    angleX[state.CellIndex, slot] = state.SlotXAngles[slot];
                    angleY[state.CellIndex, slot] = state.SlotYAngles[slot];
                    angleZ[state.CellIndex, slot] = state.SlotZAngles[slot];

                    // Faces within the threshold of +Z are recorded, in slot order, as up
                    // candidates.
                    if (state.SlotZAngles[slot] < threshold)
                    {
                        lowCount++;
                        lowQuads[state.CellIndex].Add(quad);
                        lowSlots[state.CellIndex].Add(slot);
                    }
                }

                lowAngleCounts[state.CellIndex] = lowCount;

                // Pairs each up candidate with its partner slot (an odd slot with the one below,
                // an even slot with the one above) when the partner points within the threshold of
                // -Z. For example, with a threshold of 30, slot 3 at 10 degrees pairs with slot 2
                // only if slot 2 exceeds 150 degrees.
                for (splitIndex = 0; splitIndex < lowCount; splitIndex++)
                {
                    int faceSlot = lowSlots[state.CellIndex][splitIndex];
                    if (faceSlot % 2 == 1 && state.SlotZAngles[faceSlot - 1] > 180d - threshold)
                    {
                        pairCount++;
                        state.DownQuads[state.CellIndex].Add(cellQuads[state.CellIndex][faceSlot - 1]);
                        state.DownSlots[state.CellIndex].Add(faceSlot - 1);
                        state.UpQuads[state.CellIndex].Add(lowQuads[state.CellIndex][splitIndex]);
                        pairedSlots[state.CellIndex].Add(lowSlots[state.CellIndex][splitIndex]);
                        state.RealPairFlags[state.CellIndex].Add(1);
                    }
                    else if (faceSlot % 2 == 0 && state.SlotZAngles[faceSlot + 1] > 180d - threshold)
                    {
                        pairCount++;
                        state.DownQuads[state.CellIndex].Add(cellQuads[state.CellIndex][faceSlot + 1]);
                        state.DownSlots[state.CellIndex].Add(faceSlot + 1);
                        state.UpQuads[state.CellIndex].Add(lowQuads[state.CellIndex][splitIndex]);
                        pairedSlots[state.CellIndex].Add(lowSlots[state.CellIndex][splitIndex]);
                        state.RealPairFlags[state.CellIndex].Add(1);
                    }
                }

                pairCounts[state.CellIndex] = pairCount;

                // With pairs present, the parallel lists are rebuilt from records sorted by the
                // key SplitRecordZAngle extracts. Every list then follows the same new order, and
                // entry k still refers to one pair.
                if (pairCount > 0)
                {
                    List<EdgeRecord> records = pairedSlots[state.CellIndex]
                        .Select(new Func<int, int, EdgeRecord>(state.MakePairRecord))
                        .OrderBy(new Func<EdgeRecord, double>(DelegateCache.Instance.SplitRecordZAngle))
                        .ToList();
                    pairedSlots[state.CellIndex] = records.Select(new Func<EdgeRecord, int>(DelegateCache.Instance.SplitRecordUpSlot)).ToList();
                    state.UpQuads[state.CellIndex] = records.Select(new Func<EdgeRecord, int>(DelegateCache.Instance.SplitRecordUpQuad)).ToList();
                    state.DownSlots[state.CellIndex] = records.Select(new Func<EdgeRecord, int>(DelegateCache.Instance.SplitRecordDownSlot)).ToList();
                    state.DownQuads[state.CellIndex] = records.Select(new Func<EdgeRecord, int>(DelegateCache.Instance.SplitRecordDownQuad)).ToList();
                    state.RealPairFlags[state.CellIndex] = records.Select(new Func<EdgeRecord, int>(DelegateCache.Instance.SplitRecordPairFlag)).ToList();
                }

                // With no real pair, falls back to the slot with the smallest Z angle as up and
                // its partner as down, even if that face is outside the threshold. Array.IndexOf
                // takes the first slot on ties.
                if (pairCount == 0)
                {
                    int minSlot = Array.IndexOf(state.SlotZAngles, state.SlotZAngles.Min());
                    int minQuad = cellQuads[state.CellIndex][minSlot];
                    state.UpQuads[state.CellIndex].Add(minQuad);
                    pairedSlots[state.CellIndex].Add(minSlot);
                    int oppositeSource = minSlot;
                    if (oppositeSource % 2 == 1)
                    {
                        state.DownQuads[state.CellIndex].Add(cellQuads[state.CellIndex][oppositeSource - 1]);
                        state.DownSlots[state.CellIndex].Add(oppositeSource - 1);
                    }
                    else if (oppositeSource % 2 == 0)
                    {
                        state.DownQuads[state.CellIndex].Add(cellQuads[state.CellIndex][oppositeSource + 1]);
                        state.DownSlots[state.CellIndex].Add(oppositeSource + 1);
                    }
                }

                // Every cell gets at least one split. A pairless cell gets one fallback split with
                // flag 0, added here so that RealPairFlags has an entry at index 0 for the loop
                // below.
                if (pairCounts[state.CellIndex] > 0)
                {
                    splitCounts[state.CellIndex] = pairCounts[state.CellIndex];
                    pairFlags[state.CellIndex] = 1;
                }
                else
                {
                    splitCounts[state.CellIndex] = 1;
                    pairFlags[state.CellIndex] = 0;
                    state.RealPairFlags[state.CellIndex].Add(0);
                }

                for (splitIndex = 0; splitIndex < splitCounts[state.CellIndex]; splitIndex++)
                {
                    // Runs for each real pair and for the single fallback split of a pairless
                    // cell.
                    if (state.RealPairFlags[state.CellIndex][splitIndex] == 1 || pairFlags[state.CellIndex] == 0)
                    {
                        // Marks this split's up and down slots with -1 and restores the other
                        // slots from the stored per-cell angles, which undoes the mask left by the
                        // previous split.
                        for (axisSlot = 0; axisSlot < 6; axisSlot++)
                        {
                            if (pairedSlots[state.CellIndex][splitIndex] != axisSlot && state.DownSlots[state.CellIndex][splitIndex] != axisSlot)
                            {
                                state.SlotXAngles[axisSlot] = angleX[state.CellIndex, axisSlot];
                                state.SlotYAngles[axisSlot] = angleY[state.CellIndex, axisSlot];
                            }
                            else
                            {
                                state.SlotXAngles[axisSlot] = -1d;
                                state.SlotYAngles[axisSlot] = -1d;
                            }
                        }

                        // X candidates are the slot indices that pass SplitXAngleIsCandidate on
                        // the masked angles. An empty result is reported with the cell, split, up
                        // slot and down slot.
                        int[] xCandidates = state.SlotXAngles
                            .Select(new Func<double, int, IndexedValue>(DelegateCache.Instance.SplitXAngleEntry))
                            .Where(new Func<IndexedValue, bool>(DelegateCache.Instance.SplitXAngleIsCandidate))
                            .Select(new Func<IndexedValue, int>(DelegateCache.Instance.SplitXCandidateSlot))
                            .ToArray();
                        if (xCandidates.Length == 0)
                        {
                            throw new Exception($"{Localization.StringTable.GetString90()}{state.CellIndex}{Localization.StringTable.GetString91()}{splitIndex}{Localization.StringTable.GetString92()}{pairedSlots[state.CellIndex][splitIndex]}{Localization.StringTable.GetString93()}{state.DownSlots[state.CellIndex][splitIndex]}");
                        }

                        // The candidate with the smallest FoldedXAngle value selects the X pair;
                        // on ties, IndexOf keeps the earliest candidate.
                        double[] xValues = xCandidates.Select(new Func<int, double>(state.FoldedXAngle)).ToArray();
                        if (xValues.Length == 0)
                        {
                            throw new Exception($"{Localization.StringTable.GetString94()}{state.CellIndex}{Localization.StringTable.GetString91()}{splitIndex}{Localization.StringTable.GetString92()}{pairedSlots[state.CellIndex][splitIndex]}{Localization.StringTable.GetString93()}{state.DownSlots[state.CellIndex][splitIndex]}");
                        }

                        double xMin = xValues.Min();
                        int xMinIndex = Array.IndexOf(xValues, xMin);
                        int xLow = xCandidates[xMinIndex];
                        // Takes the partner of the chosen slot, so 4 gives 5 and 5 gives 4.
                        int xHigh = xLow % 2 == 1 ? xLow - 1 : xLow + 1;
                        // Orders the pair so xLow is the face with the smaller centre X. For
                        // example, faces centred at X 2.0 and -2.0 swap so the -2.0 face is low.
                        if (quadCenterX[xLow] > quadCenterX[xHigh])
                        {
                            int swap = xHigh;
                            xHigh = xLow;
                            xLow = swap;
                        }

                        // Y candidates exclude both X slots. Since the X slots are partners, the
                        // chosen Y slot and its partner can never coincide with the X pair. The
                        // same empty-result reporting and smallest-value choice follow.
                        int[] yCandidates = state.SlotYAngles
                            .Select(new Func<double, int, IndexedValue>(DelegateCache.Instance.SplitYAngleEntry))
                            .Where(new Func<IndexedValue, bool>(DelegateCache.Instance.SplitYAngleIsCandidate))
                            .Select(new Func<IndexedValue, int>(DelegateCache.Instance.SplitYCandidateSlot))
                            .ToArray()
                            .Except(new List<int> { xLow, xHigh })
                            .ToArray();
                        if (yCandidates.Length == 0)
                        {
                            throw new Exception($"{Localization.StringTable.GetString95()}{state.CellIndex}{Localization.StringTable.GetString91()}{splitIndex}{Localization.StringTable.GetString92()}{pairedSlots[state.CellIndex][splitIndex]}{Localization.StringTable.GetString93()}{state.DownSlots[state.CellIndex][splitIndex]}{Localization.StringTable.GetString96()}{xLow}{Localization.StringTable.GetString97()}{xHigh}");
                        }

                        double[] yValues = yCandidates.Select(new Func<int, double>(state.FoldedYAngle)).ToArray();
                        if (yValues.Length == 0)
                        {
                            throw new Exception($"{Localization.StringTable.GetString98()}{state.CellIndex}{Localization.StringTable.GetString91()}{splitIndex}{Localization.StringTable.GetString92()}{pairedSlots[state.CellIndex][splitIndex]}{Localization.StringTable.GetString93()}{state.DownSlots[state.CellIndex][splitIndex]}{Localization.StringTable.GetString96()}{xLow}{Localization.StringTable.GetString97()}{xHigh}");
                        }

                        double yMin = yValues.Min();
                        int yMinIndex = Array.IndexOf(yValues, yMin);
                        int yLow = yCandidates[yMinIndex];
                        int yHigh = yLow % 2 == 1 ? yLow - 1 : yLow + 1;
                        // Orders the Y pair the same way as the X pair, using face-centre Y.
                        if (quadCenterY[yLow] > quadCenterY[yHigh])
                        {
                            int swap = yHigh;
                            yHigh = yLow;
                            yLow = swap;
                        }

                        // Appended once per processed split, so these lists line up with the
                        // up/down lists by split index.
                        xLowSlots[state.CellIndex].Add(xLow);
                        xHighSlots[state.CellIndex].Add(xHigh);
                        xLowQuads[state.CellIndex].Add(cellQuads[state.CellIndex][xLow]);
                        xHighQuads[state.CellIndex].Add(cellQuads[state.CellIndex][xHigh]);
                        yLowSlots[state.CellIndex].Add(yLow);
                        yHighSlots[state.CellIndex].Add(yHigh);
                        yLowQuads[state.CellIndex].Add(cellQuads[state.CellIndex][yLow]);
                        yHighQuads[state.CellIndex].Add(cellQuads[state.CellIndex][yHigh]);
                    }
                }

                // CellIndex is advanced only here, and it indexes every per-cell array used above.
                state.CellIndex++;
            }

            // pairedSlots holds the up slots; the sorted or fallback lists built above are what
            // get stored.
            mesh.SetZUpSlots(pairedSlots);
            mesh.SetZDownSlots(state.DownSlots);
            mesh.SetXHighSlots(xHighSlots);
            mesh.SetXLowSlots(xLowSlots);
            mesh.SetYHighSlots(yHighSlots);
            mesh.SetYLowSlots(yLowSlots);
            mesh.SetZUpFaces(state.UpQuads);
            mesh.SetZDownFaces(state.DownQuads);
            mesh.SetXHighFaces(xHighQuads);
            mesh.SetXLowFaces(xLowQuads);
            mesh.SetYHighFaces(yHighQuads);
            mesh.SetYLowFaces(yLowQuads);
            mesh.SetSplitCounts(splitCounts);
            mesh.SetCellCentroids(cellCentroids);
            mesh.SetPairFlags(pairFlags);

            // Returns the input instance, now carrying the per-cell face assignments.
            return mesh;
        }
    }
}
