/*
 * Walks the cells of an adjacency structure from a start cell and groups them into strips, and
 * strips into groups. For each cell it records its group, its strip, its position in the strip and
 * eight corner values. A strip grows one cell at a time across a face shared with a neighbouring
 * cell, first one way from its start cell and then the other. Further strips start from faces
 * given by ReadSecondary and ReadTertiary, first on one side of the group's start (track 1) and
 * then on the other side (track 2). When both tracks are used up, a new group starts at the
 * lowest-numbered unvisited cell, and afterwards the strip ids are renumbered into side-by-side
 * order. BuildAdjacency takes the layers of such a Graph, gives each group a bounding box and asks
 * an EdgeOcclusionTester which ordered pairs of groups are occluded.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Linq;

namespace App.MeshIO;

public static partial class GeometryUtils
{
    /// <summary>
    /// Returns the finished Graph together with data.Adjacency after its slot and face setters have
    /// run. start must be a valid cell index. orientation only picks how the four stored side slots
    /// map to a-d in the final pass, and any value other than the four named ones throws.
    /// </summary>
    public static (GraphModel.Graph, GraphModel.Adjacency) Traverse(int start, GraphModel.Orientation orientation, GraphModel.Adjacency adjacency)
    {
        // SegmentData is passed by ref to ReadPrimary, ReadSecondary, ReadTertiary and StoreSlots,
        // so the per-cell index arrays allocated below live in this one value across all those
        // calls.
        SegmentData data = default;
        data.Source = orientation;
        data.Adjacency = adjacency;
        // N lists face ids per cell, and the walk treats two cells as neighbours when the same
        // face id appears in both lists. Nn holds a list of ints per face id, which the checks
        // below compare by intersection.
        List<List<int>> N = data.Adjacency.GetCellFaces();
        List<List<int>> Nn = data.Adjacency.GetFaces();
        // iu and i0 are reused as loop indices. During the walk, i0 counts the cells stored so
        // far, and that count drives the outer loop.
        int iu = 0;
        int i0 = 0;
        int k = 0;
        data.IndexB = new int[N.Count];
        data.IndexC = new int[N.Count];
        data.IndexD = new int[N.Count];
        data.IndexE = new int[N.Count];
        var Z_all = new List<List<List<int>>>();
        // These are per-cell results. Z_pol is the group index, and Z_cur is the strip id within
        // the group, later replaced by the strip's position. Z_flip is the cell's position inside
        // its strip.
        int[] Z_pol = new int[N.Count];
        int[] Z_cur = new int[N.Count];
        int[] Z_flip = new int[N.Count];
        // Every flag starts true, and each test below that reads Z_flag requires it to be true.
        var Z_flag = Enumerable.Repeat(true, N.Count).ToArray();
        // cases[cell] becomes 1 once the cell has been placed in a strip; 0 means unvisited.
        int[] cases = new int[N.Count];
        // polygon_id is the id of the current strip within the current group, and -1 before the
        // group's first strip. polygon_count counts closed groups.
        int polygon_id = -1;
        int the_next_polygon = start;
        // nghbr is the cell the current strip starts from. nghbr_base is the cell that started the
        // current group, which the switch to track 2 returns to.
        int nghbr = the_next_polygon;
        int nghbr_base = the_next_polygon;
        data.IndexA = new int[N.Count];
        data.IndexA[the_next_polygon] = 0;
        // ReadPrimary returns a slot in N[cell], meaning the position of the face through which
        // the strip leaves the cell first.
        int edge_case = ReadPrimary(nghbr, ref data);
        int polygon_count = 0;
        // Z_in gathers the ids of strips started on track 1, and Z_out those started on track 2.
        // They are joined into one ordered list when the group closes.
        List<int> Z_in = new();
        List<int> Z_out = new();
        List<List<int>> Z_lists = new();
        List<int> tempList = new();
        List<List<int>> groupStrips = new();
        List<int> polygons_included = new();
        // track is 1 while new strips are searched for on the first side of the group's start
        // cell, and 2 after switching to the other side.
        int track = 1;
        bool found_warp_weft = false;
        List<int> stripCounts = new();
        List<int> forwardCells = new();
        List<int> backwardCells = new();
        // The count is taken again on every pass. Since all flags stay true it equals N.Count, so
        // the loop runs until i0 has counted every cell.
        while (i0 < Z_flag.Count(flag => flag))
        {
            int this_edge_case;
            int the_current_point;
            int next_adjacent;
            // Check if starting cell satisfies the rule
            if (nghbr < 0 || cases[nghbr] == 1 || !Z_flag[nghbr])
            {
                // The || short-circuits, so cases is never indexed with -1. Either way the current
                // start is unusable, and the search below picks a new one.
                if (nghbr < 0 || cases[nghbr] == 1)
                {
                    nghbr = -1;
                    nghbr_base = -1;
                    track = 1;
                }
                else
                {
                    cases[nghbr] = 1;
                    nghbr = -1;
                }

                // After the resets above this test holds, so the scan always runs and takes the
                // lowest-indexed cell with cases 0.
                if (nghbr < 0 || cases[nghbr] == 1 || !Z_flag[nghbr])
                {
                    // Find the first untouched cell and make it the starting one
                    int[] cases_unknown = new int[N.Count];
                    int cases_unknown_count = 0;
                    iu = 0;
                    for (; iu < cases.Length; iu++)
                    {
                        if (cases[iu] == 0)
                        {
                            cases_unknown[cases_unknown_count] = iu;
                            cases_unknown_count++;
                        }
                    }

                    // The buffer is trimmed to the number of unvisited cells found. Only element 0
                    // is used, and -1 means none is left.
                    Array.Resize(ref cases_unknown, cases_unknown_count);
                    nghbr = cases_unknown.Length > 0 ? cases_unknown[0] : -1;
                    nghbr_base = cases_unknown.Length > 0 ? cases_unknown[0] : -1;
                    if (nghbr != -1)
                    {
                        data.IndexA[nghbr] = 0;
                        if (Z_flag[nghbr])
                        {
                            edge_case = ReadPrimary(nghbr, ref data);
                        }
                    }

                    track = 1;
                    // A valid new start means the previous group is complete. Its strip ids are
                    // joined as reversed Z_out followed by Z_in. For example, Z_in [0,1,2] and
                    // Z_out [3,4] give [4,3,0,1,2]: the track 2 strips latest first, then the
                    // track 1 strips in the order found.
                    if (nghbr >= 0 && cases[nghbr] == 0 && Z_flag[nghbr])
                    {
                        tempList = Enumerable.Reverse(Z_out.AsEnumerable()).Concat(Z_in).ToList();
                        Z_lists.Add(tempList);
                        Z_in = new List<int>();
                        Z_out = new List<int>();
                        polygon_count += 1;
                        if (polygons_included.Count > 0)
                        {
                            groupStrips.Add(polygons_included);
                        }

                        polygons_included = new List<int>();
                        Z_all.Add(groupStrips);
                        groupStrips = new List<List<int>>();
                        // Strip ids run from 0 to polygon_id, so polygon_id + 1 is the number of
                        // strips in the closing group. For example, ids 0..4 give 5.
                        stripCounts.Add(polygon_id + 1);
                        polygon_id = -1;
                    }
                }
            }

            if (nghbr != -1)
            {
                // The leaving slot is read again for whichever cell starts this strip, including a
                // start chosen by the previous strip's search near the end of the inner loop.
                edge_case = ReadPrimary(nghbr, ref data);
            }

            this_edge_case = edge_case;
            the_next_polygon = nghbr;
            the_current_point = 0;
            next_adjacent = 1;
            if (cases[the_next_polygon] == 0 && Z_flag[the_next_polygon])
            {
                forwardCells = new List<int>();
                backwardCells = new List<int>();
                // Each new strip gets the next id and is filed under the current track.
                polygon_id += 1;
                if (track == 1)
                {
                    Z_in.Add(polygon_id);
                }
                else
                {
                    Z_out.Add(polygon_id);
                }

                // target_point is the face the strip crosses next. It is taken from
                // N[the_next_polygon], so this scan finds at least the current cell itself, and
                // the loop below starts.
                int target_point = N[the_next_polygon][this_edge_case];
                int lazy_access_first = -1;
                int lazy_access_second = -1;
                for (int i1 = 0; i1 < N.Count; i1++)
                {
                    for (int i2 = 0; i2 < N[i1].Count; i2++)
                    {
                        if (N[i1][i2] == target_point)
                        {
                            lazy_access_first = i1;
                            lazy_access_second = i2;
                        }
                    }
                }

                // Each pass stores one cell and then picks the next one. The forward leg runs
                // first (next_adjacent 1) and the backward leg from the start cell second
                // (next_adjacent 2). The loop ends when lazy_access_first is -1.
                while (lazy_access_first != -1)
                {
                    cases[the_next_polygon] = 1;
                    Z_pol[the_next_polygon] = polygon_count;
                    Z_cur[the_next_polygon] = polygon_id;
                    int temp_swap;
                    int temp_swap_patch;
                    // Slots pair up as (0,1), (2,3) and so on. An odd slot's partner is the one
                    // below it and an even slot's is the one above, so 4 pairs with 5 and 5 with
                    // 4.
                    if (this_edge_case % 2 == 1) // if odd
                    {
                        temp_swap = this_edge_case;
                        temp_swap_patch = this_edge_case - 1;
                    }
                    else
                    {
                        temp_swap = this_edge_case;
                        temp_swap_patch = this_edge_case + 1;
                    }

                    // On the backward leg the slot and its partner are handed to StoreSlots in the
                    // opposite order from the forward leg.
                    if (next_adjacent == 2)
                    {
                        int replace = temp_swap;
                        temp_swap = temp_swap_patch;
                        temp_swap_patch = replace;
                    }

                    StoreSlots(the_next_polygon, temp_swap, temp_swap_patch, ref data);
                    // The cell also goes into polygons_included, but that list is replaced after
                    // the loop by the ordered strip.
                    i0 += 1;
                    polygons_included.Add(the_next_polygon);
                    if (next_adjacent == 1)
                    {
                        forwardCells.Add(the_next_polygon);
                    }
                    else
                    {
                        backwardCells.Add(the_next_polygon);
                    }

                    int base_polygon_tracker = the_next_polygon;
                    lazy_access_first = -1;
                    lazy_access_second = -1;
                    // This finds a cell other than the current one that contains target_point,
                    // taking the last one in scan order if there are several. lazy_access_second
                    // is the slot of that face in the found cell.
                    for (int i1 = 0; i1 < N.Count; i1++)
                    {
                        for (int i2 = 0; i2 < N[i1].Count; i2++)
                        {
                            if (N[i1][i2] == target_point && i1 != the_next_polygon) // found.
                            {
                                lazy_access_first = i1;
                                lazy_access_second = i2;
                            }
                        }
                    }

                    this_edge_case = lazy_access_second;
                    the_next_polygon = lazy_access_first;
                    the_current_point = target_point;
                    // Each candidate k below the cell's split count is tested in turn. The
                    // neighbour is accepted when its k-th up-face shares exactly two Nn entries
                    // with the crossed face and exactly two with the up-face chosen (via IndexA)
                    // for the cell just stored. The first k that passes is kept, so if k=0 fails
                    // and k=1 passes, IndexA[next] becomes 1.
                    if (the_next_polygon >= 0 && cases[the_next_polygon] == 0)
                    {
                        for (k = 0; k < data.Adjacency.GetSplitCounts()[the_next_polygon]; k++)
                        {
                            var common_to_point = Nn[the_current_point];
                            var common_to_polygon = Nn[data.Adjacency.GetZUpFaces()[the_next_polygon][k]];
                            var common_to_original = Nn[data.Adjacency.GetZUpFaces()[base_polygon_tracker][data.IndexA[base_polygon_tracker]]];
                            var original_to_polygon =
                                new List<int>(common_to_point.Intersect(common_to_polygon));
                            var original_to_ending =
                                new List<int>(common_to_original.Intersect(common_to_polygon));
                            if (original_to_polygon.Count != 2 || original_to_ending.Count != 2)
                            {
                                found_warp_weft = false;
                            }
                            else
                            {
                                // This cell is adjacent to the found cell
                                found_warp_weft = true;
                                data.IndexA[the_next_polygon] = k;
                                break;
                            }
                        }
                    }

                    // When the forward leg cannot continue, the walk goes back to the strip's
                    // start cell and leaves it through the partner of the starting slot.
                    // next_adjacent becomes 2 so that later cells go into backwardCells.
                    if (the_next_polygon < 0 || !found_warp_weft || cases[the_next_polygon] == 1 ||
                        !Z_flag[the_next_polygon])
                    {
                        // This cell is not the proper new selection; go the other way from the start.
                        if (next_adjacent == 1)
                        {
                            the_next_polygon = nghbr;
                            base_polygon_tracker = the_next_polygon;
                            // For example, if ReadPrimary gave slot 2, the backward leg leaves
                            // through slot 3.
                            this_edge_case = edge_case % 2 == 1
                                ? edge_case - 1
                                : edge_case + 1;
                            target_point = N[the_next_polygon][this_edge_case];
                            lazy_access_first = -1;
                            lazy_access_second = -1;
                            for (int i1 = 0; i1 < N.Count; i1++)
                            {
                                for (int i2 = 0; i2 < N[i1].Count; i2++)
                                {
                                    if (N[i1][i2] == target_point && i1 != the_next_polygon) // found.
                                    {
                                        lazy_access_first = i1;
                                        lazy_access_second = i2;
                                    }
                                }
                            }

                            // The found cell and its entry slot take over, just as at the end of a
                            // forward step.
                            this_edge_case = lazy_access_second;
                            the_next_polygon = lazy_access_first;
                            next_adjacent++;
                            the_current_point = target_point;
                            if (the_next_polygon >= 0 && cases[the_next_polygon] == 0)
                            {
                                for (k = 0; k < data.Adjacency.GetSplitCounts()[the_next_polygon]; k++)
                                {
                                    var current_common = Nn[the_current_point];
                                    var possible_common = Nn[data.Adjacency.GetZUpFaces()[the_next_polygon][k]];
                                    var starting_common = Nn[data.Adjacency.GetZUpFaces()[base_polygon_tracker][data.IndexA[base_polygon_tracker]]];
                                    var starting_to_current = new List<int>(current_common.Intersect(possible_common));
                                    var starting_to_possible = new List<int>(starting_common.Intersect(possible_common));
                                    if (starting_to_current.Count != 2 || starting_to_possible.Count != 2)
                                    {
                                        found_warp_weft = false;
                                    }
                                    else
                                    {
                                        found_warp_weft = true;
                                        data.IndexA[the_next_polygon] = k;
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    // If the backward leg fails too, both ends of the strip have been reached.
                    // Clearing both values ends the loop after this pass.
                    if (the_next_polygon < 0 || !found_warp_weft || cases[the_next_polygon] == 1 ||
                        !Z_flag[the_next_polygon])
                    {
                        if (next_adjacent == 2)
                        {
                            the_next_polygon = -1;
                            lazy_access_first = -1;
                        }
                    }

                    // The next cell was entered through lazy_access_second, so it is left through
                    // that slot's partner. For example, a cell entered at slot 2 is left through
                    // slot 3.
                    if (the_next_polygon != -1)
                    {
                        this_edge_case = this_edge_case % 2 == 1 ? this_edge_case - 1 : this_edge_case + 1;
                        target_point = N[the_next_polygon][this_edge_case];
                    }

                    // The strip cannot continue, so the cell that will start the next strip is
                    // sought. On track 1 the search leaves from nghbr's ReadSecondary slot, and on
                    // track 2 from its ReadTertiary slot. The check uses the old nghbr as
                    // base_polygon_tracker.
                    if (the_next_polygon < 0 || !found_warp_weft)
                    {
                        int nEnei_end =
                            track == 1
                                ? ReadSecondary(nghbr, ref data)
                                : ReadTertiary(nghbr, ref data);
                        int the_last_point = N[nghbr][nEnei_end];
                        the_current_point = the_last_point;
                        int the_last_polygon = -1;
                        for (int i = 0; i < N.Count; i++)
                        {
                            for (int j = 0; j < N[i].Count; j++)
                            {
                                if (N[i][j] == the_last_point && i != nghbr) // found.
                                {
                                    the_last_polygon = i;
                                }
                            }
                        }

                        // nghbr is overwritten with the cell across that face. If it is valid and
                        // unvisited, the outer loop starts the next strip of the same group from
                        // it.
                        the_next_polygon = nghbr;
                        base_polygon_tracker = the_next_polygon;
                        nghbr = the_last_polygon;
                        the_next_polygon = nghbr;
                        if (the_next_polygon >= 0 && cases[the_next_polygon] == 0)
                        {
                            for (k = 0; k < data.Adjacency.GetSplitCounts()[the_next_polygon]; k++)
                            {
                                var current_common = Nn[the_current_point];
                                var possible_common = Nn[data.Adjacency.GetZUpFaces()[the_next_polygon][k]];
                                var starting_common = Nn[data.Adjacency.GetZUpFaces()[base_polygon_tracker][data.IndexA[base_polygon_tracker]]];
                                var starting_to_current = new List<int>(current_common.Intersect(possible_common));
                                var starting_to_possible = new List<int>(starting_common.Intersect(possible_common));
                                if (starting_to_current.Count != 2 || starting_to_possible.Count != 2)
                                {
                                    found_warp_weft = false;
                                }
                                else
                                {
                                    found_warp_weft = true;
                                    data.IndexA[the_next_polygon] = k;
                                    break;
                                }
                            }
                        }

                        if (the_next_polygon < 0 || !found_warp_weft || cases[the_next_polygon] == 1 ||
                            !Z_flag[the_next_polygon])
                        {
                            // Track 1 is used up, so the walk returns to the group's first cell
                            // nghbr_base and searches from its ReadTertiary slot on the other
                            // side. track becomes 2, so later strips search from their own
                            // ReadTertiary slot.
                            if (track == 1)
                            {
                                the_next_polygon = nghbr_base;
                                base_polygon_tracker = the_next_polygon;
                                nEnei_end = ReadTertiary(nghbr_base, ref data);
                                target_point = N[the_next_polygon][nEnei_end];
                                the_last_polygon = -1;
                                for (int i2 = 0; i2 < N.Count; i2++)
                                {
                                    for (int i3 = 0; i3 < N[i2].Count; i3++)
                                    {
                                        if (N[i2][i3] == target_point && i2 != the_next_polygon) // found.
                                        {
                                            the_last_polygon = i2;
                                        }
                                    }
                                }

                                nghbr = the_last_polygon;
                                the_next_polygon = nghbr;
                                track++;
                                the_current_point = target_point;
                                if (the_next_polygon >= 0 && cases[the_next_polygon] == 0)
                                {
                                    for (k = 0; k < data.Adjacency.GetSplitCounts()[the_next_polygon]; k++)
                                    {
                                        var current_common = Nn[the_current_point];
                                        var possible_common = Nn[data.Adjacency.GetZUpFaces()[the_next_polygon][k]];
                                        var starting_common =
                                            Nn[data.Adjacency.GetZUpFaces()[base_polygon_tracker][data.IndexA[base_polygon_tracker]]];
                                        var starting_to_current =
                                            new List<int>(current_common.Intersect(possible_common));
                                        var starting_to_possible =
                                            new List<int>(starting_common.Intersect(possible_common));
                                        if (starting_to_current.Count != 2 || starting_to_possible.Count != 2)
                                        {
                                            found_warp_weft = false;
                                        }
                                        else
                                        {
                                            found_warp_weft = true;
                                            data.IndexA[the_next_polygon] = k;
                                            break;
                                        }
                                    }
                                }
                            }
                        }

                        if (the_next_polygon < 0 || !found_warp_weft || cases[the_next_polygon] == 1 ||
                            !Z_flag[the_next_polygon])
                        {
                            // Track 2 is used up as well. nghbr -1 makes the outer loop close this
                            // group and look for a new start.
                            if (track == 2)
                            {
                                the_next_polygon = -1;
                                nghbr = -1;
                            }
                        }
                    }
                }

                // order the cells of this strip
                k = 0;
                // Backward cells take positions counting down to 0, and forward cells follow them,
                // starting with the strip's start cell. For example, backward [b0,b1] and forward
                // [s,f1,f2] give b1=0, b0=1, s=2, f1=3, f2=4.
                for (; k < backwardCells.Count; k++)
                {
                    Z_flip[backwardCells[k]] = backwardCells.Count - k - 1;
                }

                k = 0;
                for (; k < forwardCells.Count; k++)
                {
                    Z_flip[forwardCells[k]] = backwardCells.Count + k;
                }
            }

            // This list uses the same order as Z_flip, so each cell's index in it equals its
            // position. Empty results are not added as strips.
            polygons_included = Enumerable.Reverse(backwardCells.AsEnumerable()).Concat(forwardCells).ToList();
            if (polygons_included.Count > 0)
            {
                groupStrips.Add(polygons_included);
            }

            polygons_included = new List<int>();
        }

        // The loop closes a group only when a new one starts, so the last group is closed here in
        // the same way.
        Z_all.Add(groupStrips);
        stripCounts.Add(polygon_id + 1);
        tempList = Enumerable.Reverse(Z_out.AsEnumerable()).Concat(Z_in).ToList();
        Z_lists.Add(tempList);
        polygon_count++;

        // Copying Z_lists gives Z_true lists of the right sizes, which the loop below then
        // overwrites.
        var Z_true = new List<List<int>>();
        foreach (var list in Z_lists)
        {
            var listo = new List<int>(list);
            Z_true.Add(listo);
        }

        // Z_true[iu] becomes the inverse of Z_lists[iu], mapping strip id to position. For
        // example, [4,3,0,1,2] gives [2,3,4,1,0], so strip 0 sits at position 2. This relies on
        // each list being a permutation of 0..stripCounts[iu]-1.
        iu = 0;
        for (; iu < polygon_count; iu++)
        {
            i0 = 0;
            for (; i0 < stripCounts[iu]; i0++)
            {
                Z_true[iu][Z_lists[iu][i0]] = i0;
            }
        }

        // This deep copy lets strips move within Z_all without reading a slot that has already
        // been overwritten.
        var layersCopy =
            Z_all.Select(ue => ue.Select(u => new List<int>(u)).ToList())
                .ToList();
        iu = 0;
        for (; iu < polygon_count; iu++)
        {
            // groupStrips was filled in strip id order with non-empty strips only. Strip i0 is
            // moved to its position Z_true[iu][i0].
            int total = layersCopy[iu].Count(this_list => this_list.Count > 0);
            i0 = 0;
            for (; i0 < total; i0++)
            {
                int pos = Z_true[iu][i0];
                Z_all[iu][pos] = new List<int>(layersCopy[iu][i0]);
            }
        }

        // Each cell's strip id is read from the snapshot and replaced by that strip's position in
        // its group.
        int[] previous_order = Z_cur.Clone() as int[];
        iu = 0;
        for (; iu < N.Count; iu++)
        {
            Z_cur[iu] = Z_true[Z_pol[iu]][previous_order[iu]];
        }

        int[] neighbours = new int[N.Count];
        int[] neighbour_edges = new int[N.Count];
        int[] slot_a = new int[N.Count];
        int[] slot_b = new int[N.Count];
        int[] slot_c = new int[N.Count];
        int[] slot_d = new int[N.Count];
        int[] nodes = new int[N.Count];
        int[] opposite_nodes = new int[N.Count];
        int[] corner_a = new int[N.Count];
        int[] corner_b = new int[N.Count];
        int[] corner_c = new int[N.Count];
        int[] corner_d = new int[N.Count];
        int[][] corners = new int[N.Count][];
        iu = 0;
        // This pass runs per cell and uses IndexA as the chosen k. IndexA is 0 for cells where no
        // k was ever stored.
        for (; iu < N.Count; iu++)
        {
            neighbours[iu] = data.Adjacency.GetZUpSlots()[iu][data.IndexA[iu]];
            neighbour_edges[iu] = data.Adjacency.GetZDownSlots()[iu][data.IndexA[iu]];
            // The orientation decides which of the four stored index arrays becomes slots a-d. For
            // North, slot_a is IndexE and slot_d is IndexC.
            switch (data.Source)
            {
                case GraphModel.Orientation.North:
                    slot_d[iu] = data.IndexC[iu];
                    slot_c[iu] = data.IndexB[iu];
                    slot_a[iu] = data.IndexE[iu];
                    slot_b[iu] = data.IndexD[iu];
                    break;
                case GraphModel.Orientation.East:
                    slot_d[iu] = data.IndexB[iu];
                    slot_c[iu] = data.IndexC[iu];
                    slot_a[iu] = data.IndexD[iu];
                    slot_b[iu] = data.IndexE[iu];
                    break;
                case GraphModel.Orientation.South:
                    slot_d[iu] = data.IndexE[iu];
                    slot_c[iu] = data.IndexD[iu];
                    slot_a[iu] = data.IndexB[iu];
                    slot_b[iu] = data.IndexC[iu];
                    break;
                case GraphModel.Orientation.West:
                    slot_d[iu] = data.IndexD[iu];
                    slot_c[iu] = data.IndexE[iu];
                    slot_a[iu] = data.IndexC[iu];
                    slot_b[iu] = data.IndexB[iu];
                    break;
                default:
                    // The message comes from the localized string table.
                    throw new ArgumentOutOfRangeException(Localization.StringTable.GetString99());
            }

            nodes[iu] = data.Adjacency.GetZUpFaces()[iu][data.IndexA[iu]];
            opposite_nodes[iu] = data.Adjacency.GetZDownFaces()[iu][data.IndexA[iu]];
            corner_a[iu] = N[iu][slot_a[iu]];
            corner_b[iu] = N[iu][slot_b[iu]];
            corner_d[iu] = N[iu][slot_d[iu]];
            corner_c[iu] = N[iu][slot_c[iu]];
            List<int> links_a = Nn[corner_a[iu]];
            List<int> links_b = Nn[corner_b[iu]];
            List<int> links_c = Nn[corner_c[iu]];
            List<int> links_d = Nn[corner_d[iu]];
            List<int> links_node = Nn[nodes[iu]];
            List<int> links_opposite = Nn[opposite_nodes[iu]];
            // Each corner is the first entry, in the order of the first list, shared by the Nn
            // lists of two side faces and the bottom or top face. p0-p3 use opposite_nodes and
            // p4-p7 use nodes, each pairing d/a, c/a, c/b and d/b in turn. First throws
            // InvalidOperationException if nothing is shared.
            int p0 = links_d.Intersect(links_opposite).Intersect(links_a).First();
            int p1 = links_c.Intersect(links_opposite).Intersect(links_a).First();
            int p2 = links_c.Intersect(links_opposite).Intersect(links_b).First();
            int p3 = links_d.Intersect(links_opposite).Intersect(links_b).First();
            int p4 = links_d.Intersect(links_node).Intersect(links_a).First();
            int p5 = links_c.Intersect(links_node).Intersect(links_a).First();
            int p6 = links_c.Intersect(links_node).Intersect(links_b).First();
            int p7 = links_d.Intersect(links_node).Intersect(links_b).First();
            corners[iu] = new int[] { p0, p1, p2, p3, p4, p5, p6, p7 };
        }

        // Group, strip and position per cell, the reordered layers and the corners go to the
        // Graph. The per-cell slot and face choices go to the adjacency.
        GraphModel.Graph result = new GraphModel.Graph();
        result.SetGroupCount(polygon_count);
        result.SetCellGroups(Z_pol);
        result.SetCellStrips(Z_cur);
        result.SetCellPositions(Z_flip);
        result.SetLayers(Z_all);
        result.SetCellCorners(corners);
        data.Adjacency.SetTopSlots(neighbours);
        data.Adjacency.SetBottomSlots(neighbour_edges);
        data.Adjacency.SetSlotsA(slot_a);
        data.Adjacency.SetSlotsB(slot_b);
        data.Adjacency.SetSlotsC(slot_c);
        data.Adjacency.SetSlotsD(slot_d);
        data.Adjacency.SetTopFaces(nodes);
        data.Adjacency.SetBottomFaces(opposite_nodes);
        data.Adjacency.SetFacesA(corner_a);
        data.Adjacency.SetFacesB(corner_b);
        data.Adjacency.SetFacesC(corner_c);
        data.Adjacency.SetFacesD(corner_d);
        return (result, data.Adjacency);
    }

    /// <summary>
    /// Returns one set per group in graph.GetLayers(), holding every other group index j for which
    /// tester.IsOccluded(i, j) is true. Each order of a pair is tested separately, so the sets need
    /// not be symmetric. The tester's fields are all set before the first IsOccluded call.
    /// </summary>
    public static List<HashSet<int>> BuildAdjacency(GraphModel.Graph graph, GraphModel.Adjacency mesh)
    {
        /* precompute bounding boxes of the patches so that only overlapping ones are tested */

        EdgeOcclusionTester tester = new EdgeOcclusionTester();
        tester.Topology = mesh;
        tester.VertexFaceGroups = graph.GetLayers();
        tester.Neighbors = tester.Topology.GetCellFaces();
        tester.FaceCorners = tester.Topology.GetFaces();
        tester.Points = tester.Topology.GetPoints();
        int newzlength = tester.VertexFaceGroups.Count;
        // The tester reads this tolerance of 1e-6 through its property.
        tester.Tolerance = 0.000001;
        List<HashSet<int>> adjm = new();
        for (int j0 = 0; j0 < newzlength; j0++)
        {
            adjm.Add(new HashSet<int>());
        }

        // Six bounds are kept per group, indexed the same way as adjm.
        tester.MaxX = new double[newzlength];
        tester.MinX = new double[newzlength];
        tester.MaxY = new double[newzlength];
        tester.MinY = new double[newzlength];
        tester.MinZ = new double[newzlength];
        tester.MaxZ = new double[newzlength];

        /* bounding boxes */
        for (int i = 0; i < newzlength; i++)
        {
            // This gathers the point of every corner reached from each cell of the group through
            // GetNeighbors and then GetCorners. Repeated points do not change the extremes, but
            // Max and Min throw InvalidOperationException for a group that yields no points.
            List<g4.Point3d> temp_list = tester.VertexFaceGroups[i].SelectMany(x => x)
                .SelectMany(tester.GetNeighbors)
                .SelectMany(tester.GetCorners)
                .Select(tester.GetPoint)
                .ToList();
            tester.MaxX[i] = temp_list.Max(point => point.x);
            tester.MinX[i] = temp_list.Min(point => point.x);
            tester.MaxY[i] = temp_list.Max(point => point.y);
            tester.MinY[i] = temp_list.Min(point => point.y);
            tester.MinZ[i] = temp_list.Min(point => point.z);
            tester.MaxZ[i] = temp_list.Max(point => point.z);
        }

        /* explore adjacencies */
        for (int i1 = 0; i1 < newzlength; i1++)
        {
            // Every ordered pair of distinct groups is tested, so n groups make n*(n-1) calls, and
            // no group is tested against itself.
            for (int j = 0; j < newzlength; j++)
            {
                if (i1 != j && tester.IsOccluded(i1, j))
                {
                    adjm[i1].Add(j);
                }
            }
        }

        return adjm;
    }
}
