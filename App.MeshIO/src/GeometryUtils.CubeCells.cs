/*
 * Grows a hexahedral cell mesh by one zero-thickness cube per matched target face. Each target
 * face is matched to the first existing cell that lists it at face slot 0 to 5, and the new
 * eight-corner cell uses that face's points on two opposite sides. The combined face list is then
 * deduplicated, and each new cell gets a layer, row and column (Counts, Keys, Tallies) by shifting
 * neighbours according to the side it grew from. All cells are then bucketed into a layer-by-row
 * grid; when reorder is set, rows are re-sorted by a face-derived average, and rows whose first
 * cell has an odd code are reversed. One GraphMap holds the shared arrays and also the loop
 * counters TargetKey, KeyValue and Threshold, so each loop resets them first, and the delegates
 * taken from it run while those counters hold the current loop's values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using g4;

namespace App.MeshIO {

public static partial class GeometryUtils
{
    /// <summary>
    /// Returns the same topology and mesh instances it received, after storing the results on them.
    /// Cells are indexed with the Groups.Count existing cells first and the added cells after them,
    /// in target-face order.
    /// </summary>
    public static ValueTuple<GraphModel.Graph, GraphModel.Adjacency> BuildCubeCells(GraphModel.Graph topology, GraphModel.Adjacency mesh, int subdivision, bool reorder)
    {
        GraphMap state = new GraphMap();
        // cellRings is indexed as cellRings[layer][row] and lists cell indices. It is always read
        // with the owners' original layers and rows, even after Counts and Keys have been shifted.
        List<List<List<int>>> cellRings = topology.GetRefinedGrid();
        state.TargetKey = 0;
        state.KeyValue = 0;
        state.Threshold = 0;
        // Groups[c] holds the face indices of existing cell c. Its count is the offset at which
        // added cells begin in codes, Counts, Keys, Tallies and Flags.
        state.Groups = mesh.GetChildCellFaces();
        List<List<int>> faces = mesh.GetChildFaces();
        List<int> baseCodes = System.Linq.Enumerable.ToList(mesh.GetChildOctants());
        List<int> targetFaces = System.Linq.Enumerable.ToList(mesh.GetTargetFaces());
        // cellLayers, Levels and cellTallies give each existing cell's layer, row and column. They
        // are copied into Counts, Keys and Tallies below, and only those copies are changed.
        int[] cellLayers = topology.GetChildLayers();
        state.Levels = topology.GetChildRows();
        int[] cellTallies = topology.GetChildColumns();
        state.Points = mesh.GetChildPoints();
        List<int> pointIds = topology.GetChildPointIds();
        List<Point3d> points = mesh.GetChildRawPoints();

        int targetCount = 0;
        if (targetFaces != null)
        {
            targetCount = targetFaces.Count;
        }

        // codes holds one code per cell: existing cells first, then one slot per target face. Only
        // slots for matched targets are written, so unmatched slots stay zero.
        int[] codes = new int[targetCount + state.Groups.Count];
        state.TargetKey = 0;
        // Copies the existing cells' codes, so baseCodes must not be longer than codes.
        while (state.TargetKey < baseCodes.Count)
        {
            codes[state.TargetKey] = baseCodes[state.TargetKey];
            state.TargetKey++;
        }

        state.TargetKey = 0;

        // sides, sourceFaces and ownerCells run in parallel, one entry per added cell in creation
        // order. They hold the face slot the cell grew from, the target face and the owning cell.
        List<int> sides = new List<int>();
        List<int> sourceFaces = new List<int>();
        List<int> ownerCells = new List<int>();

        // cellChildren[c] collects the ordinals, counted among added cells from 0, of the cells
        // grown from existing cell c.
        List<List<int>> cellChildren =
            System.Linq.Enumerable.ToList(
                System.Linq.Enumerable.Select(System.Linq.Enumerable.Range(0, state.Groups.Count), DelegateCache.Instance.NewEmptyList));

        // pyradn receives six quads per added cell, and pyrafc the face indices those quads will
        // have once appended after faces.
        var pyradn = new List<List<int>>();

        var pyrafc = new List<List<int>>();
        // tfp3 receives the eight corner point ids of each added cell.
        var tfp3 = new List<List<int>>();

        // Each target face yields at most one added cell. A face listed by several cells grows
        // only from the lowest-indexed one, and a face no cell lists at slot 0 to 5 grows nothing.
        for (int targetIndex = 0; targetIndex < targetCount; targetIndex++)
        {
            var matcher = new TargetMatcher();
            matcher.Target = targetFaces[targetIndex];
            for (int cellIndex = 0; cellIndex < state.Groups.Count; cellIndex++)
            {
                // side is the position, in this cell's face list, of the first entry
                // matcher.IsTarget accepts, or -1 when none does.
                int side = state.Groups[cellIndex].FindIndex(matcher.IsTarget);

                if (side != -1 && side >= 0 && side < 6)
                {
                    sides.Add(side); sourceFaces.Add(matcher.Target); ownerCells.Add(cellIndex);

                    // TargetKey counts the cells added so far, so it is this cell's ordinal; its
                    // global index is Groups.Count + TargetKey.
                    cellChildren[cellIndex].Add(state.TargetKey);
                    // sideBase pairs opposite slots: sides 0 and 1 give 0, 2 and 3 give 2, and 4
                    // and 5 give 4.
                    int sideBase = side % 2 == 1 ? side - 1 : side;
                    var facePoints = new List<int>();
                    // The face's points are listed twice so that both opposite sides of the new
                    // cell receive them.
                    facePoints.AddRange(faces[matcher.Target]);
                    facePoints.AddRange(faces[matcher.Target]);

                    // Each row of surface names the four corner slots of one hexahedron side, and
                    // rows 2k and 2k+1 are opposite sides.
                    var surface = new int[,] { { 0, 1, 2, 3 }, { 4, 5, 6, 7 }, { 0, 1, 5, 4 }, { 3, 2, 6, 7 }, { 1, 2, 6, 5 }, { 0, 3, 7, 4 } };
                    // order takes the two rows for this axis; for sideBase 2 it is
                    // 0,1,5,4,3,2,6,7.
                    int[] order = surface.Cast<int>().Skip(sideBase * 4).Take(8).ToArray();
                    var mapped = new int[facePoints.Count];
                    // With face points a,b,c,d and sideBase 2, mapped becomes a,b,b,a,d,c,c,d.
                    // Sides {0,1,5,4} and {3,2,6,7} then both read a,b,c,d, so the cell has zero
                    // thickness.
                    for (int slot = 0; slot < order.Length; slot++)
                    {
                        mapped[order[slot]] = facePoints[slot];
                    }

                    // start is this cell's first quad slot in pyradn, at six slots per added cell.
                    int start = 6 * state.TargetKey;
                    for (int row = 0; row < surface.GetLength(0); row++)
                    {
                        var quad = new List<int>();
                        for (int col = 0; col < surface.GetLength(1); col++)
                        {
                            quad.Add(mapped[surface[row, col]]);
                        }

                        // Resize if needed or insert into the List
                        if (start + row >= pyradn.Count)
                        {
                            pyradn.Add(quad);
                        }
                        else
                        {
                            pyradn[start + row] = quad;
                        }
                    }

                    // Faces of added cell k are numbered from faces.Count + 6k to faces.Count + 6k
                    // + 5, matching the order of its quads in pyradn.
                    pyrafc.Add(System.Linq.Enumerable.ToList(System.Linq.Enumerable.Range(faces.Count + 6 * state.TargetKey, 6)));
                    tfp3.Add(System.Linq.Enumerable.ToList(mapped));

                    // The added cell's code is its owner's code with one bit toggled by axis: X
                    // sides toggle 4, Y sides 2, and Z sides 1, for codes 0 to 7. For example,
                    // owner code 5 grown on side 2 gives 7.
                    if (side == 0 || side == 1)
                    {
                        //X
                        codes[state.Groups.Count + state.TargetKey] = baseCodes[cellIndex] < 4 ? baseCodes[cellIndex] + 4 : baseCodes[cellIndex] - 4;
                    }
                    else if (side == 2 || side == 3)
                    {
                        // Y
                        if (baseCodes[cellIndex] == 0 || baseCodes[cellIndex] == 1 || baseCodes[cellIndex] == 4 || baseCodes[cellIndex] == 5)
                            codes[state.Groups.Count + state.TargetKey] = baseCodes[cellIndex] + 2;
                        else
                            codes[state.Groups.Count + state.TargetKey] = baseCodes[cellIndex] - 2;
                    }
                    else if (side == 4 || side == 5)
                    {
                        // Z
                        if (baseCodes[cellIndex] == 0 || baseCodes[cellIndex] == 2 || baseCodes[cellIndex] == 4 || baseCodes[cellIndex] == 6)
                            codes[state.Groups.Count + state.TargetKey] = baseCodes[cellIndex] + 1;
                        else
                            codes[state.Groups.Count + state.TargetKey] = baseCodes[cellIndex] - 1;
                    }

                    state.TargetKey++;
                    // Stops scanning cells so that this target is not grown a second time.
                    break;
                }
            }
        }

        // uab lists each cell's face indices and uac each quad, existing entries first and added
        // ones after, in one shared index space.
        var uab = new List<List<int>>(state.Groups);
        uab.AddRange(pyrafc);
        var uac = new List<List<int>>(faces);
        uac.AddRange(pyradn);
        // ffce holds each quad passed through SortIntList. The joined form of that list is the
        // dedupe key, so two quads collapse exactly when their keys are equal.
        var ffce = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(uac, DelegateCache.Instance.SortIntList));
        var ofaces44 = new List<int>();
        state.Adjacency = new List<List<int>>();
        state.Order = new List<int>();
        // facepp maps a key to four times its unique-face index at first appearance, because
        // ofaces44 grows by four per unique quad.
        Dictionary<string, int> facepp = new Dictionary<string, int>();
        state.TargetKey = 0;
        while (state.TargetKey < ffce.Count)
        {
            string subkey = string.Join(Localization.StringTable.GetString89(), ffce[state.TargetKey]);
            // 如果字典中不存在这个子List，则添加它
            if (!facepp.ContainsKey(subkey))
            {
                // Only the first quad with a given key is kept in state.Adjacency, in first-seen
                // order.
                facepp.Add(subkey, ofaces44.Count);
                state.Adjacency.Add(uac[state.TargetKey]);
                ofaces44.Add(uac[state.TargetKey][0]);
                ofaces44.Add(uac[state.TargetKey][1]);
                ofaces44.Add(uac[state.TargetKey][2]);
                ofaces44.Add(uac[state.TargetKey][3]);
            }

            // Order[i] is the unique face index of quad i. If quad 2 repeats quad 0's key and quad
            // 1 is new, Order is 0,1,0.
            state.Order.Add(facepp[subkey] / 4);

            state.TargetKey++;
        }

        var fl44 = pyradn.Count;
        var flo12 = 6;
        // tallfp flattens every cell's face list and maps each index through state.GetOrder,
        // giving one value per face slot in uab order.
        var tallfp = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(System.Linq.Enumerable.ToList(System.Linq.Enumerable.SelectMany(uab, DelegateCache.Instance.ListAsSequenceS)), state.GetOrder));
        List<List<int>> fangp = new List<List<int>>();
        state.TargetKey = 0;
        // fangp regroups tallfp six entries at a time, for Groups.Count plus (added quads / 6)
        // cells. The groups line up with cells only when every existing cell lists exactly six
        // faces.
        while (state.TargetKey < state.Groups.Count + fl44 / flo12)
        {
            var chunk = new List<int>();
            state.KeyValue = 0;
            while (state.KeyValue < flo12)
            {
                chunk.Add(tallfp[state.TargetKey * flo12 + state.KeyValue]);
                state.KeyValue++;
            }

            fangp.Add(chunk);
            state.TargetKey++;
        }

        // total is the cell count after growth, and added cells occupy indices baseCount to total
        // - 1.
        int total = state.Groups.Count + sourceFaces.Count;
        int added = sourceFaces.Count;
        int baseCount = state.Groups.Count;
        int cellTotal = total;

        // Counts, Keys and Tallies are the layer, row and column of every cell. Entries for added
        // cells start at zero until the loop below assigns them.
        state.Counts = new int[total];
        state.Keys = new int[total];
        state.Tallies = new int[total];
        Array.Copy(System.Linq.Enumerable.ToArray(cellLayers), 0, state.Counts, 0, state.Groups.Count);
        Array.Copy(System.Linq.Enumerable.ToArray(state.Levels), 0, state.Keys, 0, state.Groups.Count);
        Array.Copy(System.Linq.Enumerable.ToArray(cellTallies), 0, state.Tallies, 0, state.Groups.Count);

        // pending[k] becomes 1 once added cell k has been placed, and Flags marks placed cells by
        // global index.
        int[] pending = new int[total - state.Groups.Count];
        state.Flags = new int[total];
        Array.Fill(pending, 0);
        Array.Fill(state.Flags, 0);
        // Runs until every added cell is placed. Each pass takes the lowest-index unplaced cell;
        // sides 0 to 3 also place same-side children of the scanned ring cells, and sides 4 and 5
        // place only the chosen cell.
        while (System.Linq.Enumerable.Sum(pending) != total - state.Groups.Count)
        {
            var checker = new SlotRangeChecker();
            checker.Graph = state;
            var open = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(System.Linq.Enumerable.Where(System.Linq.Enumerable.Select(pending, DelegateCache.Instance.MakeValuePair), DelegateCache.Instance.ValuePairIsZero), DelegateCache.Instance.ValuePairKey));
            // TargetKey is now the global index of the chosen cell, and checker.SlotIndex is its
            // owner.
            state.TargetKey = open[0] + state.Groups.Count;
            checker.SlotIndex = ownerCells[state.TargetKey - state.Groups.Count];
            // layer and checker.Threshold come from the owner's original layer and row, not from
            // Counts and Keys, because they index cellRings.
            var layer = cellLayers[checker.SlotIndex];
            checker.Threshold = state.Levels[checker.SlotIndex];
            var faceSide = sides[state.TargetKey - state.Groups.Count];

            //Lx
            if (faceSide == 0)
            {
                // For side 0, raised gathers children from each existing cell whose current layer
                // is at least the owner's. It keeps those that state.IsFlagged accepts after
                // state.GetGroupIndex maps them, and they reach state.BumpCount at the end.
                var raised = new List<int>();

                state.Threshold = 0;
                while (state.Threshold < state.Groups.Count)
                {
                    if (state.Counts[state.Threshold] >= state.Counts[checker.SlotIndex])
                    {
                        var children = new List<int>(System.Linq.Enumerable.Select(cellChildren[state.Threshold], state.GetGroupIndex));
                        var flagged = new List<int>(System.Linq.Enumerable.Where(children, state.IsFlagged));
                        raised.AddRange(flagged);
                    }

                    state.Threshold++;
                }

                // Each cell in each non-null row of the owner's layer passes its layer, row and
                // column unchanged to its children grown from the same side, and marks them
                // placed.
                foreach (var member in System.Linq.Enumerable.ToList(System.Linq.Enumerable.SelectMany(System.Linq.Enumerable.Where(cellRings[layer], DelegateCache.Instance.ListIsNotNullC), DelegateCache.Instance.ListAsSequenceT)))
                {
                    int count = state.Counts[member];
                    int key = state.Keys[member];
                    int tally = state.Tallies[member];
                    foreach (var child in System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(cellChildren[member], state.GetRelativeIndex)))
                    {
                        if (sides[child - state.Groups.Count] == sides[state.TargetKey - state.Groups.Count])
                        {
                            pending[child - state.Groups.Count] = 1;
                            state.Flags[child] = 1;
                            state.Counts[child] = count;
                            state.Keys[child] = key;
                            state.Tallies[child] = tally;
                        }
                    }
                }

                // After the copies, cells whose Counts entry checker.IsAtOrAboveSlot accepts go to
                // state.IncrementCount, and the raised children then go to state.BumpCount.
                var shifted = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(System.Linq.Enumerable.Where(
                    System.Linq.Enumerable.Select(state.Counts, DelegateCache.Instance.MakeValuePairC),
                    checker.IsAtOrAboveSlot), DelegateCache.Instance.ValuePairKeyC));
                shifted.ForEach(state.IncrementCount);
                raised.ForEach(state.BumpCount);
            }

            // Lx2
            if (faceSide == 1)
            {
                // Side 1 follows side 0, with a strict greater-than on layers. It uses
                // GetLinkIndex and IsMarked for children, then IsAboveSlot, BumpSlot and BumpTotal
                // for the follow-up.
                var raised = new List<int>();
                state.Threshold = 0;
                while (state.Threshold < state.Groups.Count)
                {
                    if (state.Counts[state.Threshold] > state.Counts[checker.SlotIndex])
                    {
                        var children = new List<int>(System.Linq.Enumerable.Select(cellChildren[state.Threshold], state.GetLinkIndex));
                        var marked = new List<int>(System.Linq.Enumerable.Where(children, state.IsMarked));
                        raised.AddRange(marked);
                    }

                    state.Threshold++;
                }

                foreach (var member in System.Linq.Enumerable.ToList(System.Linq.Enumerable.SelectMany(System.Linq.Enumerable.Where(cellRings[layer], DelegateCache.Instance.ListIsNotNullD), DelegateCache.Instance.ListAsSequenceU)))
                {
                    int count = state.Counts[member];
                    int key = state.Keys[member];
                    int tally = state.Tallies[member];
                    foreach (var child in System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(cellChildren[member], state.GetShiftedIndex)))
                    {
                        if (sides[child - state.Groups.Count] == sides[state.TargetKey - state.Groups.Count])
                        {
                            pending[child - state.Groups.Count] = 1;
                            state.Flags[child] = 1;
                            // Side 1 children take the layer after their source cell's, so layer 3
                            // gives 4, while row and column are copied.
                            state.Counts[child] = count + 1;
                            state.Keys[child] = key;
                            state.Tallies[child] = tally;
                        }
                    }
                }

                var shifted = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(System.Linq.Enumerable.Where(
                    System.Linq.Enumerable.Select(state.Counts, DelegateCache.Instance.MakeValuePairE),
                    checker.IsAboveSlot), DelegateCache.Instance.ValuePairKeyE));
                shifted.ForEach(state.BumpSlot);
                raised.ForEach(state.BumpTotal);
            }
            // Ly
            else if (faceSide == 2)
            {
                // For side 2, ringMembers are the cells of the owner's layer that
                // checker.IsAboveThreshold keeps, tested against the owner's original row.
                var ringMembers = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Where(
                    System.Linq.Enumerable.ToList(System.Linq.Enumerable.SelectMany(System.Linq.Enumerable.Where(cellRings[layer], DelegateCache.Instance.ListIsNotNullE), DelegateCache.Instance.ListAsSequenceV)), checker.IsAboveThreshold));
                var raised = new List<int>();
                foreach (var ringMember in ringMembers)
                {
                    var children = new List<int>(System.Linq.Enumerable.Select(cellChildren[ringMember], state.GetTargetIndex));
                    var ready = new List<int>(System.Linq.Enumerable.Where(children, state.IsReady));
                    raised.AddRange(ready);
                }

                // Only the owner's own row is scanned. Its same-side children get the source
                // cell's key plus one (key 2 gives 3), with layer and column copied.
                foreach (int member in System.Linq.Enumerable.ToList(cellRings[layer][checker.Threshold]))
                {
                    int count = state.Counts[member];
                    int key = state.Keys[member];
                    int tally = state.Tallies[member];
                    foreach (var child in System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(cellChildren[member], state.GetNextIndex)))
                    {
                        if (sides[child - state.Groups.Count] == sides[state.TargetKey - state.Groups.Count])
                        {
                            pending[child - state.Groups.Count] = 1;
                            state.Flags[child] = 1;
                            state.Counts[child] = count;
                            state.Tallies[child] = tally;
                            state.Keys[child] = key + 1;
                        }
                    }
                }

                // After the new cells are placed, kept ring members and their IsReady children
                // move up one row.
                foreach (var ringMember in ringMembers)
                {
                    state.Keys[ringMember]++;
                }

                foreach (var raisedCell in raised)
                {
                    state.Keys[raisedCell]++;
                }
            }
            // Ly2
            else if (faceSide == 3)
            {
                // Side 3 keeps ring members by checker.IsAtLeastThreshold, and uses GetPrevIndex
                // and IsOpen for their children.
                var ringMembers = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Where(
                    System.Linq.Enumerable.ToList(System.Linq.Enumerable.SelectMany(System.Linq.Enumerable.Where(cellRings[layer], DelegateCache.Instance.ListIsNotNullF), DelegateCache.Instance.ListAsSequenceW)), checker.IsAtLeastThreshold));
                var raised = new List<int>();
                foreach (var ringMember in ringMembers)
                {
                    var children = new List<int>(System.Linq.Enumerable.Select(cellChildren[ringMember], state.GetPrevIndex));
                    var openCells = new List<int>(System.Linq.Enumerable.Where(children, state.IsOpen));
                    raised.AddRange(openCells);
                }

                foreach (int member in System.Linq.Enumerable.ToList(cellRings[layer][checker.Threshold]))
                {
                    int count = state.Counts[member];
                    int key = state.Keys[member];
                    int tally = state.Tallies[member];
                    foreach (var child in System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(cellChildren[member], state.GetStepIndex)))
                    {
                        if (sides[child - state.Groups.Count] == sides[state.TargetKey - state.Groups.Count])
                        {
                            pending[child - state.Groups.Count] = 1;
                            state.Flags[child] = 1;
                            state.Counts[child] = count;
                            state.Tallies[child] = tally;
                            // Unlike side 2, the new cells keep the source cell's key, and the
                            // kept ring members and raised cells are then moved up one row.
                            state.Keys[child] = key;
                        }
                    }
                }

                foreach (var ringMember in ringMembers)
                {
                    state.Keys[ringMember]++;
                }

                foreach (var raisedCell in raised)
                {
                    state.Keys[raisedCell]++;
                }
            }

            if (faceSide == 4)
            {
                // Side 4 places only this cell. It copies the owner's layer and row and takes the
                // column after the owner's (tally 5 gives 6), and no other cell is shifted.
                int count = state.Counts[checker.SlotIndex];
                int key = state.Keys[checker.SlotIndex];
                int tally = state.Tallies[checker.SlotIndex];
                pending[state.TargetKey - state.Groups.Count] = 1; state.Flags[state.TargetKey] = 1; state.Counts[state.TargetKey] = count;
                state.Keys[state.TargetKey] = key;
                state.Tallies[state.TargetKey] = tally + 1;
            }
            else if (faceSide == 5)
            {
                // Side 5 places only this cell, at the owner's exact layer, row and column. It
                // then passes each cell of the owner's original row to state.BumpUnit, and their
                // children picked by GetSlotIndex and IsDone to state.IncrementUnit.
                int count = state.Counts[checker.SlotIndex];
                int key = state.Keys[checker.SlotIndex];
                int tally = state.Tallies[checker.SlotIndex];
                var ring = System.Linq.Enumerable.ToList(cellRings[layer][checker.Threshold]);
                var raised = new List<int>();
                foreach (var ringMember in ring)
                {
                    var children = new List<int>(System.Linq.Enumerable.Select(cellChildren[ringMember], state.GetSlotIndex));
                    var done = new List<int>(System.Linq.Enumerable.Where(children, state.IsDone));
                    raised.AddRange(done);
                }

                pending[state.TargetKey - state.Groups.Count] = 1; state.Flags[state.TargetKey] = 1; state.Counts[state.TargetKey] = count;
                state.Keys[state.TargetKey] = key;
                state.Tallies[state.TargetKey] = tally;

                ring.ForEach(state.BumpUnit);
                raised.ForEach(state.IncrementUnit);
            }
        }

        // newPointIds concatenates the eight corner ids of each added cell in creation order, so
        // they follow the existing points.
        var newPointIds = System.Linq.Enumerable.ToList(System.Linq.Enumerable.SelectMany(tfp3, DelegateCache.Instance.ListAsSequenceX));

        var newPoints = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(newPointIds, state.GetPointAt));
        // allPoints keeps existing points first and then the added corners. pointIds gets the same
        // ids appended, so index i names the same point in both.
        var allPoints = new List<Point3d>(points);
        allPoints.AddRange(newPoints);
        // permutation is the corner order applied within each block of eight, and as the identity
        // it leaves every block unchanged.
        var permutation = new List<int>() { 0, 1, 2, 3, 4, 5, 6, 7 };
        List<Point3d> orderedPoints = new List<Point3d>(new Point3d[allPoints.Count]);
        pointIds.AddRange(newPointIds);
        var orderedIds = new List<int>(new int[pointIds.Count]);
        int stride = 8;
        state.TargetKey = 0;
        // The copy walks blocks of eight, so allPoints.Count must be a multiple of eight and
        // pointIds at least as long.
        while (state.TargetKey < allPoints.Count)
        {
            state.KeyValue = 0;
            while (state.KeyValue < stride)
            {
                int from = state.TargetKey + permutation[state.KeyValue];
                int to = state.TargetKey + state.KeyValue;
                orderedPoints[to] = allPoints[from];
                orderedIds[to] = pointIds[from];

                state.KeyValue++;
            }

            state.TargetKey = state.TargetKey + stride;
        }

        // The grid gets maxCount + 1 layers of maxKey + 1 rows each, so every layer has the same
        // row count and a shorter layer ends in empty rows.
        var maxCount = System.Linq.Enumerable.Max(state.Counts);
        var maxKey = System.Linq.Enumerable.Max(state.Keys);

        var grid = new List<List<List<int>>>();
        state.TargetKey = 0;
        while (state.TargetKey <= maxCount)
        {
            grid.Add(new List<List<int>>());
            state.KeyValue = 0;
            while (state.KeyValue <= maxKey)
            {
                grid[state.TargetKey].Add(new List<int>());

                state.KeyValue++;
            }

            state.TargetKey++;
        }

        // Buckets cells into grid[layer][row]. For each layer, MatchesPair picks cells, KeyMatches
        // narrows them per row value, and TallyMatches per Threshold value from 0 to maxTally,
        // appending in that order.
        state.TargetKey = 0;
        while (state.TargetKey <= maxCount)
        {
            var levelCells = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(
                System.Linq.Enumerable.Where(
                    System.Linq.Enumerable.Select(state.Counts, DelegateCache.Instance.MakeValuePairI),
                    state.MatchesPair), DelegateCache.Instance.ValuePairKeyI));
            // An empty layer yields 0 here, so its row 0 is still visited and stays empty.
            var maxLevelKey = levelCells.Count > 0 ? System.Linq.Enumerable.Max(System.Linq.Enumerable.Select(levelCells, state.GetKey)) : 0;
            state.KeyValue = 0;
            while (state.KeyValue <= maxLevelKey)
            {
                var keyCells = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Where(levelCells, state.KeyMatches));
                var maxTally = keyCells.Count > 0 ? System.Linq.Enumerable.Max(System.Linq.Enumerable.Select(keyCells, state.GetTally)) : 0;
                state.Threshold = 0;
                while (state.Threshold <= maxTally)
                {
                    var tallyCells = new List<int>(System.Linq.Enumerable.Where(keyCells, state.TallyMatches));

                    grid[state.TargetKey][state.KeyValue].AddRange(tallyCells);

                    state.Threshold++;
                }

                state.KeyValue++;
            }

            state.TargetKey++;
        }

        // tallies is a separate list from state.Tallies, so row reversal below swaps columns only
        // in the list sent to SetCubeColumns.
        var cellGrid = new List<List<List<int>>>(System.Linq.Enumerable.Select(grid, DelegateCache.Instance.CopyNestedListsC));
        var tallies = new List<int>(state.Tallies);
        if (reorder)
        {
            // Each filled row is scored as the mean, over its cells, of the average of the values
            // state.ZValuesOfGroup yields for the groups GetGroup returns from the cell's fangp
            // entries.
            var averages = new List<double>();
            double sum = 0;
            double mean = 0;
            var rankings = new List<List<int>>();
            var positions = new List<List<int>>();
            state.TargetKey = 0;
            while (state.TargetKey < cellGrid.Count)
            {
                averages = new List<double>();
                // filled counts the non-empty rows, and only rows 0 to filled - 1 are scored.
                // These are the filled rows only when the empty ones come last.
                int filled = System.Linq.Enumerable.Count(cellGrid[state.TargetKey], DelegateCache.Instance.ListIsNonEmptyF);
                state.KeyValue = 0;
                while (state.KeyValue < filled)
                {
                    sum = 0;
                    mean = 0;
                    state.Threshold = 0;
                    while (state.Threshold < cellGrid[state.TargetKey][state.KeyValue].Count)
                    {
                        int cell = cellGrid[state.TargetKey][state.KeyValue][state.Threshold];
                        double cellAverage = System.Linq.Enumerable.Average(System.Linq.Enumerable.SelectMany(
                            System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(fangp[cell], state.GetGroup)),
                            state.ZValuesOfGroup));
                        sum += cellAverage;
                        state.Threshold++;
                    }

                    mean = sum / cellGrid[state.TargetKey][state.KeyValue].Count;
                    averages.Add(mean);

                    state.KeyValue++;
                }

                // ranking lists the row indices in sorted order, and OrderBy keeps rows with equal
                // keys in their original order.
                var ranking = System.Linq.Enumerable.ToList(
                    System.Linq.Enumerable.Select(System.Linq.Enumerable.OrderBy(System.Linq.Enumerable.Select(averages, DelegateCache.Instance.MakeDoubleValuePair), DelegateCache.Instance.DoubleValuePairKey), DelegateCache.Instance.DoubleValuePairIndex));
                rankings.Add(ranking);

                state.TargetKey++;
            }

            // positions starts as a copy only to get rows of the right length; the next loop
            // overwrites every entry.
            foreach (List<int> ranked in rankings)
            {
                var copy = new List<int>(ranked);
                positions.Add(copy);
            }

            state.TargetKey = 0;
            while (state.TargetKey < cellGrid.Count)
            {
                int filled = System.Linq.Enumerable.Count(cellGrid[state.TargetKey], DelegateCache.Instance.ListIsNonEmptyG);
                state.KeyValue = 0;
                while (state.KeyValue < filled)
                {
                    // positions is the inverse of ranking and gives each old row its new index.
                    // Ranking 1,2,0 yields positions 2,0,1, so old row 0 moves to row 2.
                    positions[state.TargetKey][rankings[state.TargetKey][state.KeyValue]] = state.KeyValue;

                    state.KeyValue++;
                }

                state.TargetKey++;
            }

            // snapshot keeps the pre-move rows, so writing a row's new place cannot overwrite a
            // row not yet read.
            var snapshot = new List<List<List<int>>>(System.Linq.Enumerable.Select(cellGrid, DelegateCache.Instance.CopyNestedListsD));
            state.TargetKey = 0;
            while (state.TargetKey < snapshot.Count)
            {
                int filled = System.Linq.Enumerable.Count(snapshot[state.TargetKey], DelegateCache.Instance.ListIsNonEmptyH);
                state.KeyValue = 0;
                while (state.KeyValue < filled)
                {
                    int target = positions[state.TargetKey][state.KeyValue];
                    cellGrid[state.TargetKey][target] = new List<int>(snapshot[state.TargetKey][state.KeyValue]);

                    state.KeyValue++;
                }

                state.TargetKey++;
            }

            // Keys of existing and new cells are remapped through positions using the keys from
            // before the move, hence the clone. A row past the filled ones was not moved and keeps
            // its key.
            int[] previousKeys = state.Keys.Clone() as int[];
            state.TargetKey = 0;
            while (state.TargetKey < total)
            {
                // With positions 2,0,1 for a cell's layer, a cell whose key was 0 gets key 2.
                List<int> moved = positions[state.Counts[state.TargetKey]];
                state.Keys[state.TargetKey] = previousKeys[state.TargetKey] < moved.Count ? moved[previousKeys[state.TargetKey]] : previousKeys[state.TargetKey];

                state.TargetKey++;
            }
        }

        state.TargetKey = 0;
        // Runs whether or not reorder is set, on the rows as they stand after any reordering.
        while (state.TargetKey < cellGrid.Count)
        {
            state.KeyValue = 0;
            while (state.KeyValue < cellGrid[state.TargetKey].Count)
            {
                if (cellGrid[state.TargetKey][state.KeyValue].Count > 0)
                {
                    var row = cellGrid[state.TargetKey][state.KeyValue];
                    int code = codes[cellGrid[state.TargetKey][state.KeyValue][0]];
                    // Rows whose first cell has code 1, 3, 5 or 7 (bit 1, the row bit) are reversed
                    // in place in cellGrid, so they run in the opposite direction. In an odd-length
                    // row the middle cell keeps its place.
                    if (code == 1 || code == 3 || code == 5 || code == 7)
                    {
                        row.Reverse();
                        var halsize = row.Count / 2;
                        state.Threshold = 0;
                        // Swaps the tallies of mirrored pairs in the reversed row. Row 7,8,9 with
                        // tallies 0,1,2 becomes 9,8,7, with cell 9 at 0 and cell 7 at 2.
                        while (state.Threshold < halsize)
                        {
                            int first = row[state.Threshold];
                            int last = row[row.Count - 1 - state.Threshold];
                            int swap = tallies[first];
                            tallies[first] = tallies[last];
                            tallies[last] = swap;

                            state.Threshold++;
                        }
                    }
                }

                state.KeyValue++;
            }

            state.TargetKey++;
        }

        // Writes the grid, codes, corner points and ids, and the existing, added and total cell
        // counts. It also writes per-cell layers, rows and the swapped column list.
        topology.SetCubeGrid(cellGrid);
        mesh.SetCubeCodes(codes);
        mesh.SetCubeCorners(orderedPoints);
        mesh.SetCubeCornerIds(orderedIds);
        mesh.SetSolidCount(baseCount);
        mesh.SetAddedCount(added);
        mesh.SetCellCount(cellTotal);
        topology.SetCubeLayers(state.Counts);
        topology.SetCubeRows(state.Keys);
        topology.SetCubeColumns(tallies.ToArray());
        // CubeOwners pairs each added cell with its owner, and GrownCubes lists for each existing
        // cell the ordinals of the cells grown from it.
        mesh.CubeOwners = ownerCells;
        mesh.GrownCubes = cellChildren;
        return new ValueTuple<GraphModel.Graph, GraphModel.Adjacency>(topology, mesh);
    }
}
}
