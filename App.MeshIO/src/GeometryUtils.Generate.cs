/*
 * Turns a grid of eight-cornered cells into ordered, oriented centre-line paths with per-segment
 * diameters and attached values, and stores the results on the mesh it returns. Generate flattens
 * the topology's nested cell grid into a traversal order and reorders each cell's corners by its
 * orientation code. It takes corner 0 to corner 6 as that cell's segment and joins consecutive
 * segments that touch within 0.1 into chains. Diameters and fill ratios come from each solid
 * cell's volume or each remaining cell's face area, and offset limits derived from them can shift
 * segment ends when shapeMode is 4. Segments below angleLimit are reversed, orderMode regroups
 * each chain, and the rejoined paths become outlines whose per-segment values are split into
 * matching ranges. A WeightSet's Count is the loop index for most loops and is reset before each.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using g4;

namespace App.MeshIO;

public static partial class GeometryUtils
{
    /// <summary>
    /// Returns the same mesh object it receives, after writing chains, outlines and value ranges
    /// into it. scaleFactors is read at the cell index for solid cells and at the owner index for
    /// the others. When firstValues is not empty, secondValues to fourthValues are read at the same
    /// indices, so they must be at least as long.
    /// </summary>
    public static GraphModel.Adjacency Generate(GraphModel.Graph topology, GraphModel.Adjacency mesh, int level, bool option, double minDiameter, double? maxDiameter, List<double> scaleFactors, List<double> tags, List<double> firstValues, List<double> secondValues, List<double> thirdValues, List<double> fourthValues, int orderMode, int shapeMode, double angleLimit)
    {
        // Its Count field serves as the shared loop index and is set to 0 before each loop. Its
        // Values list is filled near the end, just before the two WeightSet projections run over
        // the outlines.
        WeightSet state = new WeightSet();
        // Maps each non-solid cell to a solid cell: cell i at or above solidCount reads entry i −
        // solidCount. The scale factors, tags and the four value lists are looked up through it
        // for those cells.
        List<int> sourceIndices = mesh.CubeOwners;
        // Fixed settings for the outline stage: offsets come from 4 − diameter, they are not
        // divided by the slope cosine, and both segment directions and bisectors are normalised
        // before use.
        bool useDiameterOffsets = true;
        bool divideBySlope = false;
        bool normalizeSegments = true;
        bool normalizeBisectors = true;
        // In shapeMode 1 an inner outline point moves 0.4 along the bisector plus 0.65 × offset
        // along the difference of its two directions. Both path ends are pushed outward by 0.5 ×
        // offset along their end segments.
        double bisectorWeight = 0.4;
        double offsetWeight = 0.65;
        double startExtension = 0.5;
        double endExtension = 0.5;
        state.Count = 0;
        int j = 0;
        int k = 0;
        // A three-level nesting of cell indices. The loop below flattens it depth first, so
        // order[p] is the cell index at traversal position p, and the code that follows expects
        // each cell to appear once.
        List<List<List<int>>> groups = topology.GetCubeGrid();
        // One orientation code per cell, indexed by cell index. It selects a row of the 8-row
        // tables below, so every code of a cell in the order must lie between 0 and 7 or the
        // lookup throws.
        int[] orientations = mesh.GetCubeCodes();
        // Eight corners per cell, stored in blocks: cell c owns entries 8c to 8c + 7, and
        // cornerIds holds the matching ids at the same positions.
        List<Point3d> corners = mesh.GetCubeCorners();
        List<int> cornerIds = mesh.GetCubeCornerIds();
        // Points indexed by endpoint id; the shapeMode 4 stage reads them at a segment's start or
        // end id as the common node of its link segments.
        List<Point3d> nodes = mesh.GetChildPoints();
        int[] layerIds = topology.GetCubeLayers();
        int[] rowIds = topology.GetCubeRows();
        topology.GetCubeColumns();
        // Cells with index below solidCount are sized from a volume; cells from solidCount to
        // cellCount − 1 are sized from a face area instead.
        int solidCount = mesh.GetSolidCount();
        mesh.GetAddedCount();
        int cellCount = mesh.GetCellCount();
        List<int> order = new List<int>();
        state.Count = 0;
        while (state.Count < groups.Count)
        {
            j = 0;
            while (j < groups[state.Count].Count)
            {
                k = 0;
                while (k < groups[state.Count][j].Count)
                {
                    // Depth first: all entries of groups[0][0], then groups[0][1], and so on.
                    // Example: {{{4, 1}, {0}}, {{2, 3}}} gives the order 4, 1, 0, 2, 3.
                    order.Add(groups[state.Count][j][k]);
                    k++;
                }
                j++;
            }
            state.Count++;
        }

        // Orientation of the cell at each traversal position, that is orientations[order[p]], so
        // it lines up with order.
        List<int> cellOrientations = new List<int>();
        state.Count = 0;
        while (state.Count < order.Count)
        {
            cellOrientations.Add(orientations[order[state.Count]]);
            state.Count++;
        }

        // Row k maps target corner j to source corner j XOR c, with c = 0, 7, 5, 2, 4, 3, 1, 6 for
        // k = 0 to 7, so each row is its own inverse. Example: orientation 2 uses c = 5, so target
        // corner 0 takes source corner 5 and target 5 takes source 0.
        int[][] permutations = new int[8][]
        {
            new int[8] { 0, 1, 2, 3, 4, 5, 6, 7 },
            new int[8] { 7, 6, 5, 4, 3, 2, 1, 0 },
            new int[8] { 5, 4, 7, 6, 1, 0, 3, 2 },
            new int[8] { 2, 3, 0, 1, 6, 7, 4, 5 },
            new int[8] { 4, 5, 6, 7, 0, 1, 2, 3 },
            new int[8] { 3, 2, 1, 0, 7, 6, 5, 4 },
            new int[8] { 1, 0, 3, 2, 5, 4, 7, 6 },
            new int[8] { 6, 7, 4, 5, 2, 3, 0, 1 }
        };
        // Filled with default entries so the indexer can write any slot; a List's indexer cannot
        // add past Count.
        List<int> reorderedIds = new List<int>(new int[corners.Count]);
        List<Point3d> reorderedCorners = new List<Point3d>(new Point3d[corners.Count]);
        int stride = 8;
        state.Count = 0;
        // Each cell in the traversal rewrites its own eight-corner block, so blocks stay at their
        // cell index and not at the traversal position. A cell absent from order would keep
        // default values in its block.
        while (state.Count < order.Count)
        {
            int cell = order[state.Count];
            int[] permutation = permutations[cellOrientations[state.Count]];
            for (j = 0; j < stride; j++)
            {
                // Source and target stay inside the same block. Example: cell 3 with orientation 1
                // (c = 7) writes target 24 from source 31 and target 30 from source 25.
                int source = cell * 8 + permutation[j];
                int target = cell * 8 + j;
                reorderedCorners[target] = corners[source];
                reorderedIds[target] = cornerIds[source];
            }
            state.Count++;
        }

        List<GraphModel.Measure> segments = new List<GraphModel.Measure>();
        stride = 8;
        // segments stays in cell-index order, one per eight-corner block, so segments[c] and
        // endpointIds[c] belong to cell c. The volume and area loops below index it this way.
        int segmentCount = reorderedCorners.Count / stride;
        List<List<int>> endpointIds = new List<List<int>>();
        state.Count = 0;
        while (state.Count < segmentCount)
        {
            int first = state.Count * stride;
            // After reordering, corner 0 to corner 6 of the block defines the cell's segment, and
            // the ids of those two corners become its endpoint ids.
            segments.Add(new GraphModel.Measure(reorderedCorners[first], reorderedCorners[first + 6]));
            endpointIds.Add(new List<int> { reorderedIds[first], reorderedIds[first + 6] });
            state.Count++;
        }

        // Traversal-order copies; the chains, the offset limits and the shapeMode 4 stage all
        // index these by traversal position.
        List<GraphModel.Measure> orderedSegments = new List<GraphModel.Measure>();
        state.Count = 0;
        while (state.Count < order.Count)
        {
            // Example: order 2, 0, 1 puts cell 2's segment first, then cell 0's, then cell 1's.
            orderedSegments.Add(segments[order[state.Count]]);
            state.Count++;
        }

        List<List<int>> orderedEndpointIds = new List<List<int>>();
        state.Count = 0;
        while (state.Count < order.Count)
        {
            orderedEndpointIds.Add(endpointIds[order[state.Count]]);
            state.Count++;
        }

        segments.Average(DelegateCache.Instance.MeasureValue);
        // Distance under which a segment's start counts as touching the end of the chain built so
        // far.
        double joinTolerance = 0.1;
        List<GraphModel.SampleRange> chains = new List<GraphModel.SampleRange>();
        List<Point3d> chainPoints = new List<Point3d>();
        state.Count = 0;
        // A segment starting within joinTolerance of the chain's last point adds only its end
        // point; otherwise the chain is closed and a new one begins. Example: after
        // (0,0,0)–(1,0,0), a segment starting at (1.05,0,0) joins and the point (1.05,0,0) is
        // dropped; one starting at (2,0,0) opens a new chain.
        while (state.Count < orderedSegments.Count)
        {
            GraphModel.Measure segment = orderedSegments[state.Count];
            if (chainPoints.Count == 0)
            {
                chainPoints.Add(segment.Start);
                chainPoints.Add(segment.End);
            }
            else
            {
                Point3d last = chainPoints[chainPoints.Count - 1];
                if (last.DistanceTo(segment.Start) < joinTolerance)
                {
                    chainPoints.Add(segment.End);
                }
                else
                {
                    // The next chain starts in a fresh list holding both points of the current
                    // segment.
                    chains.Add(new GraphModel.SampleRange(chainPoints));
                    chainPoints = new List<Point3d> { segment.Start, segment.End };
                }
            }
            state.Count++;
        }
        // Closes the last open chain; with no segments at all no chain is made.
        if (chainPoints.Count > 0)
        {
            chains.Add(new GraphModel.SampleRange(chainPoints));
        }

        List<double> volumes = new List<double>();
        List<double> diameters = new List<double>();
        List<double> fillRatios = new List<double>();
        state.Count = 0;
        // Runs over cell indices 0 to solidCount − 1, reading the corner block and segment of cell
        // state.Count directly and not through the traversal order.
        while (state.Count < solidCount)
        {
            int baseIndex = state.Count * stride;
            Point3d p0 = reorderedCorners[baseIndex];
            Point3d p1 = reorderedCorners[baseIndex + 1];
            Point3d p2 = reorderedCorners[baseIndex + 2];
            Point3d p3 = reorderedCorners[baseIndex + 3];
            Point3d p4 = reorderedCorners[baseIndex + 4];
            Point3d p5 = reorderedCorners[baseIndex + 5];
            Point3d p6 = reorderedCorners[baseIndex + 6];
            // The cell's volume is the sum of six tetrahedra, all of which share p4.
            List<Point3d[]> tetrahedra = new List<Point3d[]>();
            tetrahedra.Add(new Point3d[4] { p0, p1, p2, p4 });
            tetrahedra.Add(new Point3d[4] { p1, p2, p6, p4 });
            tetrahedra.Add(new Point3d[4] { p0, p2, p3, p4 });
            tetrahedra.Add(new Point3d[4] { p2, p3, p6, p4 });
            tetrahedra.Add(new Point3d[4] { p0, p3, p5, p4 });
            tetrahedra.Add(new Point3d[4] { p3, p6, p5, p4 });
            double volume = 0.0;
            foreach (Point3d[] tetrahedron in tetrahedra)
            {
                double part = TetrahedronVolume(tetrahedron[0], tetrahedron[1], tetrahedron[2], tetrahedron[3]);
                volume += part;
            }
            volumes.Add(volume);
            // Solves π·(d/2)²·Length() = scale·volume for d, using Length() of the cell's own segment.
            // Example: scale 1, volume 100 and Length() 10 give d = 2·√(100/31.416) ≈ 3.57. A zero Length()
            // gives an infinite or NaN d, and NaN passes both clamps because comparisons with NaN
            // are false.
            double diameter = 2.0 * Math.Sqrt(scaleFactors[state.Count] * volume / (Math.PI * segments[state.Count].Length()));
            // minDiameter always applies; maxDiameter only when it has a value. Example: with
            // minDiameter 4 the d ≈ 3.57 above becomes 4, and with maxDiameter 3 and a lower
            // minimum it becomes 3.
            if (diameter < minDiameter) { diameter = minDiameter; }
            if (maxDiameter.HasValue && diameter > maxDiameter.Value)
            {
                diameter = maxDiameter.Value;
            }
            diameters.Add(diameter);
            // This equals the scale factor whenever no clamp fired. Example: with d clamped up to
            // 4, Length() 10 and volume 100, the ratio is π·4·10/100 ≈ 1.26. A zero volume gives an
            // infinite or NaN ratio.
            double fillRatio = Math.PI * Math.Pow(diameter / 2.0, 2.0) * segments[state.Count].Length() / volume;
            fillRatios.Add(fillRatio);
            state.Count++;
        }
        // The remaining cells, from solidCount to cellCount − 1, are sized from a face area; the
        // area is still appended to volumes so the lists stay indexed by cell.
        state.Count = solidCount;
        while (state.Count < cellCount)
        {
            int baseIndex = state.Count * stride;
            Point3d[] cellCorners = new Point3d[8];
            for (j = 0; j < 8; j++)
            {
                cellCorners[j] = reorderedCorners[baseIndex + j];
            }

            // Distinct compares points by value, so coinciding corners collapse into one; at least
            // four distinct corners must remain or the indexing below throws.
            List<Point3d> distinctCorners = cellCorners.Distinct().ToList();
            Point3d c0 = distinctCorners[0];
            Point3d c1 = distinctCorners[1];
            Point3d c2 = distinctCorners[2];
            Point3d c3 = distinctCorners[3];
            // The first four distinct corners are treated as a quadrilateral split along the
            // diagonal c0–c2, and the two triangle areas are added.
            double firstArea = TriangleArea(c0, c1, c2);
            double secondArea = TriangleArea(c0, c2, c3);
            double area = firstArea + secondArea;
            volumes.Add(area);
            // Scale factor of the solid cell this cell maps to. Example: with solidCount 10, cell
            // 12 reads scaleFactors[sourceIndices[2]].
            double factor = scaleFactors[sourceIndices[state.Count - solidCount]];
            // The constant 2√2/√(√3·π) is about 1.2126, so d = 1.2126·√scale·area/Length(). Example:
            // scale 1, area 10 and Length() 5 give d ≈ 2.43.
            double diameter = 2.0 * Math.Sqrt(2.0) / Math.Sqrt(Math.Sqrt(3.0) * Math.PI) * Math.Sqrt(factor) * area / segments[state.Count].Length();
            if (diameter < minDiameter) { diameter = minDiameter; }
            if (maxDiameter.HasValue && diameter > maxDiameter.Value)
            {
                diameter = maxDiameter.Value;
            }
            diameters.Add(diameter);
            // Same constant as in the diameter. Without clamping, d·Length()/(shape·area) equals
            // √scale, so the ratio equals the scale factor. Example: scale 1, area 10 and Length()
            // 5 give a ratio of 1; if d is clamped to 3 it becomes (3·5/12.126)² ≈ 1.53.
            double shape = 2.0 * Math.Sqrt(2.0) / Math.Sqrt(Math.Sqrt(3.0) * Math.PI);
            double fillRatio = Math.Pow(diameter * segments[state.Count].Length() / (shape * area), 2.0);
            fillRatios.Add(fillRatio);
            state.Count++;
        }

        // First traversal-order copies of the per-cell results. orderedDiameters feeds the offset
        // limits below, and all of these lists are rebuilt near the end after the order may have
        // changed.
        List<double> orderedDiameters = new List<double>();
        state.Count = 0;
        while (state.Count < order.Count)
        {
            orderedDiameters.Add(diameters[order[state.Count]]);
            state.Count++;
        }

        List<double> orderedFillRatios = new List<double>();
        state.Count = 0;
        while (state.Count < order.Count)
        {
            orderedFillRatios.Add(fillRatios[order[state.Count]]);
            state.Count++;
        }

        List<double> orderedTags = new List<double>();
        // An empty tags list is allowed and leaves orderedTags empty.
        if (tags.Count > 0)
        {
            state.Count = 0;
            while (state.Count < order.Count)
            {
                int index = order[state.Count];
                // A solid cell reads its own entry, any other cell reads the entry of its owner.
                // Example: solidCount 10 and cell 13 read tags[sourceIndices[3]].
                int source = ((index < solidCount) ? index : sourceIndices[index - solidCount]);
                orderedTags.Add(tags[source]);
                state.Count++;
            }
        }

        List<double> orderedFirst = new List<double>();
        List<double> orderedSecond = new List<double>();
        List<double> orderedThird = new List<double>();
        List<double> orderedFourth = new List<double>();
        // Only firstValues is checked; the other three lists are read at the same source index
        // whenever it is not empty.
        if (firstValues.Count > 0)
        {
            state.Count = 0;
            while (state.Count < order.Count)
            {
                int index = order[state.Count];
                int source = ((index < solidCount) ? index : sourceIndices[index - solidCount]);
                orderedFirst.Add(firstValues[source]);
                orderedSecond.Add(secondValues[source]);
                orderedThird.Add(thirdValues[source]);
                orderedFourth.Add(fourthValues[source]);
                state.Count++;
            }
        }

        List<double> crossSections = new List<double>();
        state.Count = 0;
        while (state.Count < order.Count)
        {
            double crossSection = Math.PI * Math.Pow(orderedDiameters[state.Count] / 2.0, 2.0);
            crossSections.Add(crossSection);
            state.Count++;
        }

        // Traversal position shared by the chain walk below; it advances exactly once per segment.
        int cursor = 0;
        // One row per traversal position: column 0 is the limit applied at the segment's start,
        // column 1 the one at its end.
        double[,] offsetLimits = new double[orderedSegments.Count, 2];
        state.Count = 0;
        // The cursor relies on the chains covering consecutive traversal positions, as the chain
        // loop built them. A chain end uses 4 − its own diameter; a joint uses 4 − the mean of
        // both diameters. Example: diameters 1, 2, 3 in one chain give rows (3, 2.5), (2.5, 1.5),
        // (1.5, 1).
        while (state.Count < chains.Count)
        {
            // Count() − 1 is used as the number of segments in the chain.
            int segmentsInChain = chains[state.Count].Count() - 1;
            // A single-segment chain gets 4 − its own diameter at both ends.
            if (segmentsInChain == 1)
            {
                offsetLimits[cursor, 0] = 4.0 - orderedDiameters[cursor];
                offsetLimits[cursor, 1] = 4.0 - orderedDiameters[cursor];
                cursor++;
            }
            else
            {
                offsetLimits[cursor, 0] = 4.0 - orderedDiameters[cursor];
                offsetLimits[cursor, 1] = 4.0 - (orderedDiameters[cursor] + orderedDiameters[cursor + 1]) / 2.0;
                cursor++;
                j = 1;
                // Covers the inner segments only; with two segments it does not run and the
                // last-segment block follows the first directly.
                while (j < segmentsInChain - 1)
                {
                    offsetLimits[cursor, 0] = 4.0 - (orderedDiameters[cursor - 1] + orderedDiameters[cursor]) / 2.0;
                    offsetLimits[cursor, 1] = 4.0 - (orderedDiameters[cursor] + orderedDiameters[cursor + 1]) / 2.0;
                    cursor++;
                    j++;
                }
                offsetLimits[cursor, 0] = 4.0 - (orderedDiameters[cursor - 1] + orderedDiameters[cursor]) / 2.0;
                offsetLimits[cursor, 1] = 4.0 - orderedDiameters[cursor];
                cursor++;
            }
            state.Count++;
        }
        // Holds the same values as cellOrientations, one code per traversal position.
        List<int> orderedOrientations = new List<int>();
        state.Count = 0;
        while (state.Count < order.Count)
        {
            orderedOrientations.Add(orientations[order[state.Count]]);
            state.Count++;
        }

        // Moves each segment's start and end by a vector built from eight surrounding segments,
        // scaled by the offset limits. An end that does not end up with a set of eight stays where
        // it is.
        if (shapeMode == 4)
        {
            List<GraphModel.Measure> adjustedSegments = new List<GraphModel.Measure>();
            List<Vector3d> directions = new List<Vector3d>();
            // These four signs are declared outside the loop and are set for each segment by the
            // orientation tests below.
            double startSignA = 0.0;
            double startSignB = 0.0;
            double endSignA = 0.0;
            double endSignB = 0.0;
            // Per orientation code, the sign with which a neighbour's direction enters axisA and
            // axisB. signsA is −1 for even codes and +1 for odd ones; signsB is +1 for codes 1, 2,
            // 4 and 7 and −1 for 0, 3, 5 and 6.
            List<double> signsA = new List<double> { -1.0, 1.0, -1.0, 1.0, -1.0, 1.0, -1.0, 1.0 };
            List<double> signsB = new List<double> { -1.0, 1.0, 1.0, -1.0, 1.0, -1.0, -1.0, 1.0 };
            state.Count = 0;
            while (state.Count < orderedSegments.Count)
            {
                IndexPairBuilder pairBuilder = new IndexPairBuilder();
                // Start sign first, end sign second: codes 0 and 6 give (+, −) for both A and B; 1
                // and 7 give (−, +) for both; 2 and 4 give A (+, −) and B (−, +); 3 and 5 give A
                // (−, +) and B (+, −). Codes outside 0–7 cannot get here, since the permutation
                // lookup would already have thrown.
                if (orderedOrientations[state.Count] == 0)
                {
                    startSignA = 1.0;
                    endSignA = -1.0;
                    startSignB = 1.0;
                    endSignB = -1.0;
                }
                else if (orderedOrientations[state.Count] == 1)
                {
                    startSignA = -1.0;
                    endSignA = 1.0;
                    startSignB = -1.0;
                    endSignB = 1.0;
                }
                else if (orderedOrientations[state.Count] == 2)
                {
                    startSignA = 1.0;
                    endSignA = -1.0;
                    startSignB = -1.0;
                    endSignB = 1.0;
                }
                else if (orderedOrientations[state.Count] == 3)
                {
                    startSignA = -1.0;
                    endSignA = 1.0;
                    startSignB = 1.0;
                    endSignB = -1.0;
                }
                else if (orderedOrientations[state.Count] == 4)
                {
                    startSignA = 1.0;
                    endSignA = -1.0;
                    startSignB = -1.0;
                    endSignB = 1.0;
                }
                else if (orderedOrientations[state.Count] == 5)
                {
                    startSignA = -1.0;
                    endSignA = 1.0;
                    startSignB = 1.0;
                    endSignB = -1.0;
                }
                else if (orderedOrientations[state.Count] == 6)
                {
                    startSignA = 1.0;
                    endSignA = -1.0;
                    startSignB = 1.0;
                    endSignB = -1.0;
                }
                else if (orderedOrientations[state.Count] == 7)
                {
                    startSignA = -1.0;
                    endSignA = 1.0;
                    startSignB = -1.0;
                    endSignB = 1.0;
                }
                // The builder holds this segment's two endpoint ids. FindStartPair and FindEndPair
                // are applied to every segment's endpoint ids, this one's included, and only
                // matches whose sentinel is set are kept.
                pairBuilder.StartIndex = orderedEndpointIds[state.Count][0];
                pairBuilder.EndIndex = orderedEndpointIds[state.Count][1];
                List<Encodings.SentinelPair<int, int>> startMatches = orderedEndpointIds.Select(pairBuilder.FindStartPair).Where(DelegateCache.Instance.SentinelIsSet).ToList();
                // startNeighbours are used below as traversal positions, indexing orderedSegments,
                // orderedOrientations and order. startSlots pass through AbsoluteMinusOne and then
                // pick entry 0 or 1 of the corner offsets {4, 2}.
                List<int> startNeighbours = startMatches.Select(DelegateCache.Instance.SentinelValue).ToList();
                List<int> startSlots = startMatches.Select(DelegateCache.Instance.SentinelValueB).ToList();
                List<Encodings.SentinelPair<int, int>> endMatches = orderedEndpointIds.Select(pairBuilder.FindEndPair).Where(DelegateCache.Instance.SentinelIsSetB).ToList();
                List<int> endNeighbours = endMatches.Select(DelegateCache.Instance.SentinelValueC).ToList();
                List<int> endSlots = endMatches.Select(DelegateCache.Instance.SentinelValueD).ToList();
                // startSolid and startOther hold positions within startNeighbours, not cell
                // indices.
                List<int> startCells = new List<int>();
                List<int> startSolid = new List<int>();
                List<int> startOther = new List<int>();
                for (j = 0; j < startNeighbours.Count; j++)
                {
                    // order turns traversal positions back into cell indices so they can be
                    // compared with solidCount.
                    startCells.Add(order[startNeighbours[j]]);
                }

                List<int> endCells = new List<int>();
                List<int> endSolid = new List<int>();
                List<int> endOther = new List<int>();
                for (j = 0; j < endNeighbours.Count; j++)
                {
                    endCells.Add(order[endNeighbours[j]]);
                }

                // Splits the neighbours by whether their cell index is below solidCount.
                for (j = 0; j < startCells.Count; j++)
                {
                    if (startCells[j] < solidCount)
                    {
                        startSolid.Add(j);
                    }
                    else
                    {
                        startOther.Add(j);
                    }
                }
                for (j = 0; j < endCells.Count; j++)
                {
                    if (endCells[j] < solidCount)
                    {
                        endSolid.Add(j);
                    }
                    else
                    {
                        endOther.Add(j);
                    }
                }
                directions = new List<Vector3d>();
                GraphModel.Measure adjusted = default(GraphModel.Measure);
                Vector3d axisA = default(Vector3d);
                Vector3d axisB = default(Vector3d);
                // Rows 0, 3, 4 and 7 take the first corner set and rows 1, 2, 5 and 6 the second:
                // faceA uses corners 0–3 or 4–7, faceB 1, 2, 5, 6 or 0, 3, 4, 7, and faceC 2, 3,
                // 6, 7 or 0, 1, 4, 5. Only the first three entries of a row are read.
                int[][] faceA = new int[8][]
                {
                    new int[4] { 0, 1, 2, 3 },
                    new int[4] { 4, 5, 6, 7 },
                    new int[4] { 4, 5, 6, 7 },
                    new int[4] { 0, 1, 2, 3 },
                    new int[4] { 0, 1, 2, 3 },
                    new int[4] { 4, 5, 6, 7 },
                    new int[4] { 4, 5, 6, 7 },
                    new int[4] { 0, 1, 2, 3 }
                };
                int[][] faceB = new int[8][]
                {
                    new int[4] { 1, 2, 5, 6 },
                    new int[4] { 0, 3, 4, 7 },
                    new int[4] { 0, 3, 4, 7 },
                    new int[4] { 1, 2, 5, 6 },
                    new int[4] { 1, 2, 5, 6 },
                    new int[4] { 0, 3, 4, 7 },
                    new int[4] { 0, 3, 4, 7 },
                    new int[4] { 1, 2, 5, 6 }
                };
                int[][] faceC = new int[8][]
                {
                    new int[4] { 2, 3, 6, 7 },
                    new int[4] { 0, 1, 4, 5 },
                    new int[4] { 0, 1, 4, 5 },
                    new int[4] { 2, 3, 6, 7 },
                    new int[4] { 2, 3, 6, 7 },
                    new int[4] { 0, 1, 4, 5 },
                    new int[4] { 0, 1, 4, 5 },
                    new int[4] { 2, 3, 6, 7 }
                };
                List<GraphModel.Measure> neighbourSegments = new List<GraphModel.Measure>();
                List<int> neighbourOrientations = new List<int>();
                // With exactly eight start neighbours their segments and codes are used as they
                // are.
                if (startCells.Count == 8)
                {
                    neighbourSegments = new List<GraphModel.Measure>();
                    neighbourOrientations = new List<int>();
                    for (j = 0; j < startCells.Count; j++)
                    {
                        neighbourSegments.Add(orderedSegments[startNeighbours[j]]);
                        neighbourOrientations.Add(orderedOrientations[startNeighbours[j]]);
                    }
                }
                else
                {
                    neighbourSegments = new List<GraphModel.Measure>();
                    neighbourOrientations = new List<int>();
                    for (j = 0; j < startCells.Count; j++)
                    {
                        neighbourSegments.Add(orderedSegments[startNeighbours[j]]);
                        neighbourOrientations.Add(orderedOrientations[startNeighbours[j]]);
                    }
                    // With at least one solid neighbour, eight link segments are grown from one.
                    // Each round keeps the existing entries and adds one partner per entry,
                    // flipping bit 0, then bit 1, then bit 2 of the code, so one entry becomes 2,
                    // 4, then 8. Example: a neighbour with code 5 ends with codes 5, 4, 7, 6, 1,
                    // 0, 3, 2.
                    if (startSolid.Count != 0)
                    {
                        // Only the first solid neighbour is used; the raw neighbour list built
                        // above is replaced once the rounds finish.
                        int index = startSolid[0];
                        // One entry per neighbour, but only the chosen neighbour's entry is read,
                        // and it must be 0 or 1 to index cornerOffsets.
                        List<int> slotOrder = startSlots.Select(DelegateCache.Instance.AbsoluteMinusOne).ToList();
                        List<int> cornerOffsets = new List<int> { 4, 2 };
                        List<GraphModel.Measure> firstSegments = new List<GraphModel.Measure>();
                        List<GraphModel.Measure> secondSegments = new List<GraphModel.Measure>();
                        List<int> firstOrientations = new List<int>();
                        List<int> secondOrientations = new List<int>();
                        List<List<Point3d>> faceSets = new List<List<Point3d>>();
                        List<List<Point3d>> baseFaces = new List<List<Point3d>>();
                        List<List<Point3d>> mirroredFaces = new List<List<Point3d>>();
                        List<List<Point3d>> otherFaces = new List<List<Point3d>>();
                        List<List<Point3d>> mirroredOtherFaces = new List<List<Point3d>>();
                        List<Point3d> allPoints = new List<Point3d>();
                        List<Point3d> basePoints = new List<Point3d>();
                        List<Point3d> mirroredPoints = new List<Point3d>();
                        int neighbourOrientation = orderedOrientations[startNeighbours[index]];
                        // Start of that neighbour cell's eight-corner block. Its faceC corners are
                        // the three points passed to CircumCenter with every point in this first
                        // round.
                        int baseIndex = order[startNeighbours[index]] * stride;
                        firstOrientations.Add(neighbourOrientation);
                        Point3d cornerA = reorderedCorners[baseIndex + faceC[neighbourOrientation][0]];
                        Point3d cornerB = reorderedCorners[baseIndex + faceC[neighbourOrientation][1]];
                        Point3d cornerC = reorderedCorners[baseIndex + faceC[neighbourOrientation][2]];
                        // The neighbour's corner 4 or 2, picked by its slot, is the first point;
                        // CircumCenter of it with the faceC corners gives its partner point.
                        basePoints.Add(reorderedCorners[baseIndex + cornerOffsets[slotOrder[index]]]);
                        mirroredPoints.Add(CircumCenter(reorderedCorners[baseIndex + cornerOffsets[slotOrder[index]]], cornerA, cornerB, cornerC));
                        baseFaces.Add(new List<Point3d>
                        {
                            reorderedCorners[baseIndex + faceB[neighbourOrientation][0]],
                            reorderedCorners[baseIndex + faceB[neighbourOrientation][1]],
                            reorderedCorners[baseIndex + faceB[neighbourOrientation][2]]
                        });
                        // The neighbour's faceB and faceA triples are each passed point by point
                        // to CircumCenter with the same faceC corners, giving the face triples for
                        // the next two rounds.
                        mirroredFaces.Add(new List<Point3d>
                        {
                            CircumCenter(baseFaces[0][0], cornerA, cornerB, cornerC),
                            CircumCenter(baseFaces[0][1], cornerA, cornerB, cornerC),
                            CircumCenter(baseFaces[0][2], cornerA, cornerB, cornerC)
                        });
                        otherFaces.Add(new List<Point3d>
                        {
                            reorderedCorners[baseIndex + faceA[neighbourOrientation][0]],
                            reorderedCorners[baseIndex + faceA[neighbourOrientation][1]],
                            reorderedCorners[baseIndex + faceA[neighbourOrientation][2]]
                        });
                        mirroredOtherFaces.Add(new List<Point3d>
                        {
                            CircumCenter(otherFaces[0][0], cornerA, cornerB, cornerC),
                            CircumCenter(otherFaces[0][1], cornerA, cornerB, cornerC),
                            CircumCenter(otherFaces[0][2], cornerA, cornerB, cornerC)
                        });
                        // Flips bit 0 of the code: even codes add 1, odd codes subtract 1.
                        if (firstOrientations[0] % 2 == 0)
                        {
                            secondOrientations.Add(firstOrientations[0] + 1);
                        }
                        else
                        {
                            secondOrientations.Add(firstOrientations[0] - 1);
                        }
                        GraphModel.Measure link = default(GraphModel.Measure);
                        // Each link joins the node at this segment's start id with a point: node
                        // to point for codes 1, 2, 5 and 6, point to node otherwise. link starts
                        // as default(Measure) and has fields set, so Measure is a value type and
                        // Add stores a copy, leaving the first link intact when link is reused.
                        if (firstOrientations[0] == 1 || firstOrientations[0] == 2 || firstOrientations[0] == 5 || firstOrientations[0] == 6)
                        {
                            link.Start = nodes[pairBuilder.StartIndex];
                            link.End = basePoints[0];
                        }
                        else
                        {
                            link.Start = basePoints[0];
                            link.End = nodes[pairBuilder.StartIndex];
                        }
                        firstSegments.Add(link);
                        // The partner link picks its direction from the flipped code, so the two
                        // links of a pair can run opposite ways. Example: code 4 runs point to
                        // node while its partner 5 runs node to point.
                        if (secondOrientations[0] == 1 || secondOrientations[0] == 2 || secondOrientations[0] == 5 || secondOrientations[0] == 6)
                        {
                            link.Start = nodes[pairBuilder.StartIndex];
                            link.End = mirroredPoints[0];
                        }
                        else
                        {
                            link.Start = mirroredPoints[0];
                            link.End = nodes[pairBuilder.StartIndex];
                        }
                        secondSegments.Add(link);
                        // First-round result: two links, two codes, two face triples (faceB and
                        // its CircumCenter partner) and two other triples (faceA and its partner),
                        // saved as the previous lists for round two.
                        neighbourSegments = new List<GraphModel.Measure>(firstSegments);
                        neighbourSegments.AddRange(secondSegments);
                        neighbourOrientations = new List<int>(firstOrientations);
                        neighbourOrientations.AddRange(secondOrientations);
                        faceSets = new List<List<Point3d>>(baseFaces);
                        faceSets.AddRange(mirroredFaces);
                        List<List<Point3d>> otherSets = new List<List<Point3d>>(otherFaces);
                        otherSets.AddRange(mirroredOtherFaces);
                        allPoints = new List<Point3d>(basePoints);
                        allPoints.AddRange(mirroredPoints);
                        List<GraphModel.Measure> previousSegments = new List<GraphModel.Measure>(neighbourSegments);
                        List<List<Point3d>> previousFaces = new List<List<Point3d>>(faceSets);
                        List<List<Point3d>> previousOthers = new List<List<Point3d>>(otherSets);
                        List<Point3d> previousPoints = new List<Point3d>(allPoints);
                        List<int> previousOrientations = new List<int>(neighbourOrientations);
                        baseFaces = new List<List<Point3d>>();
                        mirroredFaces = new List<List<Point3d>>();
                        basePoints = new List<Point3d>();
                        mirroredPoints = new List<Point3d>();
                        firstOrientations = new List<int>();
                        secondOrientations = new List<int>();
                        firstSegments = new List<GraphModel.Measure>();
                        secondSegments = new List<GraphModel.Measure>();
                        // Round two: entry j is kept and gets a partner point from CircumCenter
                        // with its face triple; its other triple becomes its new face triple, and
                        // bit 1 of the code is flipped (codes 0, 1, 4 and 5 add 2, the rest
                        // subtract 2).
                        for (j = 0; j < previousSegments.Count; j++)
                        {
                            firstOrientations.Add(previousOrientations[j]);
                            basePoints.Add(previousPoints[j]);
                            mirroredPoints.Add(CircumCenter(previousPoints[j], previousFaces[j][0], previousFaces[j][1], previousFaces[j][2]));
                            baseFaces.Add(new List<Point3d>
                            {
                                previousOthers[j][0],
                                previousOthers[j][1],
                                previousOthers[j][2]
                            });
                            mirroredFaces.Add(new List<Point3d>
                            {
                                CircumCenter(previousOthers[j][0], previousFaces[j][0], previousFaces[j][1], previousFaces[j][2]),
                                CircumCenter(previousOthers[j][1], previousFaces[j][0], previousFaces[j][1], previousFaces[j][2]),
                                CircumCenter(previousOthers[j][2], previousFaces[j][0], previousFaces[j][1], previousFaces[j][2])
                            });
                            if (firstOrientations[j] == 0 || firstOrientations[j] == 1 || firstOrientations[j] == 4 || firstOrientations[j] == 5)
                            {
                                secondOrientations.Add(firstOrientations[j] + 2);
                            }
                            else
                            {
                                secondOrientations.Add(firstOrientations[j] - 2);
                            }
                            GraphModel.Measure pairLink = default(GraphModel.Measure);
                            if (firstOrientations[j] == 1 || firstOrientations[j] == 2 || firstOrientations[j] == 5 || firstOrientations[j] == 6)
                            {
                                pairLink.Start = nodes[pairBuilder.StartIndex];
                                pairLink.End = basePoints[j];
                            }
                            else
                            {
                                pairLink.Start = basePoints[j];
                                pairLink.End = nodes[pairBuilder.StartIndex];
                            }
                            firstSegments.Add(pairLink);
                            if (secondOrientations[j] == 1 || secondOrientations[j] == 2 || secondOrientations[j] == 5 || secondOrientations[j] == 6)
                            {
                                pairLink.Start = nodes[pairBuilder.StartIndex];
                                pairLink.End = mirroredPoints[j];
                            }
                            else
                            {
                                pairLink.Start = mirroredPoints[j];
                                pairLink.End = nodes[pairBuilder.StartIndex];
                            }
                            secondSegments.Add(pairLink);
                        }
                        neighbourSegments = new List<GraphModel.Measure>(firstSegments);
                        neighbourSegments.AddRange(secondSegments);
                        neighbourOrientations = new List<int>(firstOrientations);
                        neighbourOrientations.AddRange(secondOrientations);
                        faceSets = new List<List<Point3d>>(baseFaces);
                        faceSets.AddRange(mirroredFaces);
                        allPoints = new List<Point3d>(basePoints);
                        allPoints.AddRange(mirroredPoints);
                        // Only faces, points and codes are carried into round three, which needs
                        // no other triples.
                        previousFaces = new List<List<Point3d>>(faceSets);
                        previousPoints = new List<Point3d>(allPoints);
                        previousOrientations = new List<int>(neighbourOrientations);
                        basePoints = new List<Point3d>();
                        mirroredPoints = new List<Point3d>();
                        firstOrientations = new List<int>();
                        secondOrientations = new List<int>();
                        firstSegments = new List<GraphModel.Measure>();
                        secondSegments = new List<GraphModel.Measure>();
                        // Round three: partners again come from CircumCenter with the current face
                        // triples, and bit 2 is flipped (codes 0–3 add 4, the rest subtract 4),
                        // giving eight links and eight codes.
                        for (j = 0; j < previousOrientations.Count; j++)
                        {
                            firstOrientations.Add(previousOrientations[j]);
                            basePoints.Add(previousPoints[j]);
                            mirroredPoints.Add(CircumCenter(previousPoints[j], previousFaces[j][0], previousFaces[j][1], previousFaces[j][2]));
                            if (firstOrientations[j] == 0 || firstOrientations[j] == 1 || firstOrientations[j] == 2 || firstOrientations[j] == 3)
                            {
                                secondOrientations.Add(firstOrientations[j] + 4);
                            }
                            else
                            {
                                secondOrientations.Add(firstOrientations[j] - 4);
                            }
                            GraphModel.Measure pairLink = default(GraphModel.Measure);
                            if (firstOrientations[j] == 1 || firstOrientations[j] == 2 || firstOrientations[j] == 5 || firstOrientations[j] == 6)
                            {
                                pairLink.Start = nodes[pairBuilder.StartIndex];
                                pairLink.End = basePoints[j];
                            }
                            else
                            {
                                pairLink.Start = basePoints[j];
                                pairLink.End = nodes[pairBuilder.StartIndex];
                            }
                            firstSegments.Add(pairLink);
                            if (secondOrientations[j] == 1 || secondOrientations[j] == 2 || secondOrientations[j] == 5 || secondOrientations[j] == 6)
                            {
                                pairLink.Start = nodes[pairBuilder.StartIndex];
                                pairLink.End = mirroredPoints[j];
                            }
                            else
                            {
                                pairLink.Start = mirroredPoints[j];
                                pairLink.End = nodes[pairBuilder.StartIndex];
                            }
                            secondSegments.Add(pairLink);
                        }
                        // These eight links and codes are what the axis step below reads.
                        neighbourOrientations = new List<int>(firstOrientations);
                        neighbourOrientations.AddRange(secondOrientations);
                        neighbourSegments = new List<GraphModel.Measure>(firstSegments);
                        neighbourSegments.AddRange(secondSegments);
                    }
                    else
                    {
                        // No solid neighbour: only exactly four non-solid neighbours, and so four
                        // in all, are expanded to eight. Any other count keeps the raw list, which
                        // is then not eight long, so the start is not moved.
                        List<GraphModel.Measure> originals = new List<GraphModel.Measure>();
                        List<GraphModel.Measure> reversed = new List<GraphModel.Measure>();
                        List<int> originalOrientations = new List<int>();
                        List<int> reversedOrientations = new List<int>();
                        if (startOther.Count == 4)
                        {
                            // All four neighbours in one layer: each segment is duplicated
                            // unchanged, and the copy's code has bit 2 flipped.
                            if (layerIds[order[startNeighbours[0]]] == layerIds[order[startNeighbours[1]]] && layerIds[order[startNeighbours[0]]] == layerIds[order[startNeighbours[2]]] && layerIds[order[startNeighbours[0]]] == layerIds[order[startNeighbours[3]]])
                            {
                                for (j = 0; j < startCells.Count; j++)
                                {
                                    originals.Add(orderedSegments[startNeighbours[j]]);
                                    reversed.Add(orderedSegments[startNeighbours[j]]);
                                    originalOrientations.Add(orderedOrientations[startNeighbours[j]]);
                                    if (originalOrientations[j] < 4)
                                    {
                                        reversedOrientations.Add(originalOrientations[j] + 4);
                                    }
                                    else
                                    {
                                        reversedOrientations.Add(originalOrientations[j] - 4);
                                    }
                                }
                                neighbourSegments = new List<GraphModel.Measure>(originals);
                                neighbourSegments.AddRange(reversed);
                                neighbourOrientations = new List<int>(originalOrientations);
                                neighbourOrientations.AddRange(reversedOrientations);
                            }
                            else if (rowIds[order[startNeighbours[0]]] == rowIds[order[startNeighbours[1]]])
                            {
                                for (j = 0; j < startCells.Count; j++)
                                {
                                    originals.Add(orderedSegments[startNeighbours[j]]);
                                    // swapped starts as a copy of the segment and then gets its
                                    // ends exchanged; original still holds the old ends, so the
                                    // swap needs no temporary.
                                    GraphModel.Measure original = orderedSegments[startNeighbours[j]];
                                    GraphModel.Measure swapped = orderedSegments[startNeighbours[j]];
                                    swapped.End = original.Start;
                                    swapped.Start = original.End;
                                    reversed.Add(swapped);
                                    originalOrientations.Add(orderedOrientations[startNeighbours[j]]);
                                    if (originalOrientations[j] == 0 || originalOrientations[j] == 1 || originalOrientations[j] == 4 || originalOrientations[j] == 5)
                                    {
                                        reversedOrientations.Add(originalOrientations[j] + 2);
                                    }
                                    else
                                    {
                                        reversedOrientations.Add(originalOrientations[j] - 2);
                                    }
                                }
                                neighbourSegments = new List<GraphModel.Measure>(originals);
                                neighbourSegments.AddRange(reversed);
                                neighbourOrientations = new List<int>(originalOrientations);
                                neighbourOrientations.AddRange(reversedOrientations);
                            }
                            else
                            {
                                // Otherwise each copy is reversed with bit 0 flipped. Example: a
                                // neighbour with code 6 gets a reversed copy with code 7.
                                for (j = 0; j < startCells.Count; j++)
                                {
                                    originals.Add(orderedSegments[startNeighbours[j]]);
                                    GraphModel.Measure original = orderedSegments[startNeighbours[j]];
                                    GraphModel.Measure swapped = orderedSegments[startNeighbours[j]];
                                    swapped.End = original.Start;
                                    swapped.Start = original.End;
                                    reversed.Add(swapped);
                                    originalOrientations.Add(orderedOrientations[startNeighbours[j]]);
                                    if (originalOrientations[j] == 0 || originalOrientations[j] == 2 || originalOrientations[j] == 4 || originalOrientations[j] == 6)
                                    {
                                        reversedOrientations.Add(originalOrientations[j] + 1);
                                    }
                                    else
                                    {
                                        reversedOrientations.Add(originalOrientations[j] - 1);
                                    }
                                }
                                neighbourSegments = new List<GraphModel.Measure>(originals);
                                neighbourSegments.AddRange(reversed);
                                neighbourOrientations = new List<int>(originalOrientations);
                                neighbourOrientations.AddRange(reversedOrientations);
                            }
                        }
                    }
                }
                // Only a full set of eight moves the start. Each unit direction is added to axisA
                // and axisB with the signs of its code, and each sum is normalised unless it is
                // shorter than 1e-10, in which case it is set to zero so no shift happens along
                // it.
                if (neighbourSegments.Count == 8)
                {
                    directions = new List<Vector3d>();
                    for (j = 0; j < 8; j++)
                    {
                        GraphModel.Measure neighbour = neighbourSegments[j];
                        Vector3d direction = neighbour.Direction();
                        direction.Normalize();
                        directions.Add(direction);
                    }
                    axisA = default(Vector3d);
                    axisB = default(Vector3d);
                    for (j = 0; j < 8; j++)
                    {
                        axisA += signsA[neighbourOrientations[j]] * directions[j];
                        axisB += signsB[neighbourOrientations[j]] * directions[j];
                    }
                    if (axisA.Length < 1E-10)
                    {
                        axisA = new Vector3d(0.0, 0.0, 0.0);
                    }
                    else
                    {
                        axisA.Normalize();
                    }
                    if (axisB.Length < 1E-10)
                    {
                        axisB = new Vector3d(0.0, 0.0, 0.0);
                    }
                    else
                    {
                        axisB.Normalize();
                    }
                    // The start moves by its signed axes times the start limit divided by the raw
                    // neighbour count, which is 1 or 4 in the expanded cases and not 8. Example:
                    // axisA (1,0,0), axisB (0,1,0), signs +1 and −1, limit 2.5 and 8 neighbours
                    // move the start by (0.3125, −0.3125, 0).
                    adjusted.Start = orderedSegments[state.Count].Start + (startSignA * axisA + startSignB * axisB) * offsetLimits[state.Count, 0] / startCells.Count;
                }
                else
                {
                    // Without eight neighbour segments the start stays where it was.
                    adjusted.Start = orderedSegments[state.Count].Start;
                }
                // The end side repeats the start side with the end id, end neighbours, end slots
                // and column 1 of the limits; the neighbour lists are rebuilt here, so nothing
                // from the start side carries over.
                if (endCells.Count == 8)
                {
                    neighbourSegments = new List<GraphModel.Measure>();
                    neighbourOrientations = new List<int>();
                    for (j = 0; j < endCells.Count; j++)
                    {
                        neighbourSegments.Add(orderedSegments[endNeighbours[j]]);
                        neighbourOrientations.Add(orderedOrientations[endNeighbours[j]]);
                    }
                }
                else
                {
                    neighbourSegments = new List<GraphModel.Measure>();
                    neighbourOrientations = new List<int>();
                    for (j = 0; j < endCells.Count; j++)
                    {
                        neighbourSegments.Add(orderedSegments[endNeighbours[j]]);
                        neighbourOrientations.Add(orderedOrientations[endNeighbours[j]]);
                    }
                    // Same three-round growth as at the start, with the links joining the node at
                    // this segment's end id.
                    if (endSolid.Count != 0)
                    {
                        int index = endSolid[0];
                        List<int> slotOrder = endSlots.Select(DelegateCache.Instance.AbsoluteMinusOneB).ToList();
                        List<int> cornerOffsets = new List<int> { 4, 2 };
                        List<GraphModel.Measure> firstSegments = new List<GraphModel.Measure>();
                        List<GraphModel.Measure> secondSegments = new List<GraphModel.Measure>();
                        List<int> firstOrientations = new List<int>();
                        List<int> secondOrientations = new List<int>();
                        List<List<Point3d>> faceSets = new List<List<Point3d>>();
                        List<List<Point3d>> baseFaces = new List<List<Point3d>>();
                        List<List<Point3d>> mirroredFaces = new List<List<Point3d>>();
                        List<List<Point3d>> otherFaces = new List<List<Point3d>>();
                        List<List<Point3d>> mirroredOtherFaces = new List<List<Point3d>>();
                        List<Point3d> allPoints = new List<Point3d>();
                        List<Point3d> basePoints = new List<Point3d>();
                        List<Point3d> mirroredPoints = new List<Point3d>();
                        int neighbourOrientation = orderedOrientations[endNeighbours[index]];
                        int baseIndex = order[endNeighbours[index]] * stride;
                        firstOrientations.Add(neighbourOrientation);
                        Point3d cornerA = reorderedCorners[baseIndex + faceC[neighbourOrientation][0]];
                        Point3d cornerB = reorderedCorners[baseIndex + faceC[neighbourOrientation][1]];
                        Point3d cornerC = reorderedCorners[baseIndex + faceC[neighbourOrientation][2]];
                        basePoints.Add(reorderedCorners[baseIndex + cornerOffsets[slotOrder[index]]]);
                        mirroredPoints.Add(CircumCenter(reorderedCorners[baseIndex + cornerOffsets[slotOrder[index]]], cornerA, cornerB, cornerC));
                        baseFaces.Add(new List<Point3d>
                        {
                            reorderedCorners[baseIndex + faceB[neighbourOrientation][0]],
                            reorderedCorners[baseIndex + faceB[neighbourOrientation][1]],
                            reorderedCorners[baseIndex + faceB[neighbourOrientation][2]]
                        });
                        mirroredFaces.Add(new List<Point3d>
                        {
                            CircumCenter(baseFaces[0][0], cornerA, cornerB, cornerC),
                            CircumCenter(baseFaces[0][1], cornerA, cornerB, cornerC),
                            CircumCenter(baseFaces[0][2], cornerA, cornerB, cornerC)
                        });
                        otherFaces.Add(new List<Point3d>
                        {
                            reorderedCorners[baseIndex + faceA[neighbourOrientation][0]],
                            reorderedCorners[baseIndex + faceA[neighbourOrientation][1]],
                            reorderedCorners[baseIndex + faceA[neighbourOrientation][2]]
                        });
                        mirroredOtherFaces.Add(new List<Point3d>
                        {
                            CircumCenter(otherFaces[0][0], cornerA, cornerB, cornerC),
                            CircumCenter(otherFaces[0][1], cornerA, cornerB, cornerC),
                            CircumCenter(otherFaces[0][2], cornerA, cornerB, cornerC)
                        });
                        if (firstOrientations[0] % 2 == 0)
                        {
                            secondOrientations.Add(firstOrientations[0] + 1);
                        }
                        else
                        {
                            secondOrientations.Add(firstOrientations[0] - 1);
                        }
                        GraphModel.Measure link = default(GraphModel.Measure);
                        if (firstOrientations[0] == 1 || firstOrientations[0] == 2 || firstOrientations[0] == 5 || firstOrientations[0] == 6)
                        {
                            link.Start = nodes[pairBuilder.EndIndex];
                            link.End = basePoints[0];
                        }
                        else
                        {
                            link.Start = basePoints[0];
                            link.End = nodes[pairBuilder.EndIndex];
                        }
                        firstSegments.Add(link);
                        if (secondOrientations[0] == 1 || secondOrientations[0] == 2 || secondOrientations[0] == 5 || secondOrientations[0] == 6)
                        {
                            link.Start = nodes[pairBuilder.EndIndex];
                            link.End = mirroredPoints[0];
                        }
                        else
                        {
                            link.Start = mirroredPoints[0];
                            link.End = nodes[pairBuilder.EndIndex];
                        }
                        secondSegments.Add(link);
                        neighbourSegments = new List<GraphModel.Measure>(firstSegments);
                        neighbourSegments.AddRange(secondSegments);
                        neighbourOrientations = new List<int>(firstOrientations);
                        neighbourOrientations.AddRange(secondOrientations);
                        faceSets = new List<List<Point3d>>(baseFaces);
                        faceSets.AddRange(mirroredFaces);
                        List<List<Point3d>> otherSets = new List<List<Point3d>>(otherFaces);
                        otherSets.AddRange(mirroredOtherFaces);
                        allPoints = new List<Point3d>(basePoints);
                        allPoints.AddRange(mirroredPoints);
                        List<GraphModel.Measure> previousSegments = new List<GraphModel.Measure>(neighbourSegments);
                        List<List<Point3d>> previousFaces = new List<List<Point3d>>(faceSets);
                        List<List<Point3d>> previousOthers = new List<List<Point3d>>(otherSets);
                        List<Point3d> previousPoints = new List<Point3d>(allPoints);
                        List<int> previousOrientations = new List<int>(neighbourOrientations);
                        baseFaces = new List<List<Point3d>>();
                        mirroredFaces = new List<List<Point3d>>();
                        basePoints = new List<Point3d>();
                        mirroredPoints = new List<Point3d>();
                        firstOrientations = new List<int>();
                        secondOrientations = new List<int>();
                        firstSegments = new List<GraphModel.Measure>();
                        secondSegments = new List<GraphModel.Measure>();
                        for (j = 0; j < previousSegments.Count; j++)
                        {
                            firstOrientations.Add(previousOrientations[j]);
                            basePoints.Add(previousPoints[j]);
                            mirroredPoints.Add(CircumCenter(previousPoints[j], previousFaces[j][0], previousFaces[j][1], previousFaces[j][2]));
                            baseFaces.Add(new List<Point3d>
                            {
                                previousOthers[j][0],
                                previousOthers[j][1],
                                previousOthers[j][2]
                            });
                            mirroredFaces.Add(new List<Point3d>
                            {
                                CircumCenter(previousOthers[j][0], previousFaces[j][0], previousFaces[j][1], previousFaces[j][2]),
                                CircumCenter(previousOthers[j][1], previousFaces[j][0], previousFaces[j][1], previousFaces[j][2]),
                                CircumCenter(previousOthers[j][2], previousFaces[j][0], previousFaces[j][1], previousFaces[j][2])
                            });
                            if (firstOrientations[j] == 0 || firstOrientations[j] == 1 || firstOrientations[j] == 4 || firstOrientations[j] == 5)
                            {
                                secondOrientations.Add(firstOrientations[j] + 2);
                            }
                            else
                            {
                                secondOrientations.Add(firstOrientations[j] - 2);
                            }
                            GraphModel.Measure pairLink = default(GraphModel.Measure);
                            if (firstOrientations[j] == 1 || firstOrientations[j] == 2 || firstOrientations[j] == 5 || firstOrientations[j] == 6)
                            {
                                pairLink.Start = nodes[pairBuilder.EndIndex];
                                pairLink.End = basePoints[j];
                            }
                            else
                            {
                                pairLink.Start = basePoints[j];
                                pairLink.End = nodes[pairBuilder.EndIndex];
                            }
                            firstSegments.Add(pairLink);
                            if (secondOrientations[j] == 1 || secondOrientations[j] == 2 || secondOrientations[j] == 5 || secondOrientations[j] == 6)
                            {
                                pairLink.Start = nodes[pairBuilder.EndIndex];
                                pairLink.End = mirroredPoints[j];
                            }
                            else
                            {
                                pairLink.Start = mirroredPoints[j];
                                pairLink.End = nodes[pairBuilder.EndIndex];
                            }
                            secondSegments.Add(pairLink);
                        }
                        neighbourSegments = new List<GraphModel.Measure>(firstSegments);
                        neighbourSegments.AddRange(secondSegments);
                        neighbourOrientations = new List<int>(firstOrientations);
                        neighbourOrientations.AddRange(secondOrientations);
                        faceSets = new List<List<Point3d>>(baseFaces);
                        faceSets.AddRange(mirroredFaces);
                        allPoints = new List<Point3d>(basePoints);
                        allPoints.AddRange(mirroredPoints);
                        previousFaces = new List<List<Point3d>>(faceSets);
                        previousPoints = new List<Point3d>(allPoints);
                        previousOrientations = new List<int>(neighbourOrientations);
                        basePoints = new List<Point3d>();
                        mirroredPoints = new List<Point3d>();
                        firstOrientations = new List<int>();
                        secondOrientations = new List<int>();
                        firstSegments = new List<GraphModel.Measure>();
                        secondSegments = new List<GraphModel.Measure>();
                        for (j = 0; j < previousOrientations.Count; j++)
                        {
                            firstOrientations.Add(previousOrientations[j]);
                            basePoints.Add(previousPoints[j]);
                            mirroredPoints.Add(CircumCenter(previousPoints[j], previousFaces[j][0], previousFaces[j][1], previousFaces[j][2]));
                            if (firstOrientations[j] == 0 || firstOrientations[j] == 1 || firstOrientations[j] == 2 || firstOrientations[j] == 3)
                            {
                                secondOrientations.Add(firstOrientations[j] + 4);
                            }
                            else
                            {
                                secondOrientations.Add(firstOrientations[j] - 4);
                            }
                            GraphModel.Measure pairLink = default(GraphModel.Measure);
                            if (firstOrientations[j] == 1 || firstOrientations[j] == 2 || firstOrientations[j] == 5 || firstOrientations[j] == 6)
                            {
                                pairLink.Start = nodes[pairBuilder.EndIndex];
                                pairLink.End = basePoints[j];
                            }
                            else
                            {
                                pairLink.Start = basePoints[j];
                                pairLink.End = nodes[pairBuilder.EndIndex];
                            }
                            firstSegments.Add(pairLink);
                            if (secondOrientations[j] == 1 || secondOrientations[j] == 2 || secondOrientations[j] == 5 || secondOrientations[j] == 6)
                            {
                                pairLink.Start = nodes[pairBuilder.EndIndex];
                                pairLink.End = mirroredPoints[j];
                            }
                            else
                            {
                                pairLink.Start = mirroredPoints[j];
                                pairLink.End = nodes[pairBuilder.EndIndex];
                            }
                            secondSegments.Add(pairLink);
                        }
                        neighbourOrientations = new List<int>(firstOrientations);
                        neighbourOrientations.AddRange(secondOrientations);
                        neighbourSegments = new List<GraphModel.Measure>(firstSegments);
                        neighbourSegments.AddRange(secondSegments);
                    }
                    else
                    {
                        List<GraphModel.Measure> originals = new List<GraphModel.Measure>();
                        List<GraphModel.Measure> reversed = new List<GraphModel.Measure>();
                        List<int> originalOrientations = new List<int>();
                        List<int> reversedOrientations = new List<int>();
                        // Same four-neighbour expansion as at the start, tested on the end
                        // neighbours.
                        if (endOther.Count == 4)
                        {
                            if (layerIds[order[endNeighbours[0]]] == layerIds[order[endNeighbours[1]]] && layerIds[order[endNeighbours[0]]] == layerIds[order[endNeighbours[2]]] && layerIds[order[endNeighbours[0]]] == layerIds[order[endNeighbours[3]]])
                            {
                                for (j = 0; j < endCells.Count; j++)
                                {
                                    originals.Add(orderedSegments[endNeighbours[j]]);
                                    reversed.Add(orderedSegments[endNeighbours[j]]);
                                    originalOrientations.Add(orderedOrientations[endNeighbours[j]]);
                                    if (originalOrientations[j] < 4)
                                    {
                                        reversedOrientations.Add(originalOrientations[j] + 4);
                                    }
                                    else
                                    {
                                        reversedOrientations.Add(originalOrientations[j] - 4);
                                    }
                                }
                                neighbourSegments = new List<GraphModel.Measure>(originals);
                                neighbourSegments.AddRange(reversed);
                                neighbourOrientations = new List<int>(originalOrientations);
                                neighbourOrientations.AddRange(reversedOrientations);
                            }
                            else if (rowIds[order[endNeighbours[0]]] == rowIds[order[endNeighbours[1]]])
                            {
                                for (j = 0; j < endCells.Count; j++)
                                {
                                    originals.Add(orderedSegments[endNeighbours[j]]);
                                    GraphModel.Measure original = orderedSegments[endNeighbours[j]];
                                    GraphModel.Measure swapped = orderedSegments[endNeighbours[j]];
                                    swapped.End = original.Start;
                                    swapped.Start = original.End;
                                    reversed.Add(swapped);
                                    originalOrientations.Add(orderedOrientations[endNeighbours[j]]);
                                    if (originalOrientations[j] == 0 || originalOrientations[j] == 1 || originalOrientations[j] == 4 || originalOrientations[j] == 5)
                                    {
                                        reversedOrientations.Add(originalOrientations[j] + 2);
                                    }
                                    else
                                    {
                                        reversedOrientations.Add(originalOrientations[j] - 2);
                                    }
                                }
                                neighbourSegments = new List<GraphModel.Measure>(originals);
                                neighbourSegments.AddRange(reversed);
                                neighbourOrientations = new List<int>(originalOrientations);
                                neighbourOrientations.AddRange(reversedOrientations);
                            }
                            else
                            {
                                for (j = 0; j < endCells.Count; j++)
                                {
                                    originals.Add(orderedSegments[endNeighbours[j]]);
                                    GraphModel.Measure original = orderedSegments[endNeighbours[j]];
                                    GraphModel.Measure swapped = orderedSegments[endNeighbours[j]];
                                    swapped.End = original.Start;
                                    swapped.Start = original.End;
                                    reversed.Add(swapped);
                                    originalOrientations.Add(orderedOrientations[endNeighbours[j]]);
                                    if (originalOrientations[j] == 0 || originalOrientations[j] == 2 || originalOrientations[j] == 4 || originalOrientations[j] == 6)
                                    {
                                        reversedOrientations.Add(originalOrientations[j] + 1);
                                    }
                                    else
                                    {
                                        reversedOrientations.Add(originalOrientations[j] - 1);
                                    }
                                }
                                neighbourSegments = new List<GraphModel.Measure>(originals);
                                neighbourSegments.AddRange(reversed);
                                neighbourOrientations = new List<int>(originalOrientations);
                                neighbourOrientations.AddRange(reversedOrientations);
                            }
                        }
                    }
                }
                // Same axis construction as at the start, applied to the end's neighbour set.
                if (neighbourSegments.Count == 8)
                {
                    directions = new List<Vector3d>();
                    for (j = 0; j < 8; j++)
                    {
                        GraphModel.Measure neighbour = neighbourSegments[j];
                        Vector3d direction = neighbour.Direction();
                        direction.Normalize();
                        directions.Add(direction);
                    }
                    axisA = default(Vector3d);
                    axisB = default(Vector3d);
                    for (j = 0; j < 8; j++)
                    {
                        axisA += signsA[neighbourOrientations[j]] * directions[j];
                        axisB += signsB[neighbourOrientations[j]] * directions[j];
                    }
                    if (axisA.Length < 1E-10)
                    {
                        axisA = new Vector3d(0.0, 0.0, 0.0);
                    }
                    else
                    {
                        axisA.Normalize();
                    }
                    if (axisB.Length < 1E-10)
                    {
                        axisB = new Vector3d(0.0, 0.0, 0.0);
                    }
                    else
                    {
                        axisB.Normalize();
                    }
                    // A limit turns negative once the diameters pass 4, which reverses the shift.
                    // Example: diameters 5 and 6 at a joint give 4 − 5.5 = −1.5, so the end moves
                    // against its signed axes.
                    adjusted.End = orderedSegments[state.Count].End + (endSignA * axisA + endSignB * axisB) * offsetLimits[state.Count, 1] / endCells.Count;
                }
                else
                {
                    adjusted.End = orderedSegments[state.Count].End;
                }
                // Both Start and End are assigned on every path through the loop body, so each
                // stored segment has both ends set.
                adjustedSegments.Add(adjusted);
                state.Count++;
            }
            // From here on the shifted segments replace the originals; the chains keep the points
            // from before any shift.
            orderedSegments.Clear();
            orderedSegments = new List<GraphModel.Measure>(adjustedSegments);
        }
        // Reference direction for the elevation: +Z.
        Vector3d up = new Vector3d(0.0, 0.0, 1.0);
        List<bool> flipped = new List<bool>();
        List<GraphModel.Measure> oriented = new List<GraphModel.Measure>();
        List<double> slopeCosines = new List<double>();
        List<double> elevations = new List<double>();
        state.Count = 0;
        // Elevation in degrees is 90 − the angle to +Z, with AngleR's radians converted. Example:
        // direction (1, 0, 1) gives 45, straight up 90, straight down −90. The loop runs up to
        // segmentCount, so the traversal must hold one segment per cell block.
        while (state.Count < segmentCount)
        {
            GraphModel.Measure segment = orderedSegments[state.Count];
            Vector3d direction = segment.Direction();
            direction.Normalize();
            double elevation = 90.0 - direction.AngleR(up) * (180.0 / Math.PI);
            elevations.Add(elevation);
            slopeCosines.Add(Math.Cos(elevation * Math.PI / 180.0));
            // Segments rising less than angleLimit are reversed and marked in flipped. Example:
            // with angleLimit 0, a segment at −30 is reversed and now rises at 30; elevations and
            // slopeCosines keep the values from before the reversal.
            if (elevation < angleLimit)
            {
                segment = new GraphModel.Measure(segment.End, segment.Start);
                flipped.Add(item: true);
            }
            else
            {
                flipped.Add(item: false);
            }
            oriented.Add(segment);
            state.Count++;
        }
        cursor = 0;
        List<int> sortedIndices = new List<int>();
        List<GraphModel.Measure> sortedSegments = new List<GraphModel.Measure>();
        state.Count = 0;
        // Regroups each chain by orderMode, with a cursor moving over traversal positions in step
        // with the chains. Unflipped segments go to leading in chain order; flipped ones collect
        // in trailing, which is appended backwards.
        while (state.Count < chains.Count)
        {
            List<GraphModel.Measure> leading = new List<GraphModel.Measure>();
            List<GraphModel.Measure> trailing = new List<GraphModel.Measure>();
            List<int> leadingIds = new List<int>();
            List<int> trailingIds = new List<int>();
            // A one-segment chain adds its segment as it is, flipped or not, since only one of the
            // two lists gets it.
            if (chains[state.Count].Count() - 1 == 1)
            {
                if (flipped[cursor])
                {
                    trailing.Add(oriented[cursor]);
                    // The ids are cell indices taken from order and kept in the same sequence as
                    // the segments, so sortedIndices stays parallel to sortedSegments.
                    trailingIds.Add(order[cursor]);
                }
                else
                {
                    leading.Add(oriented[cursor]);
                    leadingIds.Add(order[cursor]);
                }
                cursor++;
                sortedSegments.AddRange(leading);
                sortedSegments.AddRange(trailing.AsEnumerable().Reverse());
                sortedIndices.AddRange(leadingIds);
                sortedIndices.AddRange(trailingIds.AsEnumerable().Reverse());
            }
            else
            {
                // Mode 1 only separates the two kinds. Example: flags false, true, false, true for
                // s0 to s3 give s0, s2, s3, s1.
                if (orderMode == 1)
                {
                    for (j = 0; j < chains[state.Count].Count() - 1; j++)
                    {
                        if (flipped[cursor])
                        {
                            trailing.Add(oriented[cursor]);
                            trailingIds.Add(order[cursor]);
                        }
                        else
                        {
                            leading.Add(oriented[cursor]);
                            leadingIds.Add(order[cursor]);
                        }
                        cursor++;
                    }
                }
                // Modes 2 to 4 hold back an unflipped segment whose next segment is flipped, and
                // add it to trailing together with that next segment; a flipped segment after a
                // flipped one goes to trailing alone. Mode 2 stores the pair as (next, held), so
                // after reversal the held segment comes first. Mode 3 stores it as (held, next), so
                // the flipped segment comes first.
                if (orderMode == 2)
                {
                    // First segment: flipped goes to trailing, unflipped with an unflipped next
                    // goes to leading, and unflipped with a flipped next is held for the next
                    // step. flipped[cursor + 1] is read, so the chain needs at least two segments.
                    if (flipped[cursor])
                    {
                        trailing.Add(oriented[cursor]);
                        trailingIds.Add(order[cursor]);
                    }
                    else if (!flipped[cursor] && !flipped[cursor + 1])
                    {
                        leading.Add(oriented[cursor]);
                        leadingIds.Add(order[cursor]);
                    }
                    cursor++;
                    // Inner segments, j from 1 to the segment count − 2. The last segment follows
                    // the loop and is never held, since nothing comes after it. Example: flags
                    // false, true, false, false give s2, s3, s0, s1.
                    for (j = 1; j < chains[state.Count].Count() - 2; j++)
                    {
                        if (flipped[cursor] && flipped[cursor - 1])
                        {
                            trailing.Add(oriented[cursor]);
                            trailingIds.Add(order[cursor]);
                        }
                        else if (flipped[cursor])
                        {
                            // Stored as (next, held); once trailing is reversed the held segment
                            // comes before the flipped one.
                            trailing.Add(oriented[cursor]);
                            trailing.Add(oriented[cursor - 1]);
                            trailingIds.Add(order[cursor]);
                            trailingIds.Add(order[cursor - 1]);
                        }
                        else if (!flipped[cursor] && !flipped[cursor + 1])
                        {
                            leading.Add(oriented[cursor]);
                            leadingIds.Add(order[cursor]);
                        }
                        cursor++;
                    }
                    if (flipped[cursor] && flipped[cursor - 1])
                    {
                        trailing.Add(oriented[cursor]);
                        trailingIds.Add(order[cursor]);
                    }
                    else if (flipped[cursor])
                    {
                        trailing.Add(oriented[cursor]);
                        trailing.Add(oriented[cursor - 1]);
                        trailingIds.Add(order[cursor]);
                        trailingIds.Add(order[cursor - 1]);
                    }
                    else
                    {
                        leading.Add(oriented[cursor]);
                        leadingIds.Add(order[cursor]);
                    }
                    cursor++;
                }
                // Mode 3 matches mode 2 except for the order of the stored pair. Example: flags
                // false, true, false, false give s2, s3, s1, s0 here, against s2, s3, s0, s1 in
                // mode 2.
                if (orderMode == 3)
                {
                    if (flipped[cursor])
                    {
                        trailing.Add(oriented[cursor]);
                        trailingIds.Add(order[cursor]);
                    }
                    else if (!flipped[cursor] && !flipped[cursor + 1])
                    {
                        leading.Add(oriented[cursor]);
                        leadingIds.Add(order[cursor]);
                    }
                    cursor++;
                    for (j = 1; j < chains[state.Count].Count() - 2; j++)
                    {
                        if (flipped[cursor] && flipped[cursor - 1])
                        {
                            trailing.Add(oriented[cursor]);
                            trailingIds.Add(order[cursor]);
                        }
                        else if (flipped[cursor])
                        {
                            // Stored as (held, next); after reversal the flipped segment precedes
                            // the held one.
                            trailing.Add(oriented[cursor - 1]);
                            trailing.Add(oriented[cursor]);
                            trailingIds.Add(order[cursor - 1]);
                            trailingIds.Add(order[cursor]);
                        }
                        else if (!flipped[cursor] && !flipped[cursor + 1])
                        {
                            leading.Add(oriented[cursor]);
                            leadingIds.Add(order[cursor]);
                        }
                        cursor++;
                    }
                    if (flipped[cursor] && flipped[cursor - 1])
                    {
                        trailing.Add(oriented[cursor]);
                        trailingIds.Add(order[cursor]);
                    }
                    else if (flipped[cursor])
                    {
                        trailing.Add(oriented[cursor - 1]);
                        trailing.Add(oriented[cursor]);
                        trailingIds.Add(order[cursor - 1]);
                        trailingIds.Add(order[cursor]);
                    }
                    else
                    {
                        leading.Add(oriented[cursor]);
                        leadingIds.Add(order[cursor]);
                    }
                    cursor++;
                }
                // Mode 4 follows mode 3, and may also reverse the held segment before storing the
                // pair.
                if (orderMode == 4)
                {
                    if (flipped[cursor])
                    {
                        trailing.Add(oriented[cursor]);
                        trailingIds.Add(order[cursor]);
                    }
                    else if (!flipped[cursor] && !flipped[cursor + 1])
                    {
                        leading.Add(oriented[cursor]);
                        leadingIds.Add(order[cursor]);
                    }
                    cursor++;
                    if (chains[state.Count].Count() > 2)
                    {
                        for (j = 1; j < chains[state.Count].Count() - 2; j++)
                        {
                            if (flipped[cursor] && flipped[cursor - 1])
                            {
                                trailing.Add(oriented[cursor]);
                                trailingIds.Add(order[cursor]);
                            }
                            else if (flipped[cursor])
                            {
                                GraphModel.Measure previous = oriented[cursor - 1];
                                // The held segment is reversed and written back into oriented when
                                // minus its elevation exceeds angleLimit. It was not flipped, so
                                // its elevation is at least angleLimit, and this can only fire for
                                // a negative angleLimit. Example: angleLimit −20 and elevation 5
                                // give −5 > −20, so it is reversed; flipped is left unchanged.
                                if (0.0 - elevations[cursor - 1] > angleLimit)
                                {
                                    previous = new GraphModel.Measure(previous.End, previous.Start);
                                    oriented[cursor - 1] = previous;
                                }
                                trailing.Add(oriented[cursor - 1]);
                                trailing.Add(oriented[cursor]);
                                trailingIds.Add(order[cursor - 1]);
                                trailingIds.Add(order[cursor]);
                            }
                            else if (!flipped[cursor] && !flipped[cursor + 1])
                            {
                                leading.Add(oriented[cursor]);
                                leadingIds.Add(order[cursor]);
                            }
                            cursor++;
                        }
                        if (flipped[cursor] && flipped[cursor - 1])
                        {
                            trailing.Add(oriented[cursor]);
                            trailingIds.Add(order[cursor]);
                        }
                        else if (flipped[cursor])
                        {
                            GraphModel.Measure previous = oriented[cursor - 1];
                            if (0.0 - elevations[cursor - 1] > angleLimit)
                            {
                                previous = new GraphModel.Measure(previous.End, previous.Start);
                                oriented[cursor - 1] = previous;
                            }
                            trailing.Add(oriented[cursor - 1]);
                            trailing.Add(oriented[cursor]);
                            trailingIds.Add(order[cursor - 1]);
                            trailingIds.Add(order[cursor]);
                        }
                        else
                        {
                            leading.Add(oriented[cursor]);
                            leadingIds.Add(order[cursor]);
                        }
                        cursor++;
                    }
                }
                // leading in chain order, then trailing reversed; the ids get the same treatment,
                // so each sorted segment keeps its cell index.
                sortedSegments.AddRange(leading);
                sortedSegments.AddRange(trailing.AsEnumerable().Reverse());
                sortedIndices.AddRange(leadingIds);
                sortedIndices.AddRange(trailingIds.AsEnumerable().Reverse());
            }
            state.Count++;
        }
        // Only modes 1 to 4 adopt the regrouped lists; any other mode keeps oriented and order in
        // traversal order, with the flipped segments reversed in place.
        if (orderMode == 1 || orderMode == 2 || orderMode == 3 || orderMode == 4)
        {
            oriented.Clear();
            oriented = new List<GraphModel.Measure>(sortedSegments);
            order.Clear();
            // order now maps each new position to a cell index, so every per-cell lookup below
            // follows the regrouped sequence.
            order = new List<int>(sortedIndices);
        }
        // Rejoins the oriented segments with the same rule as the chains; after shifting, reversal
        // and regrouping the paths can differ from the chains.
        joinTolerance = 0.1;
        List<GraphModel.SampleRange> paths = new List<GraphModel.SampleRange>();
        List<Point3d> pathPoints = new List<Point3d>();
        state.Count = 0;
        while (state.Count < oriented.Count)
        {
            GraphModel.Measure segment = oriented[state.Count];
            if (pathPoints.Count == 0)
            {
                pathPoints.Add(segment.Start);
                pathPoints.Add(segment.End);
            }
            else
            {
                Point3d last = pathPoints[pathPoints.Count - 1];
                if (last.DistanceTo(segment.Start) < joinTolerance)
                {
                    pathPoints.Add(segment.End);
                }
                else
                {
                    paths.Add(new GraphModel.SampleRange(pathPoints));
                    pathPoints = new List<Point3d> { segment.Start, segment.End };
                }
            }
            state.Count++;
        }
        if (pathPoints.Count > 0)
        {
            paths.Add(new GraphModel.SampleRange(pathPoints));
        }

        // The chains stored on the mesh are those from before any shift or reversal.
        mesh.SetChains(chains);
        // One offset per position in the current order. Example: with useDiameterOffsets true, a
        // diameter of 1.5 gives 2.5, and a diameter above 4 gives a negative offset.
        List<double> offsets = new List<double>();
        state.Count = 0;
        while (state.Count < order.Count)
        {
            if (useDiameterOffsets)
            {
                offsets.Add(4.0 - diameters[order[state.Count]]);
            }
            else
            {
                offsets.Add(1.0);
            }
            state.Count++;
        }

        List<GraphModel.SampleRange> outlines = new List<GraphModel.SampleRange>();
        Vector3d incoming = default(Vector3d);
        Vector3d outgoing = default(Vector3d);
        Vector3d bisector = default(Vector3d);
        Vector3d difference = default(Vector3d);
        // shapeMode 1: each path becomes an outline with one point per path point. The start is
        // pushed back along the first direction, inner points move along bisector and difference,
        // and the end is pushed forward along the last direction; cursor takes one offset per
        // segment across all paths in turn.
        if (shapeMode == 1)
        {
            cursor = 0;
            // offset carries over between paths: a path's start extension uses the offset last
            // set, which is offsets[0] for the first path and the previous path's last offset
            // after that.
            double offset = 0.0;
            if (divideBySlope)
            {
                offset = offsets[cursor] / slopeCosines[cursor];
            }
            else
            {
                offset = offsets[cursor];
            }
            state.Count = 0;
            while (state.Count < paths.Count)
            {
                GraphModel.SampleRange path = paths[state.Count];
                GraphModel.SampleRange outline = new GraphModel.SampleRange();
                incoming = path.GetPoint(1) - path.GetPoint(0);
                if (normalizeSegments)
                {
                    incoming.Normalize();
                }
                // Example: start (0,0,0), unit direction (1,0,0) and offset 2 give (−1,0,0), since
                // startExtension is 0.5.
                outline.Add(path.GetPoint(0) - startExtension * offset * incoming);
                // Paths of four or more points take this branch; three- and two-point paths are
                // handled below, each still giving one outline point per path point.
                if (path.Count() > 3)
                {
                    for (j = 0; j < path.Count() - 2; j++)
                    {
                        incoming = path.GetPoint(j + 1) - path.GetPoint(j);
                        outgoing = path.GetPoint(j + 2) - path.GetPoint(j + 1);
                        if (normalizeSegments)
                        {
                            incoming.Normalize();
                            outgoing.Normalize();
                        }
                        // Example: incoming (1,0,0), outgoing (0,1,0) and offset 2.5 give bisector
                        // about (0.707, 0.707, 0) and difference about (0.707, −0.707, 0), so the
                        // point moves by about (1.432, −0.866, 0). On a straight run the
                        // difference is the zero vector before normalising.
                        bisector = incoming + outgoing;
                        difference = incoming - outgoing;
                        if (normalizeBisectors)
                        {
                            bisector.Normalize();
                            difference.Normalize();
                        }
                        if (divideBySlope)
                        {
                            offset = offsets[cursor] / slopeCosines[cursor];
                        }
                        else
                        {
                            offset = offsets[cursor];
                        }
                        // cursor steps once per segment, for path.Count() − 2 inner points plus the
                        // end, so it stays aligned with offsets.
                        cursor++;
                        outline.Add(path.GetPoint(j + 1) + bisectorWeight * bisector + offsetWeight * offset * difference);
                    }
                    // With n path points the loop used n − 2 offsets, so this one, for the last
                    // segment, brings the total to n − 1, one per segment.
                    if (divideBySlope)
                    {
                        offset = offsets[cursor] / slopeCosines[cursor];
                    }
                    else
                    {
                        offset = offsets[cursor];
                    }
                    cursor++;
                    outgoing = path.GetPoint(path.Count() - 1) - path.GetPoint(path.Count() - 2);
                    if (normalizeSegments)
                    {
                        outgoing.Normalize();
                    }
                    // Example: end (5,0,0), direction (1,0,0) and offset 2 give (6,0,0), since
                    // endExtension is 0.5.
                    outline.Add(path.GetPoint(path.Count() - 1) + endExtension * offset * outgoing);
                    outlines.Add(outline);
                }
                else if (path.Count() == 3)
                {
                    // Three points: one inner point with the bisector and difference shift, then
                    // the extended end, using two offsets.
                    incoming = path.GetPoint(1) - path.GetPoint(0);
                    outgoing = path.GetPoint(2) - path.GetPoint(1);
                    if (normalizeSegments)
                    {
                        incoming.Normalize();
                        outgoing.Normalize();
                    }
                    bisector = incoming + outgoing;
                    difference = incoming - outgoing;
                    if (normalizeBisectors)
                    {
                        bisector.Normalize();
                        difference.Normalize();
                    }
                    if (divideBySlope)
                    {
                        offset = offsets[cursor] / slopeCosines[cursor];
                    }
                    else
                    {
                        offset = offsets[cursor];
                    }
                    cursor++;
                    outline.Add(path.GetPoint(1) + bisectorWeight * bisector + offsetWeight * offset * difference);
                    if (divideBySlope)
                    {
                        offset = offsets[cursor] / slopeCosines[cursor];
                    }
                    else
                    {
                        offset = offsets[cursor];
                    }
                    cursor++;
                    outline.Add(path.GetPoint(path.Count() - 1) + endExtension * offset * outgoing);
                    outlines.Add(outline);
                }
                else if (path.Count() == 2)
                {
                    // Two points: the outline is the extended start and the extended end, and one
                    // offset is taken for the end.
                    incoming = path.GetPoint(1) - path.GetPoint(0);
                    if (normalizeSegments)
                    {
                        incoming.Normalize();
                    }
                    if (divideBySlope)
                    {
                        offset = offsets[cursor] / slopeCosines[cursor];
                    }
                    else
                    {
                        offset = offsets[cursor];
                    }
                    cursor++;
                    outline.Add(path.GetPoint(path.Count() - 1) + endExtension * offset * incoming);
                    outlines.Add(outline);
                }
                state.Count++;
            }
        }
        else if (shapeMode != 2 && shapeMode != 3 && shapeMode == 4)
        {
            // Reached only for shapeMode 4: the path ends are kept and each inner point moves 0.4
            // along the unit bisector, with no offsets. Paths of three or fewer points give a
            // one-point outline, which takes no values in the range split below. Any shapeMode
            // other than 1 or 4 leaves outlines empty.
            state.Count = 0;
            while (state.Count < paths.Count)
            {
                GraphModel.SampleRange path = paths[state.Count];
                GraphModel.SampleRange outline = new GraphModel.SampleRange();
                outline.Add(path.GetPoint(0));
                if (path.Count() > 3)
                {
                    for (j = 0; j < path.Count() - 2; j++)
                    {
                        incoming = path.GetPoint(j + 1) - path.GetPoint(j);
                        outgoing = path.GetPoint(j + 2) - path.GetPoint(j + 1);
                        if (normalizeSegments)
                        {
                            incoming.Normalize();
                            outgoing.Normalize();
                        }
                        bisector = incoming + outgoing;
                        if (normalizeBisectors)
                        {
                            bisector.Normalize();
                        }
                        cursor++;
                        outline.Add(path.GetPoint(j + 1) + bisectorWeight * bisector);
                    }
                    cursor++;
                    outline.Add(path.GetPoint(path.Count() - 1));
                }
                outlines.Add(outline);
                state.Count++;
            }
        }
        // Rebuilds the per-position values with the possibly regrouped order so they line up with
        // the outlines; tags and the value lists again map non-solid cells through their owner.
        orderedDiameters = new List<double>();
        state.Count = 0;
        while (state.Count < order.Count)
        {
            orderedDiameters.Add(diameters[order[state.Count]]);
            state.Count++;
        }

        orderedFillRatios = new List<double>();
        state.Count = 0;
        while (state.Count < order.Count)
        {
            orderedFillRatios.Add(fillRatios[order[state.Count]]);
            state.Count++;
        }

        orderedTags = new List<double>();
        state.Count = 0;
        // The condition checks tags on every step, so an empty tags list leaves orderedTags empty.
        while (tags.Count > 0 && state.Count < order.Count)
        {
            int index = order[state.Count];
            orderedTags.Add(tags[(index < solidCount) ? index : sourceIndices[index - solidCount]]);
            state.Count++;
        }

        orderedFirst = new List<double>();
        orderedSecond = new List<double>();
        orderedThird = new List<double>();
        orderedFourth = new List<double>();
        if (firstValues.Count > 0)
        {
            state.Count = 0;
            while (state.Count < order.Count)
            {
                int index = order[state.Count];
                int source = ((index < solidCount) ? index : sourceIndices[index - solidCount]);
                orderedFirst.Add(firstValues[source]);
                orderedSecond.Add(secondValues[source]);
                orderedThird.Add(thirdValues[source]);
                orderedFourth.Add(fourthValues[source]);
                state.Count++;
            }
        }

        // Cross-section area π(d/2)² per position. Example: d = 2 gives about 3.1416.
        crossSections = new List<double>();
        state.Count = 0;
        while (state.Count < order.Count)
        {
            double crossSection = Math.PI * Math.Pow(orderedDiameters[state.Count] / 2.0, 2.0);
            crossSections.Add(crossSection);
            state.Count++;
        }

        cursor = 0;
        // For each path the first cross-section is added once extra and then one per segment, so
        // Values gets one entry per path point. Example: a three-point path with areas a and b
        // adds a, a, b. The paths must cover no more segments than there are positions in order.
        state.Values = new List<double>();
        state.Count = 0;
        while (state.Count < paths.Count)
        {
            state.Values.Add(crossSections[cursor]);
            for (j = 0; j < paths[state.Count].Count() - 1; j++)
            {
                state.Values.Add(crossSections[cursor]);
                cursor++;
            }
            state.Count++;
        }
        // ToList runs both WeightSet projections here, once per outline in outline order, with
        // Count starting at 0 and Values as filled above.
        state.Count = 0;
        List<List<double>> sampleLists = outlines.Select(state.GetSampleRange).Select(state.AppendSamples).ToList();
        List<List<double>> fillRatioRanges = new List<List<double>>();
        int fillOffset = 0;
        // Each outline takes outline.Count() − 1 values from the running offset. The total over all
        // outlines must not exceed order.Count, or GetRange throws. With shapeMode 1 the outlines
        // match the paths, which cover every segment once.
        foreach (GraphModel.SampleRange outline in outlines)
        {
            int length = outline.Count() - 1;
            fillRatioRanges.Add(orderedFillRatios.GetRange(fillOffset, length));
            fillOffset += length;
        }
        // Same split as the fill ratios, so the i-th diameter range lines up with the i-th
        // outline's segments.
        List<List<double>> diameterRanges = new List<List<double>>();
        int diameterOffset = 0;
        foreach (GraphModel.SampleRange outline in outlines)
        {
            int length = outline.Count() - 1;
            diameterRanges.Add(orderedDiameters.GetRange(diameterOffset, length));
            diameterOffset += length;
        }
        List<List<double>> tagRanges = new List<List<double>>();
        // Tag ranges are only built when tags were given; otherwise an empty list is stored on the
        // mesh.
        if (orderedTags.Count > 0)
        {
            int tagOffset = 0;
            foreach (GraphModel.SampleRange outline in outlines)
            {
                int length = outline.Count() - 1;
                tagRanges.Add(orderedTags.GetRange(tagOffset, length));
                tagOffset += length;
            }
        }

        List<List<double>> firstRanges = new List<List<double>>();
        List<List<double>> secondRanges = new List<List<double>>();
        List<List<double>> thirdRanges = new List<List<double>>();
        List<List<double>> fourthRanges = new List<List<double>>();
        // All four value lists are split at the same offsets, so their ranges stay parallel to
        // each other and to the outlines.
        if (orderedFirst.Count > 0)
        {
            int valueOffset = 0;
            foreach (GraphModel.SampleRange outline in outlines)
            {
                int length = outline.Count() - 1;
                firstRanges.Add(orderedFirst.GetRange(valueOffset, length));
                secondRanges.Add(orderedSecond.GetRange(valueOffset, length));
                thirdRanges.Add(orderedThird.GetRange(valueOffset, length));
                fourthRanges.Add(orderedFourth.GetRange(valueOffset, length));
                valueOffset += length;
            }
        }

        // Writes every result into the mesh that was passed in; the returned object is that same
        // mesh, changed in place.
        mesh.SetOutlines(outlines);
        mesh.SetSampleLists(sampleLists);
        mesh.SetFillRatioRanges(fillRatioRanges);
        mesh.TagRanges = tagRanges;
        mesh.SetDiameterRanges(diameterRanges);
        mesh.SetFirstRanges(firstRanges);
        mesh.SetSecondRanges(secondRanges);
        mesh.SetThirdRanges(thirdRanges);
        mesh.SetFourthRanges(fourthRanges);
        return mesh;
    }
}
