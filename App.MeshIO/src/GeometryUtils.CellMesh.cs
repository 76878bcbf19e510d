/*
 * Splits every hexahedral cell into eight children and records both the child geometry and the
 * child indexing. BuildCellMesh takes each child's eight vertices as centroids of subsets of the
 * parent's corners. It merges coincident points after rounding, builds six quads per child and
 * merges quads that have the same point set. It then writes the child faces, the points and the
 * faces shared by two children back into the mesh and topology objects. SubdivideCells works on
 * the topology alone: it doubles the layered grid and gives every child a global id and doubled
 * grid coordinates. Both methods give parent cell n the child slots 8*n to 8*n+7.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using g4;

namespace App.MeshIO
{
	public static partial class GeometryUtils
	{
		/// <summary>
		/// The cell count is the number of input quads divided by six, and GetCellCorners must
		/// supply eight corners per cell. The same mesh object is filled and returned.
		/// </summary>
		public static GraphModel.Adjacency BuildCellMesh(GraphModel.Graph topology, GraphModel.Adjacency mesh)
		{
			Dictionary<int, List<int>> links = new Dictionary<int, List<int>>();
			// After flattening, the corners of cell n sit at positions 8n to 8n+7.
			var cellCorners = topology.GetCellCorners().SelectMany(corners => corners).ToList();
			mesh.GetInputCellQuadSlots();
			var faces = mesh.GetInputQuads();
			var basePoints = mesh.GetInputPoints(); mesh.GetCellFaces(); mesh.GetFaces(); var vertices = mesh.GetPoints();
			var octants = new int[faces.Count / 6 * 8];
			var childPoints = new List<g4.Point3d>(); var childFaceIndices = new List<int>();

			var all = new[] { 0, 1, 2, 3, 4, 5, 6, 7 };
			// Row c lists, for child c, the parent-corner subsets whose centroids become its eight
			// vertices: one corner gives that corner, two give an edge midpoint, four give a face
			// centre and all give the cell centre. Each child keeps its parent corner at the same
			// local index; row 5, for example, has corner 7 at position 7.
			var childCorners = new int[][][] {
				new[] { new[] { 0 }, new[] { 0, 1 }, new[] { 0, 1, 2, 3 }, new[] { 0, 3 }, new[] { 0, 4 }, new[] { 0, 1, 5, 4 }, all, new[] { 0, 3, 7, 4 } },
				new[] { new[] { 3, 0 }, new[] { 0, 1, 2, 3 }, new[] { 3, 2 }, new[] { 3 }, new[] { 0, 3, 7, 4 }, all, new[] { 2, 3, 6, 7 }, new[] { 3, 7 } },
				new[] { new[] { 0, 1, 2, 3 }, new[] { 1, 2 }, new[] { 2 }, new[] { 2, 3 }, all, new[] { 1, 2, 6, 5 }, new[] { 2, 6 }, new[] { 2, 3, 7, 6 } },
				new[] { new[] { 0, 1 }, new[] { 1 }, new[] { 1, 2 }, new[] { 0, 1, 2, 3 }, new[] { 0, 1, 5, 4 }, new[] { 1, 5 }, new[] { 1, 2, 6, 5 }, all },
				new[] { new[] { 0, 4 }, new[] { 0, 1, 5, 4 }, all, new[] { 0, 3, 7, 4 }, new[] { 4 }, new[] { 4, 5 }, new[] { 4, 5, 6, 7 }, new[] { 4, 7 } },
				new[] { new[] { 0, 3, 7, 4 }, all, new[] { 2, 3, 7, 6 }, new[] { 3, 7 }, new[] { 4, 7 }, new[] { 4, 5, 6, 7 }, new[] { 6, 7 }, new[] { 7 } },
				new[] { all, new[] { 1, 2, 6, 5 }, new[] { 6, 2 }, new[] { 2, 3, 7, 6 }, new[] { 4, 5, 6, 7 }, new[] { 5, 6 }, new[] { 6 }, new[] { 6, 7 } },
				new[] { new[] { 0, 1, 5, 4 }, new[] { 5, 1 }, new[] { 1, 2, 6, 5 }, all, new[] { 4, 5 }, new[] { 5 }, new[] { 5, 6 }, new[] { 4, 5, 6, 7 } },
			};
			// Octant code stored for each child, in the same order as the childCorners rows: bit 4
			// steps across faces 0/1, bit 2 across faces 2/3 and bit 1 across faces 4/5, as
			// BuildCubeCells toggles them.
			var childOctants = new[] { 1, 3, 2, 0, 5, 7, 6, 4 };
			// Six quads of four local vertex ids: 0-1-2-3, 4-5-6-7, 0-1-5-4, 3-2-6-7, 1-2-6-5 and
			// 0-3-7-4. Slots 0/1, 2/3 and 4/5 are opposite faces.
			var faceLayout = new[] { 0, 1, 2, 3, 4, 5, 6, 7, 0, 1, 5, 4, 3, 2, 6, 7, 1, 2, 6, 5, 0, 3, 7, 4 };
			for(int cell=0;cell<faces.Count/6;cell++){
				var corner = new int[8];
				for(int n=0;n<8;n++) corner[n] = cellCorners[cell*8+n];
				for(int child=0;child<8;child++){
					var childPoint = childCorners[child].Select(set => Centroid(set.Select(k => vertices[corner[k]]).ToArray())).ToArray();
					octants[8*cell+child] = childOctants[child];
					childPoints.AddRange(childPoint);
					// Each child adds eight points, so its first point index equals this offset;
					// for cell 2, child 3 the offset is 24+128=152, and layout entry 5 becomes
					// 157.
					var offset = child*8 + cell*64;
					childFaceIndices.AddRange(faceLayout.Select(k => k + offset));
				}
			}

			var rounded = childPoints;
			// Select builds a new list, so childPoints keeps the unrounded values that
			// SetChildRawPoints stores later. Rounding to six decimals lets a position reached by
			// different parents, such as an edge midpoint, become a single key.
			rounded = rounded.Select(point => new g4.Point3d(Math.Round(point.x, 6), Math.Round(point.y, 6), Math.Round(point.z, 6))).ToList();
			var points = new List<g4.Point3d>();
			var pointIds = new List<int>();
			var pointLookup = new Dictionary<g4.Point3d, int>();
			// pointIds[i] is the merged index of raw point i, and merged points are numbered in
			// order of first appearance; raw points 0, 9 and 40 at one position all map to the id
			// of point 0.
			for(int i=0;i<rounded.Count;i++){
				if(!pointLookup.ContainsKey(rounded[i])){
				pointLookup[rounded[i]] = points.Count;
				points.Add(rounded[i]);
				}
				pointIds.Add(pointLookup[rounded[i]]);
			}
			topology.SetChildPointIds(pointIds);
			// Consecutive runs of four layout indices form one child face, so child c owns faces
			// 6c to 6c+5.
			var faceGroups = childFaceIndices.Select((value, position) => (value, position)).GroupBy(pair => pair.position / 4).Select(group => group.Select(pair => pair.value).ToList()).ToList();
			var quads = new List<List<int>>();
			for(int f=0;f<faceGroups.Count;f++){
				var quad = new List<int>();
				quad.Add(pointIds[faceGroups[f][0]]); quad.Add(pointIds[faceGroups[f][1]]);
				quad.Add(pointIds[faceGroups[f][2]]); quad.Add(pointIds[faceGroups[f][3]]);
				quads.Add(quad);
			}
			// The sorted copies serve only as lookup keys, so the same four points in any order or
			// orientation match. uniqueQuads keeps the vertex order of the first occurrence.
			var sortedQuads = quads.Select(ids => ids.OrderBy(id => id).ToList()).ToList();
			var uniqueIndices = new List<int>(); var uniqueQuads = new List<List<int>>(); var firstOccurrences = new List<int>();
			var indices = new List<int>();
			var quadLookup = new Dictionary<string, int>();
			for(int f=0;f<sortedQuads.Count;f++){
				string key = string.Join(Localization.StringTable.GetString89(), sortedQuads[f]);
				if(!quadLookup.ContainsKey(key)){
				quadLookup.Add(key, uniqueIndices.Count);
				uniqueQuads.Add(quads[f]);
				uniqueIndices.Add(quads[f][0]); uniqueIndices.Add(quads[f][1]); uniqueIndices.Add(quads[f][2]); uniqueIndices.Add(quads[f][3]);
				firstOccurrences.Add(f);
				}
				// The lookup stores four times the quad's ordinal, because uniqueIndices grows by
				// four per new quad; a stored value of 8 gives unique quad 2.
				indices.Add(quadLookup[key]/4);
			}

			int quadCount = quads.Count; int facesPerCell = 6;
			// Slot m of child c is raw face 6c+m, so cellFaces[c] lists child c's unique face ids
			// in layout order.
			var cellFaceSlots = new int[quadCount/facesPerCell][];
			for(int c=0;c<quadCount/facesPerCell;c++){
			cellFaceSlots[c] = new int[facesPerCell];
			for(int m=0;m<facesPerCell;m++){
			cellFaceSlots[c][m] = c*facesPerCell+m;
			}
			}
			var cellFaceIds = cellFaceSlots.SelectMany(slots => slots).ToList().Select(faceSlot => indices[faceSlot]).ToList();
			var cellFaces = new List<List<int>>();
			for(int c=0;c<quadCount/facesPerCell;c++){
			var cellFaceList = new List<int>();
			for(int m=0;m<facesPerCell;m++){
				cellFaceList.Add(cellFaceIds[c*facesPerCell+m]);
			}
			cellFaces.Add(cellFaceList);
			}
			var splitPoints = new List<g4.Point3d>();
			var splitCells = new List<List<int>>();
			var allFaceIds = new List<int>(cellFaces.SelectMany(ids => ids).ToList());
			var faceUse = new Dictionary<int,int>();
			// Counts how many child faces refer to each merged quad.
			foreach(int faceId in allFaceIds) {
				if(!faceUse.ContainsKey(faceId)){
				faceUse[faceId] = 0;
				}
				faceUse[faceId]++;
			}
			// Faces used by exactly two children are interior faces, whether they lie between
			// siblings or between children of neighbouring parents. Faces used once lie on the
			// outer boundary.
			var sharedFaces = faceUse.Where(entry => entry.Value == 2).Select(entry => entry.Key).ToList();

			var sharedCount = new int[cellFaces.Count];

			var sharedSlot = new int[sharedFaces.Count];

			var sharedCell = new int[sharedFaces.Count];

			var cellShared = new int[cellFaces.Count];

			var splitQuads = new List<List<int>>(new List<int>[6 * sharedFaces.Count]);

			for(int s=0;s<sharedFaces.Count;s++){

			var face = sharedFaces[s];

			var owner = -1; var slot = -1;
			// The scan does not stop at a match, so owner and slot end at the last child whose
			// face list contains the face.
			for(int c=0;c<cellFaces.Count;c++){
			for(int m=0;m<cellFaces[c].Count;m++){
				if(cellFaces[c][m] == face){
				owner = c; slot = m;
				}
			}
			}
			sharedSlot[s] = slot; sharedFaces[s] = face; sharedCell[s] = owner; cellShared[owner] = s; sharedCount[owner]++;

			// Pairs the slot with its opposite slot, for example slot 3 with 2 and slot 4 with 5.
			var first = (slot % 2 == 1) ? slot - 1 : slot; var second = (slot % 2 == 1) ? slot : slot + 1;

			splitQuads[6*s+first] = new List<int>(uniqueQuads[face]); splitQuads[6*s+second] = new List<int>(uniqueQuads[face]);

			new int[][]{new int[]{uniqueQuads[face][0], uniqueQuads[face][1]}, new int[]{uniqueQuads[face][2], uniqueQuads[face][3]},
			new int[]{uniqueQuads[face][1], uniqueQuads[face][2]}, new int[]{uniqueQuads[face][0], uniqueQuads[face][3]}}.ToList().ForEach(edge => {
			var marks = new int[cellFaces[owner].Count];
			for(int n=0;n<cellFaces[owner].Count;n++) {
				var otherFace = cellFaces[owner][n];
				var selected = uniqueQuads[otherFace];

				// A face of the owner is marked when it contains both ends of the edge. The two
				// opposite slots are then excluded, so the hit is a side face.
				marks[n] = edge.All(id => selected.Contains(id)) ? 2 : 0;
			}
			marks[first] = -1; marks[second] = -1;
			var hit = Array.IndexOf<int>(marks, 2);
			// The side quad becomes degenerate, [a, b, b, a], joining the two copies of the shared
			// face along edge a-b.
			if(hit >= 0){ splitQuads[6*s+hit] = edge.Concat(edge.Reverse()).ToList(); }
			});

			splitCells.Add(new List<int>{uniqueQuads.Count + (6 * s) + 1, uniqueQuads.Count + (6 * s) + 2, uniqueQuads.Count + (6 * s) + 3, uniqueQuads.Count + (6 * s) + 4, uniqueQuads.Count + (6 * s) + 5, uniqueQuads.Count + (6 * s) + 6});

			var joined = splitQuads[6*s+first].Concat(splitQuads[6*s+second]).ToList(); splitPoints.AddRange(joined.Select(id => points[id]).ToList());

			}
			// Child faces are stored as merged quads in merged point ids, and octants are stored
			// per child in the order 8*cell+child.
			mesh.SetChildCellFaces(cellFaces); mesh.SetChildFaces(uniqueQuads);
			mesh.SetChildPoints(points); mesh.SetChildOctants(octants); mesh.SetChildSharedFaces(sharedFaces.ToArray()); mesh.SetChildRawPoints(childPoints);
			mesh.SetLinks(links);
			return mesh;
		}

		/// <summary>
		/// Takes the arithmetic mean of each axis. A single point returns itself; an empty array
		/// makes Average throw InvalidOperationException.
		/// </summary>
		public static g4.Point3d Centroid(params g4.Point3d[] vertices) => new Point3d(vertices.Average(vertex => vertex.x), vertices.Average(vertex => vertex.y), vertices.Average(vertex => vertex.z));
		/// <summary>
		/// Child c (1 to 8) of each cell is written into a grid with twice the extent on every
		/// axis, and the same topology object is returned.
		/// </summary>
		public static GraphModel.Graph SubdivideCells(GraphModel.Graph topology, int level)
		{
			int i = 0;
			int j = 0;
			int k = 0;
			var grid = topology.GetLayers();
			var cellI = topology.GetCellGroups();
			var cellJ = topology.GetCellStrips();
			var cellK = topology.GetCellPositions();
			var refined = new List<List<List<int>>>();
			// Each plane, row and entry becomes two, giving a zero-filled grid with doubled
			// dimensions. The loop below overwrites each zero with a child id.
			foreach(var plane in grid){
			var lowerPlane = new List<List<int>>();
			var upperPlane = new List<List<int>>();
			foreach(var row in plane){
				var evenRow = new List<int>();
				var oddRow = new List<int>();
				foreach(var item in row) {
				// Each source entry adds two slots to both the even and odd rows.
				evenRow.Add(0); evenRow.Add(0); oddRow.Add(0); oddRow.Add(0);
				}
				lowerPlane.Add(new List<int>(evenRow)); lowerPlane.Add(new List<int>(oddRow));
				upperPlane.Add(new List<int>(evenRow)); upperPlane.Add(new List<int>(oddRow));
			}
			refined.Add(new List<List<int>>(lowerPlane)); refined.Add(new List<List<int>>(upperPlane));
			}
			// The three coordinate arrays must be equally long, since all are indexed through
			// cellI's range.
			var childI = new int[cellI.Length * 8];
			var childJ = new int[cellJ.Length * 8];
			var childK = new int[cellK.Length * 8];
			for(int cell=0;cell<cellI.Length;cell++)
			{
				// The cell's coordinates must lie inside the source grid, or the doubled indices
				// below go out of range.
				i = cellI[cell]; j = cellJ[cell]; k = cellK[cell];
				var current = cell;
				// Child number c (1 to 8) receives the global id 8*cell + c - 1 and the doubled
				// coordinates (2i+di, 2j+dj, 2k+dk), with dj = 1 for children 1, 2, 5 and 6. The
				// order of children here must match the order used when building child cells.
				for(int child=1;child<=8;child++){
				if(child == 1){
					// Example: cell 3 at (1,0,2) gives child 6 the id 29 at (3,1,5).
					refined[2*i][2*j+1][2*k] = (8*current+child-1);

					(childI[8*current+child-1], childJ[8*current+child-1], childK[8*current+child-1])
					= (2*i, 2*j+1, 2*k);
				}else if(child == 2){
				refined[2*i][2*j+1][2*k+1] = (8*current+child-1);
					(childI[8*current+child-1], childJ[8*current+child-1], childK[8*current+child-1])
					= (2*i, 2*j+1, 2*k+1);

				}else if(child == 3){
				refined[2*i][2*j][2*k+1] = (8*current+child-1);
					(childI[8*current+child-1], childJ[8*current+child-1], childK[8*current+child-1])
					= (2*i, 2*j, 2*k+1);
				}else if(child == 4){
				refined[2*i][2*j][2*k] = (8*current+child-1);

					(childI[8*current+child-1], childJ[8*current+child-1], childK[8*current+child-1])
					= (2*i, 2*j, 2*k);
				}else if(child == 5){
				refined[2*i+1][2*j+1][2*k] = (8*current+child-1);
					(childI[8*current+child-1], childJ[8*current+child-1], childK[8*current+child-1])
					= (2*i+1, 2*j+1, 2*k);
				}else if(child == 6){
				refined[2*i+1][2*j+1][2*k+1] = (8*current+child-1);
					(childI[8*current+child-1], childJ[8*current+child-1], childK[8*current+child-1])
					= (2*i+1, 2*j+1, 2*k+1);
				}else if(child == 7){
				refined[2*i+1][2*j][2*k+1] = (8*current+child-1);
					(childI[8*current+child-1], childJ[8*current+child-1], childK[8*current+child-1])
					= (2*i+1, 2*j, 2*k+1);
				}else{
				refined[2*i+1][2*j][2*k] = (8*current+child-1);
					(childI[8*current+child-1], childJ[8*current+child-1], childK[8*current+child-1])
					= (2*i+1, 2*j, 2*k);
				}
				}
			}
			// The child coordinate arrays are indexed by child id and line up with the entries in
			// the refined grid.
			topology.SetChildLayers(childI);
			topology.SetChildRows(childJ);
			topology.SetChildColumns(childK);
			topology.SetRefinedGrid(refined);
			return topology;

		}
	}
}
