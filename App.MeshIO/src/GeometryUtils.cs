/*
 * Turns a flat list of quads and points into a cell adjacency model, then adds per-cell direction
 * data to it. BuildQuadMesh merges points that RoundPointValue maps to equal values and merges
 * quads whose SortedFaceIndices keys match. It groups every six consecutive input quads into one
 * cell, can sort the cells by a per-cell average, and stores every lookup table on a new
 * Adjacency. PairQuadsByNormalAngle reads the cell faces, faces and points from such an object. It
 * computes an outward normal for each of a cell's six faces, picks z up/down, x low/high and y
 * low/high slot pairs from the normal angles, and writes them back onto the same object. Working
 * state lives in a MeshBuildState during the build and in a CurvatureSampler during pairing; the
 * sampler also holds the current cell index.
 */
using Encodings;
using g4;
using Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using QuadMesh = App.MeshIO.GraphModel.Adjacency;

namespace App.MeshIO
{
#pragma warning disable CS1591
    public static partial class GeometryUtils
    {
        /// <summary>
        /// Builds the model in four passes: point deduplication, face deduplication, grouping into
        /// cells of six quads, and optional cell reordering. Each pass feeds index tables to the
        /// next, and all of them are stored on the returned object.
        /// </summary>
        public static QuadMesh BuildQuadMesh(List<List<int>> quads, List<Point3d> points, int precision, bool reorder)
        {
            // The state object collects the unique points, unique faces, quad-to-face ranks and
            // per-cell face lists. Its helper methods (GetRankAt, GetGroupAt, GetNeighboursAt) are
            // read later in this method.
            MeshBuildState state = new MeshBuildState();
            state.Precision = precision;
            state.Points = new List<Point3d>();
            state.Groups = new List<List<int>>();
            state.Neighbours = new List<List<int>>();
            // Works on a copy, so reassigning or rounding vertices never changes the caller's
            // list.
            List<Point3d> vertices = new List<Point3d>(points);
            vertices.Select(pt => DelegateCache.Instance.PointCoordinateList(pt)).ToList().Select(values => state.RoundValues(values)).ToList();
            // Points are replaced by the RoundPointValue result before deduplication, so two input
            // points merge whenever their results are equal.
            vertices = vertices.Select(pt => state.RoundPointValue(pt)).ToList();
            List<int> mesh_Face_4_indices = new List<int>();
            // Deduplication relies on Point3d equality and hashing. For points [A, B, A] this
            // gives Points = [A, B] and mesh_Face_4_indices = [0, 1, 0].
            Dictionary<Point3d, int> dictionary = new Dictionary<Point3d, int>();
            for (int i = 0; i < vertices.Count; i++)
            {
                if (!dictionary.ContainsKey(vertices[i]))
                {
                    dictionary[vertices[i]] = state.Points.Count;
                    state.Points.Add(vertices[i]);
                }
                // mesh_Face_4_indices has one entry per input point and gives the index of that
                // point in state.Points.
                mesh_Face_4_indices.Add(dictionary[vertices[i]]);
            }
            // A shallow copy of the quad list, so the inner lists are the caller's own.
            List<List<int>> tops_6_vertices_indices = new List<List<int>>(quads);
            List<List<int>> build_Mesh_Rtop_Faces = new List<List<int>>();
            for (int i = 0; i < tops_6_vertices_indices.Count; i++)
            {
                List<int> face = new List<int>();
                // Only the first four entries of each quad are read. Every entry must be a valid
                // input point index, or the list indexer throws.
                face.Add(mesh_Face_4_indices[tops_6_vertices_indices[i][0]]);
                face.Add(mesh_Face_4_indices[tops_6_vertices_indices[i][1]]);
                face.Add(mesh_Face_4_indices[tops_6_vertices_indices[i][2]]);
                face.Add(mesh_Face_4_indices[tops_6_vertices_indices[i][3]]);
                build_Mesh_Rtop_Faces.Add(face);
            }
            // Each face's key form comes from SortedFaceIndices. Faces whose results join to the
            // same string are treated as one face below.
            List<List<int>> rtops = build_Mesh_Rtop_Faces.Select(face => DelegateCache.Instance.SortedFaceIndices(face)).ToList();

            List<int> mesh_Edge_indices = new List<int>();
            List<int> old_rtoptop_indices = new List<int>();
            state.Ranks = new List<int>();
            // face_dict stores the offset of a face's first vertex in mesh_Edge_indices. That list
            // grows by four per unique face, so offset / 4 is the face's index in state.Groups.
            Dictionary<string, int> face_dict = new Dictionary<string, int>();
            for (int i = 0; i < rtops.Count; i++)
            {
                string key = string.Join(StringTable.GetString89(), rtops[i]);
                if (!face_dict.ContainsKey(key))
                {
                    face_dict.Add(key, mesh_Edge_indices.Count);

                    // A merged face keeps the vertex order of its first occurrence. Later
                    // duplicates add nothing to Groups.
                    state.Groups.Add(build_Mesh_Rtop_Faces[i]);

                    mesh_Edge_indices.Add(build_Mesh_Rtop_Faces[i][0]);
                    mesh_Edge_indices.Add(build_Mesh_Rtop_Faces[i][1]);
                    mesh_Edge_indices.Add(build_Mesh_Rtop_Faces[i][2]);
                    mesh_Edge_indices.Add(build_Mesh_Rtop_Faces[i][3]);

                    old_rtoptop_indices.Add(i);
                }
                // Ranks gets one entry per input quad, duplicates included. If quads 0 and 3 share
                // a key and quad 0 was the first face added, offset 0 gives Ranks[0] = Ranks[3] =
                // 0.
                state.Ranks.Add(face_dict[key] / 4);
            }
            int rtop_count = build_Mesh_Rtop_Faces.Count;
            // Each cell is made of six consecutive input quads.
            int tricount_vertcount_ratio = 6;
            List<List<int>> tree_node_rtop_group_new_splitted_indices = new List<List<int>>();
            // Integer division drops any trailing quads from the cell grouping. With 13 quads
            // there are 2 cells: quads 0–5 and 6–11. Quad 12 still gets a face but belongs to no
            // cell.
            for (int i = 0; i < rtop_count / tricount_vertcount_ratio; i++)
            {
                List<int> list = new List<int>();
                for (int j = 0; j < tricount_vertcount_ratio; j++)
                {
                    list.Add(i * tricount_vertcount_ratio + j);
                }
                tree_node_rtop_group_new_splitted_indices.Add(list);
            }
            // Flattens the cell groups and maps each quad index through state.GetRankAt, so every
            // quad slot becomes a unique face index.
            List<int> rtop_old_location_ranks = tree_node_rtop_group_new_splitted_indices.SelectMany(group => DelegateCache.Instance.CellGroupAsSequence(group)).ToList().Select(index => state.GetRankAt(index)).ToList();

            // Splits the flat list back into runs of six. This assumes CellGroupAsSequence yields
            // the six quad indices of each group in order. Neighbours[c][k] is then the unique
            // face in slot k of cell c.
            for (int i = 0; i < rtop_count / tricount_vertcount_ratio; i++)
            {
                List<int> list = new List<int>();
                for (int j = 0; j < tricount_vertcount_ratio; j++)
                {
                    list.Add(rtop_old_location_ranks[i * tricount_vertcount_ratio + j]);
                }
                state.Neighbours.Add(list);
            }

            QuadMesh mesh = new QuadMesh();
            // When reorder is set, cells are sorted by a scalar average; otherwise the identity
            // order is stored.
            if (reorder)
            {
                double[] values = new double[state.Neighbours.Count];
                for (int i = 0; i < state.Neighbours.Count; i++)
                {
                    // The scalar is the average of every value that state.RoundValues yields for
                    // the cell's six faces, fetched through GetGroupAt.
                    double average = state.Neighbours[i].Select(index => state.GetGroupAt(index)).ToList().SelectMany(group => state.RoundValues(group)).Average();
                    values[i] = average;
                }
                // OrderBy is a stable sort, so cells with equal averages keep their input order.
                // onlyvalues[k] is the original index of the cell that moves to position k.
                List<int> onlyvalues = values.Select((value, index) => DelegateCache.Instance.MakeCellAveragePair(value, index))
                                             .OrderBy(pair => DelegateCache.Instance.CellAverageValue(pair))
                                             .Select(pair => DelegateCache.Instance.CellAverageIndex(pair))
                                             .ToList();
                // Builds the new cell list by reading the still-unsorted Neighbours at each
                // original index. This is why it must be fully materialised before Neighbours is
                // replaced.
                List<List<int>> mainTops_xt_relative_node = onlyvalues.Select(index => state.GetNeighboursAt(index)).ToList();
                // Neighbours is replaced in sorted order, so the cell order here matches the
                // permutation passed to SetCellOrder.
                state.Neighbours = mainTops_xt_relative_node;
                mesh.SetCellOrder(onlyvalues.ToArray());
                // Inverts the permutation. If GetCellOrder() is [2,0,1], the inverse is [1,2,0],
                // because cell 2 now sits at position 0. This assumes GetCellOrder() returns
                // exactly the array given to SetCellOrder, with each index appearing once.
                int[] inverse = new int[mesh.GetCellOrder().Length];
                for (int i = 0; i < mesh.GetCellOrder().Length; i++)
                {
                    int cell = mesh.GetCellOrder()[i];
                    inverse[cell] = i;
                }
                mesh.SetCellOrderInverse(inverse);
            }
            else
            {
                // Without reordering, the order and its inverse are both 0..n-1, so consumers can
                // always go through these arrays.
                mesh.SetCellOrder(Enumerable.Range(0, state.Neighbours.Count).ToArray());
                mesh.SetCellOrderInverse(Enumerable.Range(0, state.Neighbours.Count).ToArray());
            }

            // The input quad slot groups stay in input cell order, even when the cell face lists
            // have been reordered. The order arrays relate the two.
            mesh.SetInputCellQuadSlots(tree_node_rtop_group_new_splitted_indices);
            mesh.SetInputPoints(vertices);
            mesh.SetInputQuads(tops_6_vertices_indices);
            mesh.SetCellFaces(state.Neighbours);
            mesh.SetPoints(state.Points);
            mesh.SetFaces(state.Groups);
            // Two maps from input to merged data: input point index to unique point index, and
            // input quad index to unique face index.
            mesh.SetInputPointToPoint(mesh_Face_4_indices.ToArray());
            mesh.SetInputQuadToFace(state.Ranks.ToArray());
            return mesh;
        }

        /// <summary>
        /// For each cell, finds an outward unit normal for every face slot and measures its angles
        /// to the x, y and z axes. It then picks a z pair (an up face with its opposite slot),
        /// followed by an x pair and a y pair among the remaining slots, and stores the results on
        /// the given mesh.
        /// </summary>
        public static QuadMesh PairQuadsByNormalAngle(QuadMesh mesh, double angleLimit)
        {
            CurvatureSampler sampler = new CurvatureSampler();

            // Each entry is one cell's list of face indices into GetFaces(). Only slots 0–5 are
            // read.
            List<List<int>> vertices = mesh.GetCellFaces();
            sampler.FaceIndices = mesh.GetFaces();
            sampler.Points = mesh.GetPoints();
            sampler.Current = 0;

            int face_index = 0;
            int entry = 0;
            int selective_vertex_index_normals_below_anglelimit = 0;

            // Cell centroids are indexed by cell. Face centroids are indexed by face id, so a face
            // shared by two cells is written twice with the same value.
            double[,] cellCentroids = new double[vertices.Count, 3];
            double[,] faceCentroids = new double[sampler.FaceIndices.Count, 3];

            int[] splitCounts = new int[vertices.Count];
            int[] hasRealPair = new int[vertices.Count];
            int[] pairCounts = new int[vertices.Count];
            int[] upCounts = new int[vertices.Count];

            // The sampler's angle arrays are overwritten for every cell and masked later. These
            // per-cell copies keep the unmasked angles so they can be restored for each pairing
            // entry.
            double[,] xAngles = new double[vertices.Count, 6];
            double[,] yAngles = new double[vertices.Count, 6];
            double[,] zAngles = new double[vertices.Count, 6];

            sampler.TiltAngles = new double[6];
            sampler.SlopeAngles = new double[6];
            sampler.Weights = new double[6];

            // Scratch arrays of slot centroids, reused and overwritten for each cell.
            double[] centroid_x = new double[6];
            double[] centroid_y = new double[6];
            double[] centroid_z = new double[6];

            List<int>[] new_bk_7_bk_indices = new List<int>[vertices.Count];
            List<int>[] new_rtop_indices = new List<int>[vertices.Count];
            sampler.ThirdIndices = new List<int>[vertices.Count];
            sampler.SecondIndices = new List<int>[vertices.Count];
            sampler.FirstIndices = new List<int>[vertices.Count];
            List<int>[] sortable_wx_new_faces_index = new List<int>[vertices.Count];
            sampler.FourthIndices = new List<int>[vertices.Count];
            List<int>[] xLowSlots = new List<int>[vertices.Count];
            List<int>[] xHighSlots = new List<int>[vertices.Count];
            List<int>[] yLowSlots = new List<int>[vertices.Count];
            List<int>[] yHighSlots = new List<int>[vertices.Count];
            List<int>[] xLowFaces = new List<int>[vertices.Count];
            List<int>[] xHighFaces = new List<int>[vertices.Count];
            List<int>[] yLowFaces = new List<int>[vertices.Count];
            List<int>[] yHighFaces = new List<int>[vertices.Count];

            sampler.Current = 0;
            // The cell loop counter is held on the sampler itself as Current.
            while (sampler.Current < vertices.Count)
            {
                new_bk_7_bk_indices[sampler.Current] = new List<int>();
                new_rtop_indices[sampler.Current] = new List<int>();
                sampler.ThirdIndices[sampler.Current] = new List<int>();
                sampler.SecondIndices[sampler.Current] = new List<int>();
                sampler.FirstIndices[sampler.Current] = new List<int>();
                sortable_wx_new_faces_index[sampler.Current] = new List<int>();
                sampler.FourthIndices[sampler.Current] = new List<int>();
                xLowSlots[sampler.Current] = new List<int>();
                xHighSlots[sampler.Current] = new List<int>();
                yLowSlots[sampler.Current] = new List<int>();
                yHighSlots[sampler.Current] = new List<int>();
                xLowFaces[sampler.Current] = new List<int>();
                xHighFaces[sampler.Current] = new List<int>();
                yLowFaces[sampler.Current] = new List<int>();
                yHighFaces[sampler.Current] = new List<int>();
                // The cell centre averages every coordinate yielded for the cell's faces. Average
                // throws on an empty sequence, so each cell needs at least one face with values.
                Point3d cellCentre = new Point3d(
                    vertices[sampler.Current].SelectMany(index => sampler.GetXValues(index)).Average(),
                    vertices[sampler.Current].SelectMany(index => sampler.GetYValues(index)).Average(),
                    vertices[sampler.Current].SelectMany(index => sampler.GetZValues(index)).Average());
                cellCentroids[sampler.Current, 0] = cellCentre.x;
                cellCentroids[sampler.Current, 1] = cellCentre.y;
                cellCentroids[sampler.Current, 2] = cellCentre.z;
                int local_count_disregard = 0;
                int local_count_saved = 0;
                face_index = 0;
                // Assumes each cell has exactly six face slots, laid out as opposite pairs (0,1),
                // (2,3) and (4,5). Every odd/even sibling lookup below depends on this layout.
                for (; face_index < 6; face_index++)
                {
                    int face = vertices[sampler.Current][face_index];
                    Point3d corner0 = sampler.Points[sampler.FaceIndices[face][0]];
                    Point3d corner1 = sampler.Points[sampler.FaceIndices[face][1]];
                    Point3d corner2 = sampler.Points[sampler.FaceIndices[face][2]];
                    Point3d corner3 = sampler.Points[sampler.FaceIndices[face][3]];
                    // The same face centre is also computed through the PairingCorner selectors
                    // below. These per-slot copies are later used to order the x and y pairs.
                    centroid_x[face_index] = (corner0.x + corner1.x + corner2.x + corner3.x) / 4.0;
                    centroid_y[face_index] = (corner0.y + corner1.y + corner2.y + corner3.y) / 4.0;
                    centroid_z[face_index] = (corner0.z + corner1.z + corner2.z + corner3.z) / 4.0;
                    Point3d[] corners = new Point3d[4] { corner0, corner1, corner2, corner3 };
                    Point3d faceCentre = new Point3d(
                        corners.Average(pt => DelegateCache.Instance.PairingCornerX(pt)),
                        corners.Average(pt => DelegateCache.Instance.PairingCornerY(pt)),
                        corners.Average(pt => DelegateCache.Instance.PairingCornerZ(pt)));
                    faceCentroids[face, 0] = faceCentre.x;
                    faceCentroids[face, 1] = faceCentre.y;
                    faceCentroids[face, 2] = faceCentre.z;
                    Vector3d @this = new Vector3d(corner1.x - corner0.x, corner1.y - corner0.y, corner1.z - corner0.z);
                    Vector3d vector3d = new Vector3d(corner2.x - corner0.x, corner2.y - corner0.y, corner2.z - corner0.z);
                    // If the first two edge vectors are within 0.1 radians of each other, they are
                    // close to collinear and give an unstable cross product. The normal is then
                    // taken from corners 1, 2 and 3 instead.
                    if (Math.Acos(@this.Dot(vector3d) / (@this.Length * vector3d.Length)) < 0.1)
                    {
                        @this = new Vector3d(corner2.x - corner1.x, corner2.y - corner1.y, corner2.z - corner1.z);
                        vector3d = new Vector3d(corner3.x - corner1.x, corner3.y - corner1.y, corner3.z - corner1.z);
                    }
                    Vector3d vector3d2 = @this.Cross(vector3d);
                    vector3d2 = new Vector3d(vector3d2.x / vector3d2.Length, vector3d2.y / vector3d2.Length, vector3d2.z / vector3d2.Length);
                    Vector3d vector3d3 = new Vector3d(cellCentre.x - faceCentre.x, cellCentre.y - faceCentre.y, cellCentre.z - faceCentre.z);
                    // A normal with a positive dot product toward the cell centre points inward,
                    // so it is negated. Every stored normal therefore points out of the cell.
                    if (vector3d2.Dot(vector3d3) > 0.0)
                    {
                        vector3d2 = new Vector3d(0.0 - vector3d2.x, 0.0 - vector3d2.y, 0.0 - vector3d2.z);
                    }
                    Vector3d vector3d4 = new Vector3d(1.0, 0.0, 0.0);
                    Vector3d vector3d5 = new Vector3d(0.0, 1.0, 0.0);
                    Vector3d vector3d6 = new Vector3d(0.0, 0.0, 1.0);
                    // Acos of the dot product with each unit axis gives the angle in radians.
                    // Multiplying by 180/π converts it to degrees, so each value lies in 0–180.
                    sampler.TiltAngles[face_index] = Math.Acos(vector3d2.Dot(vector3d4)) * 57.29577951308232;
                    sampler.SlopeAngles[face_index] = Math.Acos(vector3d2.Dot(vector3d5)) * 57.29577951308232;
                    sampler.Weights[face_index] = Math.Acos(vector3d2.Dot(vector3d6)) * 57.29577951308232;
                    xAngles[sampler.Current, face_index] = sampler.TiltAngles[face_index];
                    yAngles[sampler.Current, face_index] = sampler.SlopeAngles[face_index];
                    zAngles[sampler.Current, face_index] = sampler.Weights[face_index];
                    // A face whose normal is within angleLimit degrees of +z becomes an up
                    // candidate.
                    if (sampler.Weights[face_index] < angleLimit)
                    {
                        local_count_disregard++;
                        new_bk_7_bk_indices[sampler.Current].Add(face);
                        new_rtop_indices[sampler.Current].Add(face_index);
                    }
                }
                upCounts[sampler.Current] = local_count_disregard;
                entry = 0;
                while (entry < local_count_disregard)
                {
                    int upSlot = new_rtop_indices[sampler.Current][entry];
                    // The slot opposite slot s is s−1 when s is odd and s+1 when s is even. With
                    // angleLimit 30, up slot 4 at 10° pairs with slot 5 only if slot 5's z angle
                    // exceeds 150°, meaning it points nearly straight down.
                    if (upSlot % 2 == 1 && sampler.Weights[upSlot - 1] > 180.0 - angleLimit)
                    {
                        local_count_saved++;
                        sampler.ThirdIndices[sampler.Current].Add(vertices[sampler.Current][upSlot - 1]);
                        sampler.SecondIndices[sampler.Current].Add(upSlot - 1);
                        sampler.FirstIndices[sampler.Current].Add(new_bk_7_bk_indices[sampler.Current][entry]);
                        sortable_wx_new_faces_index[sampler.Current].Add(new_rtop_indices[sampler.Current][entry]);
                        sampler.FourthIndices[sampler.Current].Add(1);
                    }
                    else if (upSlot % 2 == 0 && sampler.Weights[upSlot + 1] > 180.0 - angleLimit)
                    {
                        local_count_saved++;
                        sampler.ThirdIndices[sampler.Current].Add(vertices[sampler.Current][upSlot + 1]);
                        sampler.SecondIndices[sampler.Current].Add(upSlot + 1);
                        sampler.FirstIndices[sampler.Current].Add(new_bk_7_bk_indices[sampler.Current][entry]);
                        sortable_wx_new_faces_index[sampler.Current].Add(new_rtop_indices[sampler.Current][entry]);
                        sampler.FourthIndices[sampler.Current].Add(1);
                    }
                    entry++;
                }
                pairCounts[sampler.Current] = local_count_saved;
                if (local_count_saved > 0)
                {
                    // Sorts the found pairs with a stable sort on the z-angle key of their
                    // records. All five parallel lists are then rebuilt in that sorted order, so
                    // entry k still describes one pair.
                    List<EdgeRecord<int, int, int, int, int, double>> sortableEdges = sortable_wx_new_faces_index[sampler.Current]
                        .Select((value, index) => sampler.MakeRecord(value, index))
                        .OrderBy(record => DelegateCache.Instance.PairingRecordZAngle(record))
                        .ToList();
                    sortable_wx_new_faces_index[sampler.Current] = sortableEdges.Select(record => DelegateCache.Instance.PairingRecordUpSlot(record)).ToList();
                    sampler.FirstIndices[sampler.Current] = sortableEdges.Select(record => DelegateCache.Instance.PairingRecordUpQuad(record)).ToList();
                    sampler.SecondIndices[sampler.Current] = sortableEdges.Select(record => DelegateCache.Instance.PairingRecordDownSlot(record)).ToList();
                    sampler.ThirdIndices[sampler.Current] = sortableEdges.Select(record => DelegateCache.Instance.PairingRecordDownQuad(record)).ToList();
                    sampler.FourthIndices[sampler.Current] = sortableEdges.Select(record => DelegateCache.Instance.PairingRecordPairFlag(record)).ToList();
                }
                // If no up/down pair was found, the slot with the smallest z angle is used as up
                // and its sibling as down. IndexOf picks the first slot when angles tie.
                if (local_count_saved == 0)
                {
                    int topSlot = Array.IndexOf(sampler.Weights, sampler.Weights.Min());
                    int topFace = vertices[sampler.Current][topSlot];
                    sampler.FirstIndices[sampler.Current].Add(topFace);
                    sortable_wx_new_faces_index[sampler.Current].Add(topSlot);
                    int num = topSlot;
                    if (num % 2 == 1)
                    {
                        sampler.ThirdIndices[sampler.Current].Add(vertices[sampler.Current][num - 1]);
                        sampler.SecondIndices[sampler.Current].Add(num - 1);
                    }
                    else if (num % 2 == 0)
                    {
                        sampler.ThirdIndices[sampler.Current].Add(vertices[sampler.Current][num + 1]);
                        sampler.SecondIndices[sampler.Current].Add(num + 1);
                    }
                }
                // splitCounts is the number of pairing entries for the cell: the number of real
                // pairs, or 1 for the fallback entry.
                if (pairCounts[sampler.Current] > 0)
                {
                    splitCounts[sampler.Current] = pairCounts[sampler.Current];
                    hasRealPair[sampler.Current] = 1;
                }
                else
                {
                    splitCounts[sampler.Current] = 1;
                    hasRealPair[sampler.Current] = 0;
                    // The fallback entry gets flag 0, so FourthIndices[cell][0] exists when the
                    // entry loop reads it.
                    sampler.FourthIndices[sampler.Current].Add(0);
                }
                entry = 0;
                while (entry < splitCounts[sampler.Current])
                {
                    // Runs for flagged pairs and always for the single fallback entry, because
                    // hasRealPair is 0 there.
                    if (sampler.FourthIndices[sampler.Current][entry] == 1 || hasRealPair[sampler.Current] == 0)
                    {
                        selective_vertex_index_normals_below_anglelimit = 0;
                        while (selective_vertex_index_normals_below_anglelimit < 6)
                        {
                            // Restores this cell's x and y angles for every slot except the up and
                            // down slots of this entry. Those two get −1 so they can be excluded
                            // as x and y candidates.
                            if (sortable_wx_new_faces_index[sampler.Current][entry] != selective_vertex_index_normals_below_anglelimit && sampler.SecondIndices[sampler.Current][entry] != selective_vertex_index_normals_below_anglelimit)
                            {
                                sampler.TiltAngles[selective_vertex_index_normals_below_anglelimit] = xAngles[sampler.Current, selective_vertex_index_normals_below_anglelimit];
                                sampler.SlopeAngles[selective_vertex_index_normals_below_anglelimit] = yAngles[sampler.Current, selective_vertex_index_normals_below_anglelimit];
                            }
                            else
                            {
                                sampler.TiltAngles[selective_vertex_index_normals_below_anglelimit] = -1.0;
                                sampler.SlopeAngles[selective_vertex_index_normals_below_anglelimit] = -1.0;
                            }

                            selective_vertex_index_normals_below_anglelimit++;
                        }
                        // Candidate slots are filtered through the PairingXAngle helpers, and the
                        // one with the smallest GetTiltFactor wins; IndexOf picks the first on a
                        // tie. Min throws if no slot qualifies.
                        int[] xSlots = sampler.TiltAngles
                            .Select((angle, index) => DelegateCache.Instance.PairingXAngleEntry(angle, index))
                            .Where(item => DelegateCache.Instance.PairingXAngleIsCandidate(item))
                            .Select(item => DelegateCache.Instance.PairingXCandidateSlot(item))
                            .ToArray();
                        double[] xFactors = xSlots.Select(index => sampler.GetTiltFactor(index)).ToArray();
                        double minXFactor = xFactors.Min();
                        int minXIndex = Array.IndexOf(xFactors, minXFactor);
                        int xLow = xSlots[minXIndex];
                        // The x pair is the chosen slot and its odd/even sibling, ordered so that
                        // xLow has the smaller face-centre x. Slots 2 and 3 with centre x values 5
                        // and 1 become xLow = 3 and xHigh = 2.
                        int xHigh = ((xLow % 2 == 1) ? (xLow - 1) : (xLow + 1));
                        if (centroid_x[xLow] > centroid_x[xHigh])
                        {
                            int swap = xHigh;
                            xHigh = xLow;
                            xLow = swap;
                        }
                        int[] ySlots = sampler.SlopeAngles
                            .Select((angle, index) => DelegateCache.Instance.PairingYAngleEntry(angle, index))
                            .Where(item => DelegateCache.Instance.PairingYAngleIsCandidate(item))
                            .Select(item => DelegateCache.Instance.PairingYCandidateSlot(item))
                            .ToArray()
                            .Except(new List<int> { xLow, xHigh })
                            .ToArray();
                        double[] yFactors = ySlots.Select(index => sampler.GetSlopeFactor(index)).ToArray();
                        double minYFactor = yFactors.Min();
                        int minYIndex = Array.IndexOf(yFactors, minYFactor);
                        int yLow = ySlots[minYIndex];
                        int yHigh = ((yLow % 2 == 1) ? (yLow - 1) : (yLow + 1));
                        if (centroid_y[yLow] > centroid_y[yHigh])
                        {
                            int swap = yHigh;
                            yHigh = yLow;
                            yLow = swap;
                        }
                        // Slot and face lists gain one entry for each entry that passed the check
                        // above, in entry order, alongside the z lists at the same positions.
                        xLowSlots[sampler.Current].Add(xLow);
                        xHighSlots[sampler.Current].Add(xHigh);
                        xLowFaces[sampler.Current].Add(vertices[sampler.Current][xLow]);
                        xHighFaces[sampler.Current].Add(vertices[sampler.Current][xHigh]);
                        yLowSlots[sampler.Current].Add(yLow);
                        yHighSlots[sampler.Current].Add(yHigh);
                        yLowFaces[sampler.Current].Add(vertices[sampler.Current][yLow]);
                        yHighFaces[sampler.Current].Add(vertices[sampler.Current][yHigh]);
                    }
                    entry++;
                }
                sampler.Current++;
            }
            // Results are written back onto the input mesh object, which is also returned.
            mesh.SetZUpSlots(sortable_wx_new_faces_index);
            // The down-slot and down-face lists come from the sampler, whose lists were replaced
            // with the sorted versions whenever real pairs were found.
            mesh.SetZDownSlots(sampler.SecondIndices);
            mesh.SetXHighSlots(xHighSlots);
            mesh.SetXLowSlots(xLowSlots);
            mesh.SetYHighSlots(yHighSlots);
            mesh.SetYLowSlots(yLowSlots);
            mesh.SetZUpFaces(sampler.FirstIndices);
            mesh.SetZDownFaces(sampler.ThirdIndices);
            mesh.SetXHighFaces(xHighFaces);
            mesh.SetXLowFaces(xLowFaces);
            mesh.SetYHighFaces(yHighFaces);
            mesh.SetYLowFaces(yLowFaces);
            // Consumers use splitCounts[c] to know how many pairing entries each cell has in the
            // per-cell lists above.
            mesh.SetSplitCounts(splitCounts);
            mesh.SetCellCentroids(cellCentroids);
            return mesh;
        }
    }
}
