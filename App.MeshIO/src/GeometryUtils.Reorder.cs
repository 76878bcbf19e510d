/*
 * Reorders the groups of a mesh topology into a drawing order, then rewrites the per-group layer
 * lists and the per-cell group numbers so that group i is the i-th drawn. Groups are identified by
 * their position in GetLayers(), and each group holds lists of cell indices that address the
 * per-cell arrays of the quad mesh, such as cell heights. ReorderByRanking queues groups once
 * their cells no longer link to cells of unplaced groups, and may stop before every group is
 * placed. The other three place exactly one unplaced group per round, taking the ready group with
 * the lowest mean cell height, or the lowest among all unplaced groups when none is ready, so they
 * always place every group. Each method writes its result back into the same topology object and
 * returns it.
 */
using g4;
using System;
using System.Collections.Generic;
using System.Linq;
using MeshTopology = App.MeshIO.GraphModel.Graph;
using QuadMesh = App.MeshIO.GraphModel.Adjacency;

namespace App.MeshIO {
    public static partial class GeometryUtils {
        /// <summary>
        /// UsedArray[g] true means group g is not placed yet; a group is queued when none of its
        /// cells links, through the bottom-face or overlay lookups below, to a cell of an unplaced
        /// group. Queued groups are placed lowest mean height first, and placing one can free
        /// others.
        /// </summary>
        public static MeshTopology ReorderByRanking(MeshTopology topology, QuadMesh quadMesh) {
            #region foldReorderVertOrder 
            var listIdxV = quadMesh.GetCellFaces();
            // iv sizes backDetRate and UsedArray, so matIdxFA needs at least iv groups and every
            // cell group number must be below iv.
            int ix = 0, iix = 0, iiix = 0, iv = topology.GetGroupCount();
            var depthV = quadMesh.GetCellHeights();
            var matIdxV = quadMesh.GetFacesA();
            var uvIdxF = quadMesh.GetFacesB();
            var uvIdxV = quadMesh.GetFacesC();
            var noIdxF = quadMesh.GetFacesD();
            var noIdxV = quadMesh.GetTopFaces();
            var vertsF = quadMesh.GetBottomFaces();
            // Collects group indices in the order they are placed.
            var PaintOrderList = new List<int>();
            var backDetRate = new double[iv];
            var matIdxFA = topology.GetLayers();
            var faceMatcodeIdxArray = topology.GetCellGroups();
            ix = 0;

            /* production rate */
            for(ix = 0; ix < iv; ix ++) {
                var matIdxArray = matIdxFA[ix]
                .Where(j => j.Any(k => k != -1)).SelectMany(j => j).ToList();
                // All -1 lists are skipped, and Average throws on an empty sequence, so every group
                // needs at least one list with a value other than -1.
                backDetRate[ix] = matIdxArray.Average(l => depthV[l]);
            }
            // All groups start unplaced; the blocking tests below only count links to groups whose
            // entry is still true.
            var UsedArray = Enumerable.Repeat(true, iv).ToArray();
            var dep_useFA = new List<int>();
            ix = 0;
            // In this first scan every group is unplaced, so any link found blocks, including a
            // link to another cell of the same group.
            for(ix = 0; ix < iv; ix++) {
                var anoArray = matIdxFA[ix]
                .Where(j => j.Any(k => k != -1)).SelectMany(j => j).ToList();
            
                bool Sw = true;
                bool MatchOverlay = false;
                iix = 0;
                for(iix = 0; iix < anoArray.Count; iix ++) {
                    int iFace = anoArray[iix];
                    int iNo = vertsF[iFace];
                     int iListIdxOver = -1;
                    // Finds the last cell list, other than the cell's own, that contains the
                    // cell's bottom-face value; listIdxV is indexed by cell, so the list index is
                    // also a cell index for faceMatcodeIdxArray and noIdxV.
                    for(int LoopList = 0; LoopList < listIdxV.Count; LoopList ++){
                        for(int subLoopList = 0; subLoopList < listIdxV[LoopList].Count; subLoopList ++) {
                            if(listIdxV[LoopList][subLoopList] == iNo && LoopList != iFace) {
                                iListIdxOver = LoopList;
                        }
                    }
                }
                    if (iListIdxOver != -1 && UsedArray[faceMatcodeIdxArray[iListIdxOver]] == true) {
                        Sw = false;
                        break;
                    }
                    // The cell's four face values, from GetFacesD, GetFacesC, GetFacesB and
                    // GetFacesA in that order, are each looked up the same way; a hit counts only
                    // if the found cell's top-face value equals the searched value, and the first
                    // hit ends the search.
                    int[] uvArrayAdi = new int[4];
                    uvArrayAdi[0] = noIdxF[iFace];
                    uvArrayAdi[1] = uvIdxV[iFace];
                    uvArrayAdi[2] = uvIdxF[iFace];
                    uvArrayAdi[3] = matIdxV[iFace];
                    int idxTar = 0;

                    iiix = 0;
                    for(iiix = 0; iiix < 4; iiix ++) {
                        iListIdxOver = -1;
                        for(int iList = 0; iList < listIdxV.Count; iList++) {
                            for(int jList = 0; jList < listIdxV[iList].Count; jList++) {
                                if(listIdxV[iList][jList] == uvArrayAdi[iiix] && iList != iFace) {
                                    iListIdxOver = iList;
                                }
                            }
                        }
                        if (iListIdxOver != -1 && noIdxV[iListIdxOver] == uvArrayAdi[iiix]) {
                            MatchOverlay = true;
                            idxTar = iListIdxOver;
                            break;
                        }
                    }
                    // A cell whose overlay hit belongs to an unplaced group blocks the whole
                    // group, so it is not queued.
                    if (MatchOverlay && idxTar != -1 && UsedArray[faceMatcodeIdxArray[idxTar]] == true) {
                        Sw = false;
                        break;
                    }
                    if (!Sw) {
                        break;
                    }

                }
                if (Sw) {
                    dep_useFA.Add(ix);
                }

            }
            // Runs until no group is queued; each round places one group and rescans the rest.
            var maxCo = 0;
            while (dep_useFA.Count > 0)
            {
                // IndexOf returns the first position that holds the minimum, so ties go to the
                // group queued earliest. Example: queue [3,1] with rates 2.0 and 2.0 picks
                // position 0, group 3.
                int curIdx = dep_useFA.Select(i => backDetRate[i]).ToList().IndexOf(dep_useFA.Min(i => backDetRate[i]));
                int idxCur = dep_useFA[curIdx];
                PaintOrderList.Add(idxCur);
                maxCo ++;
                var iCFList = matIdxFA[idxCur]
                .Where(j => j.Any(k => k != -1)).SelectMany(j => j).ToList();
                iix = 0;
                // Marks the group of each cell in the placed group as placed, which frees links to
                // those cells in the rescan.
                for (iix = 0; iix < iCFList.Count; iix++) {
                    int iFace = iCFList[iix];
                    int iNo = vertsF[iFace];
                    UsedArray[faceMatcodeIdxArray[iFace]] = false;
                }
                dep_useFA.RemoveAt(curIdx);
                ix = 0;
                // Only unplaced groups that are not already queued are rechecked, so a queued
                // group stays queued even if it would now be blocked.
                for (ix = 0; ix < iv; ix++) {
                    if (UsedArray[ix] && !dep_useFA.Contains(ix)) {
                        var anoArray = matIdxFA[ix].Where(j => j.Any(k => k != -1)).SelectMany(j => j).ToList();
                        bool Sw = true;
                        bool MatchOverlay = false;
                        iiix = 0;
                        for (iiix = 0; iiix < anoArray.Count; iiix++) {
                            int iFace = anoArray[iiix];
                            int iNo = vertsF[iFace];
                            int iListIdxOver = -1;
                            for (int LoopList = 0; LoopList < listIdxV.Count; LoopList++) {
                                for (int subLoopList = 0; subLoopList < listIdxV[LoopList].Count; subLoopList++) {
                                    if (listIdxV[LoopList][subLoopList] == iNo && LoopList != iFace) {
                                        iListIdxOver = LoopList;
                                    }
                                }
                            }
                            if (iListIdxOver != -1 && UsedArray[faceMatcodeIdxArray[iListIdxOver]] == true) {
                                Sw = false;
                                break;
                            }
                            int[] uvArrayAdi = new int[4];
                            uvArrayAdi[0] = noIdxF[iFace];
                            uvArrayAdi[1] = uvIdxV[iFace];
                            uvArrayAdi[2] = uvIdxF[iFace];
                            uvArrayAdi[3] = matIdxV[iFace];
                            int idxTar = 0;

                            int iiiix = 0;
                            for (iiiix = 0; iiiix < 4; iiiix++) {
                                iListIdxOver = -1;
                                for (int iList = 0; iList < listIdxV.Count; iList++) {
                                    for (int jList = 0; jList < listIdxV[iList].Count; jList++) {
                                        if (listIdxV[iList][jList] == uvArrayAdi[iiiix] && iList != iFace) {
                                            iListIdxOver = iList;
                                        }
                                    }
                                }
                                // Unlike the first scan, the search here stops only on a hit whose
                                // cell belongs to an unplaced group, so hits on placed groups are
                                // skipped and a later face value can still block.
                                if (iListIdxOver != -1 && UsedArray[faceMatcodeIdxArray[iListIdxOver]] == true && noIdxV[iListIdxOver] == uvArrayAdi[iiiix]) {
                                    MatchOverlay = true;
                                    idxTar = iListIdxOver;
                                    break;
                                }

                            }
                            if (MatchOverlay && idxTar >= 0 && UsedArray[faceMatcodeIdxArray[idxTar]] == true) {
                                Sw = false;
                                break;
                            }
                            if (!Sw) {
                                break;
                            }
                        }
                        if (Sw) {
                            dep_useFA.Add(ix);
                        }
                    }
                }
            }
            // When some groups were never freed, the order is incomplete and the layers and cell
            // groups read at the start are written back unchanged.
            if (PaintOrderList.Count == iv) {
                // Inverts the order into old group index to new position. Example: order [2,0,1]
                // gives PaintOrderInt[2]=0, [0]=1, [1]=2.
                int[] PaintOrderInt = new int[PaintOrderList.Count];
                ix = 0;
                for (ix = 0; ix < PaintOrderList.Count; ix++) {
                    PaintOrderInt[PaintOrderList[ix]] = ix;
                }
                // Copies the outer and per-group lists so the old groups stay readable while
                // matIdxFA is rebuilt from empty.
                var matIdxFAT = matIdxFA.Select(i => i.ToList()).ToList();
                matIdxFA = new List<List<List<int>>>();
                ix = 0;
                for (ix = 0; ix < iv; ix++) {
                    var filteredLists = matIdxFAT[ix]
                            .Where(j => (j.Any(k => k != -1))).ToList();
                    // Each kept list of old group ix goes to the same slot of group
                    // PaintOrderInt[ix]; if that group does not exist yet, an empty group is
                    // appended and iloop-- retries the same list, and missing slots are padded
                    // with empty lists. Lists holding only -1 are dropped.
                    int iloop = 0;
                    for(iloop = 0; iloop < filteredLists.Count; iloop ++) {
                        if (PaintOrderInt[ix] < matIdxFA.Count) {
                            while(iloop >= matIdxFA[PaintOrderInt[ix]].Count) {
                                matIdxFA[PaintOrderInt[ix]].Add(new List<int>());
                            }
                            matIdxFA[PaintOrderInt[ix]][iloop] = filteredLists[iloop];
                        } else {
                            matIdxFA.Add(new List<List<int>>());
                            iloop --;
                        }
                    }
                }
                // The old numbers are copied before faceMatcodeIdxArray is overwritten in place,
                // then each of the first listIdxV.Count cells gets its old group's new position.
                var OrderListArrayT = faceMatcodeIdxArray.ToArray().Clone() as int[];
                ix = 0;
                for (ix = 0; ix < listIdxV.Count; ix++)
                {
                    faceMatcodeIdxArray[ix] = PaintOrderInt[OrderListArrayT[ix]];
                }
            }
            // The group count is not set here; a complete order keeps it at iv.
            topology.SetLayers(matIdxFA);
            topology.SetCellGroups(faceMatcodeIdxArray);
            #endregion foldReorderVertOrder
            return topology;

        }

        /// <summary>
        /// Computes each group's mean cell height and the axis-aligned box of the points of all its
        /// cells' faces, then places one group per round.
        /// </summary>
        public static MeshTopology ReorderByGreedyPick(MeshTopology topology, QuadMesh quadMesh) {
            #region foldReorderPaintOrderFromMinAndMax

            var gDepOrder = new { PairPolygon = quadMesh, FaceMaterialArray = topology.GetLayers() };

            // The chain runs cell to face indices (listIdxV), face to point indices (matIdxV), and
            // point index to a position with x, y and z (uvIdxF).
            var g = new
            {
                listIdxV = gDepOrder.PairPolygon.GetCellFaces(),
                matIdxF = gDepOrder.FaceMaterialArray,
                matIdxV = gDepOrder.PairPolygon.GetFaces(),
                uvIdxF = gDepOrder.PairPolygon.GetPoints(),
                noIdxV = gDepOrder.PairPolygon.GetCellHeights()
            };
            // is_used true means not yet placed; screenNo records placed groups in order; gap is
            // the tolerance used in every comparison.
            var g1 = new
            {
                matIdxFA = g.matIdxF,
                is_used = Enumerable.Repeat(true, g.matIdxF.Count).ToArray(),
                screenNo = new List<int>(),
                gap = 0.000001
                
            };
            var g2 = new
            {
                depthAvr = new double[g1.matIdxFA.Count],
                depthMinX = new double[g1.matIdxFA.Count],
                depthMaxX = new double[g1.matIdxFA.Count],
                depthMinY = new double[g1.matIdxFA.Count],
                depthMaxY = new double[g1.matIdxFA.Count],
                depthMinZ = new double[g1.matIdxFA.Count],
                depthMaxZ = new double[g1.matIdxFA.Count],
            };
            var ma = g1.matIdxFA.Count;

            // Two groups overlap when their XY boxes intersect, touching within gap included; Z is
            // ignored here.
            bool IsOverlap(int i, int j) =>
                g2.depthMinX[i] <= g2.depthMaxX[j] + g1.gap && g2.depthMinX[j] <= g2.depthMaxX[i] + g1.gap &&
                g2.depthMinY[i] <= g2.depthMaxY[j] + g1.gap && g2.depthMinY[j] <= g2.depthMaxY[i] + g1.gap;

            // Group i is unoccluded when no other unplaced group that overlaps it in XY has a mean
            // height lower than i's by more than gap.
            bool IsUnoccluded(int i) {
                for (var j = 0; j < ma; j++) {
                    if (g1.is_used[j] && j != i && IsOverlap(i, j) && g2.depthAvr[j] + g1.gap < g2.depthAvr[i]) {
                        return false;
                    }
                }
                return true;
            }

            // Layers are not filtered for -1 here, so every entry must be a valid cell index, and
            // an empty group makes Average, Min and Max throw.
            for (var ix = 0; ix < ma; ix++)
            {
                var matIdxArray = g1.matIdxFA[ix].SelectMany(j => j).ToList();
                g2.depthAvr[ix] = matIdxArray.Average(l => g.noIdxV[l]);
                var points = matIdxArray
                    .SelectMany(i => g.listIdxV[i])
                    .SelectMany(i => g.matIdxV[i])
                    .Select(i => g.uvIdxF[i]).ToList();
                g2.depthMinX[ix] = points.Min(pt => pt.x);
                g2.depthMaxX[ix] = points.Max(pt => pt.x);
                g2.depthMinY[ix] = points.Min(pt => pt.y);
                g2.depthMaxY[ix] = points.Max(pt => pt.y);
                g2.depthMinZ[ix] = points.Min(pt => pt.z);
                g2.depthMaxZ[ix] = points.Max(pt => pt.z);
            }
            // Each round places exactly one group, so the loop runs ma times.
            while (g1.screenNo.Count < ma)
            {
                var depth_use = new List<int>();
                for (var ix = 0; ix < ma; ix++)
                {
                    if (g1.is_used[ix])
                    {
                        bool below = false;
                        for (var jx = 0; jx < ma; jx++)
                        {
                            // below becomes true when some other unplaced group overlaps in XY and
                            // its Z range does not start above this group's top (minZ <= maxZ +
                            // gap).
                            if (g1.is_used[jx] && jx != ix && IsOverlap(ix, jx) && !(g2.depthMinZ[jx] > g2.depthMaxZ[ix] + g1.gap))
                            {
                                below = true;
                                break;
                            }
                        }
                        // Example: A with z from 0 to 1 and mean 1.0, and B with z from 0.5 to 3
                        // and mean 2.0, overlapping in XY, are each below the other; A is
                        // unoccluded but B is not, because A's mean is lower, so A is placed
                        // first, then B.
                        if (!below || IsUnoccluded(ix))
                        {
                            depth_use.Add(ix);
                        }
                    }
                }
                int curIdx;
                if (depth_use.Count > 0)
                {
                    // OrderBy is stable, so ties on mean height go to the lower group index.
                    curIdx = depth_use.OrderBy(i => g2.depthAvr[i]).First();
                }
                else
                {
                    // With no ready group, the unplaced group with the lowest mean is taken; the
                    // loop condition leaves at least one unplaced, so First cannot throw.
                    curIdx = Enumerable.Range(0, ma)
                        .Where(i => g1.is_used[i])
                        .OrderBy(i => g2.depthAvr[i]).First();
                }
                g1.screenNo.Add(curIdx);
                g1.is_used[curIdx] = false;
            }
            
            // New layer i is old group screenNo[i]; each cell's group number becomes its old
            // group's position in screenNo, or -1 from IndexOf if the old number is not in
            // screenNo.
            var matIdxFAT = topology.GetLayers();
            var matIdxFAND = new List<List<List<int>>>();
            var faceMatCodeAT = new int[topology.GetCellGroups().Length];
            for (var ix = 0; ix < g1.screenNo.Count; ix++)
            {
                matIdxFAND.Add(matIdxFAT[g1.screenNo[ix]]);
            }
            for (var ix = 0; ix < topology.GetCellGroups().Length; ix++)
            {
                var faceMatCodei = topology.GetCellGroups()[ix];
                faceMatCodeAT[ix] = g1.screenNo.IndexOf(faceMatCodei);
            }
            topology.SetLayers(matIdxFAND);
            topology.SetCellGroups(faceMatCodeAT);
            return topology;

            #endregion foldReorderPaintOrderFromMinAndMax
        }

        /// <summary>
        /// Uses the same boxes and mean heights as the greedy pick, but works out once, up front,
        /// which groups each group must wait for; a group is ready once all of them are placed.
        /// </summary>
        public static MeshTopology ReorderByReachability(MeshTopology topology, QuadMesh quadMesh) {
            #region foldReorderFlatenOrder 
            var gDepOrder = new { PairPolygon = quadMesh, FaceMaterialArray = topology.GetLayers() };
            var g = new
            {
                listIdxV = gDepOrder.PairPolygon.GetCellFaces(),
                matIdxF = gDepOrder.FaceMaterialArray,
                matIdxV = gDepOrder.PairPolygon.GetFaces(),
                uvIdxF = gDepOrder.PairPolygon.GetPoints(),
                noIdxV = gDepOrder.PairPolygon.GetCellHeights()
            };
            /* process list idx for just in axis for extends x and y side */

            var ma = g.matIdxF.Count;
            var g2 = new
            {
                mb = new double[ma],
                mc = 0.000001,
                minX = new double[ma],
                maxX = new double[ma],
                minY = new double[ma],
                maxY = new double[ma],
                minZ = new double[ma],
                maxZ = new double[ma],
            };

            bool IsOverlap(int i, int j) =>
                g2.minX[i] <= g2.maxX[j] + g2.mc && g2.minX[j] <= g2.maxX[i] + g2.mc &&
                g2.minY[i] <= g2.maxY[j] + g2.mc && g2.minY[j] <= g2.maxY[i] + g2.mc;

            // IsCovered(i,j) is true when j overlaps i in XY and j's Z range does not start above
            // i's top. Example: i with z from 0 to 1 and j with z from 2 to 3 give IsCovered(i,j)
            // false and IsCovered(j,i) true, so j waits for i; overlapping Z ranges make both
            // true, a cycle that only the fallback pick resolves.
            bool IsCovered(int i, int j) =>
                IsOverlap(i, j) && !(g2.minZ[j] > g2.maxZ[i] + g2.mc);

            /* production rate */
            for (var ix = 0; ix < ma; ix++)
            {
                var matIdxArray = g.matIdxF[ix]
                .SelectMany(j => j).ToList();
                g2.mb[ix] = matIdxArray.Average(l => g.noIdxV[l]);
                var points = matIdxArray
                    .SelectMany(i => g.listIdxV[i])
                    .SelectMany(i => g.matIdxV[i])
                    .Select(i => g.uvIdxF[i]).ToList();
                g2.minX[ix] = points.Min(pt => pt.x);
                g2.maxX[ix] = points.Max(pt => pt.x);
                g2.minY[ix] = points.Min(pt => pt.y);
                g2.maxY[ix] = points.Max(pt => pt.y);
                g2.minZ[ix] = points.Min(pt => pt.z);
                g2.maxZ[ix] = points.Max(pt => pt.z);
            }
            // detect face as put overlap material
            var listInclude = new List<HashSet<int>>();
            for (var ix = 0; ix < ma; ix++)
            {
                listInclude.Add(new HashSet<int>());
            }
            // listInclude[ix] holds every group that must be placed before ix, built from all
            // ordered pairs.
            for (var ix = 0; ix < ma; ix++)
            {
                for (var jx = 0; jx < ma; jx++)
                {
                    if (ix != jx && IsCovered(ix, jx))
                    {
                        listInclude[ix].Add(jx);
                    }
                }
            }
            /* determine used state */
            var UsedArray = Enumerable.Repeat(true, ma).ToArray();
            var dep_useFA = new List<int>();
            while (dep_useFA.Count < ma)
            {
                var depth_use = new List<int>();
                for (var ix = 0; ix < ma; ix ++)
                {
                    if (UsedArray[ix] == true)
                    {
                        // All is true on an empty set, so a group that covers nothing is ready
                        // from the first round.
                        bool Sw = listInclude[ix].All(j => !UsedArray[j]);
                        if (Sw)
                        {
                            depth_use.Add(ix);
                        }

                    }

                }
                int curIdx;
                if (depth_use.Count > 0)
                {
                    curIdx = depth_use.OrderBy(i => g2.mb[i]).First();
                }
                else {
                    // Fallback for cycles: the lowest mean among all unplaced groups; at least one
                    // remains while the loop runs.
                    curIdx = Enumerable.Range(0, ma)
                        .Where(j => UsedArray[j] == true)
                        .OrderBy(i => g2.mb[i]).First();
                }
                dep_useFA.Add(curIdx);
                UsedArray[curIdx] = false;
            }
            
            var matIdxFATT = topology.GetLayers();
            var matIdxFAT = new List<List<List<int>>>();
            
            var faceMatCode = new int[topology.GetCellGroups().Length];
            // Layers are rebuilt in placement order and each cell's group number becomes its old
            // group's position in dep_useFA; the group count is set to ma.
            for (var ix = 0; ix < dep_useFA.Count; ix++)
            {
                matIdxFAT.Add(matIdxFATT[dep_useFA[ix]]);
            }

            for (var ix = 0; ix < topology.GetCellGroups().Length; ix++)
            {
                faceMatCode[ix] = dep_useFA.IndexOf(topology.GetCellGroups()[ix]);
            }
            topology.SetLayers(matIdxFAT);
            topology.SetCellGroups(faceMatCode);
            topology.SetGroupCount(matIdxFAT.Count);
            #endregion foldReorderFlatenOrder
            return topology;

        }


        /// <summary>
        /// precedence must hold at least as many sets as there are groups, each naming
        /// groups by index 0 to ma-1 that are drawn before that group.
        /// </summary>
        public static MeshTopology ReorderByAverageWeight(MeshTopology topology, QuadMesh quadMesh, List<HashSet<int>> precedence) {
            #region foldReorderOverlayOrder
            // Places groups by caller-supplied precedence sets, using mean cell height only to
            // choose among ready groups.
            var g1 = new
            {
                matIdxFA = topology.GetLayers(),
            };
            var depthV = quadMesh.GetCellHeights();

            var ma = g1.matIdxFA.Count;
            var g2 = new
            {
                mb = new double[ma],
            };
            
            for (var ix = 0; ix < ma; ix++)
            {
                var matIdxArray = g1.matIdxFA[ix].SelectMany(j => j).ToList();
                // An empty group gets double.MaxValue, so it sorts after every non-empty group in
                // the same pick.
                g2.mb[ix] = matIdxArray.Count > 0 ? matIdxArray.Average(l => depthV[l]) : double.MaxValue;
            }
            var UsedArray = Enumerable.Repeat(true, ma).ToArray();
            var matOrder = new List<int>();
            while (matOrder.Count < ma)
            {
                var is_Array = new List<int>();
                for (var ix = 0; ix < ma; ix++)
                {
                    if (UsedArray[ix])
                    {
                        // A group is ready once every group in its precedence set is placed; a
                        // group listing itself is only ever taken by the fallback.
                        if (precedence[ix].All(j => !UsedArray[j]))
                            is_Array.Add(ix);
                    }
                }
                int curIdx;
                if (is_Array.Count > 0)
                {
                    // Both branches place the chosen group; continue skips the fallback. Ties go
                    // to the lower index because OrderBy is stable.
                    curIdx = is_Array.OrderBy(i => g2.mb[i]).First();
                    matOrder.Add(curIdx);
                    UsedArray[curIdx] = false;
                    continue;
                }
                {
                    // Cyclic precedence leaves no group ready, so the unplaced group with the
                    // lowest mean is taken.
                    curIdx = Enumerable.Range(0, ma)
                        .Where(i => UsedArray[i])
                        .OrderBy(i => g2.mb[i]).First();
                }
                matOrder.Add(curIdx);
                UsedArray[curIdx] = false;

            }
            var matIdxFATT = topology.GetLayers();
            var matIdxFAT = new List<List<List<int>>>();
            var faceMatCode = new int[topology.GetCellGroups().Length];

            // Layers are rebuilt in matOrder and each cell's group number becomes its old group's
            // position in matOrder (-1 if absent); the count is set to ma.
            for (int ix = 0; ix < matOrder.Count; ix++)
            {
                matIdxFAT.Add(matIdxFATT[matOrder[ix]]);
            }

            for (int ix = 0; ix < topology.GetCellGroups().Length; ix++)
            {
                faceMatCode[ix] = matOrder.IndexOf(topology.GetCellGroups()[ix]);
            }
            topology.SetLayers(matIdxFAT);
            topology.SetCellGroups(faceMatCode);
            topology.SetGroupCount(matIdxFAT.Count);
            #endregion foldReorderOverlayOrder
           
            return topology;
        }

    }
}
