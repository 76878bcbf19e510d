/*
 * Provides closed-form geometry and mesh bookkeeping: tetrahedron volume, triangle area, mirroring
 * a point across a plane, sorting four indices, and group adjacency built from per-vertex
 * neighbour sets. The Read helpers and StoreSlots share a SegmentData passed by ref, and each
 * reads the four adjacency slot tables at [index][IndexA[index]], so IndexA[index] must be valid
 * before any of them runs. CollectFlipCandidates pairs every item in every layer of one group with
 * every item of another and hands each pair to TryFindOverlap. TryFindOverlap samples points
 * inside one cell and tests them against the other cells' quads projected onto XY, with mesh.Area
 * as the tolerance.
 */
using Encodings;
using g4;
using System;
using System.Collections.Generic;
using System.Linq;

namespace App.MeshIO
{
	public static partial class GeometryUtils
	{
		/// <summary>
		/// Returns one sixth of the absolute scalar triple product of the three edges from origin,
		/// so vertex order never changes the sign; for origin (0,0,0) and unit points on the x, y
		/// and z axes the cross product is (0,0,1), the dot product is 1 and the result is 1/6.
		/// </summary>
		public static double TetrahedronVolume(
			Point3d origin,
			Point3d first,
			Point3d second,
			Point3d third)
		{
			Vector3d firstEdge = first - origin;
			Vector3d secondEdge = second - origin;
			Vector3d thirdEdge = third - origin;
			return Math.Abs(
				firstEdge
					.Cross(secondEdge)
					.Dot(thirdEdge))
				/ 6f;
		}

		/// <summary>
		/// Half the length of the cross product of the two edges from origin; for (0,0,0), (2,0,0),
		/// (0,3,0) the cross product is (0,0,6), so the area is 3.
		/// </summary>
		public static double TriangleArea(
			Point3d origin,
			Point3d first,
			Point3d second)
		{
			Vector3d firstEdge = first - origin;
			Vector3d secondEdge = second - origin;
			return (firstEdge
				.Cross(secondEdge)
				.Length)
				/ 2f;
		}

		/// <summary>
		/// Computes the reflection of a point with respect to the plane through the three other points.
		/// </summary>
		public static Point3d CircumCenter(
			Point3d point,
			Point3d planeA,
			Point3d planeB,
			Point3d planeC)
		{
			Vector3d firstEdge = new(
				planeB.x - planeA.x,
				planeB.y - planeA.y,
				planeB.z - planeA.z);
			Vector3d secondEdge = new(
				planeC.x - planeA.x,
				planeC.y - planeA.y,
				planeC.z - planeA.z);
			// The normal is left unnormalised; dividing by its squared length below makes the
			// reflection independent of its magnitude, but collinear plane points give a zero
			// normal and the division produces NaN or infinite coordinates.
			Vector3d normal = firstEdge.Cross(secondEdge);
			double nx = normal.x,
				ny = normal.y,
				nz = normal.z;
			// Offset is the plane constant d in n·x + d = 0, chosen so that planeA satisfies the
			// equation.
			double offset = -(nx * planeA.x + ny * planeA.y + nz * planeA.z);
			double lengthSquared = nx * nx + ny * ny + nz * nz;
			// Signed distance scaled by 1/|n|, so that subtracting 2·distance·n moves the point
			// twice its distance along the unit normal; with the plane z = 0 and point (0,0,5),
			// distance is 5 and the result is (0,0,-5).
			double distance = (nx * point.x + ny * point.y + nz * point.z + offset) / lengthSquared;
			double rx = point.x - 2f * distance * nx;
			double ry = point.y - 2f * distance * ny;
			double rz = point.z - 2f * distance * nz;
			return new Point3d(
				rx,
				ry,
				rz);
		}

		/// <summary>
		/// Picks one of the four slot tables by Source (East XHigh, North XLow, South YHigh, West
		/// YLow) and reads the entry for this index at IndexA[index]; any other Source value
		/// throws.
		/// </summary>
		private static int ReadPrimary(
			int index,
			ref SegmentData segment)
			=> segment.Source switch
			{
				GraphModel.Orientation.East => segment.Adjacency.GetXHighSlots()[index][segment.IndexA[index]],
				GraphModel.Orientation.North => segment.Adjacency.GetXLowSlots()[index][segment.IndexA[index]],
				GraphModel.Orientation.South => segment.Adjacency.GetYHighSlots()[index][segment.IndexA[index]],
				GraphModel.Orientation.West => segment.Adjacency.GetYLowSlots()[index][segment.IndexA[index]],
				_ => throw new ArgumentOutOfRangeException(Localization.StringTable.GetString99())
			};

		/// <summary>
		/// Uses the same lookup as ReadPrimary with a different mapping (West XLow, South XHigh,
		/// North YHigh, East YLow), so for a given Source it never reads the table that ReadPrimary
		/// reads.
		/// </summary>
		private static int ReadSecondary(
			int index,
			ref SegmentData segment)
			=> segment.Source switch
			{
				GraphModel.Orientation.West => segment.Adjacency.GetXLowSlots()[index][segment.IndexA[index]],
				GraphModel.Orientation.South => segment.Adjacency.GetXHighSlots()[index][segment.IndexA[index]],
				GraphModel.Orientation.North => segment.Adjacency.GetYHighSlots()[index][segment.IndexA[index]],
				GraphModel.Orientation.East => segment.Adjacency.GetYLowSlots()[index][segment.IndexA[index]],
				_ => throw new ArgumentOutOfRangeException(Localization.StringTable.GetString99())
			};

		/// <summary>
		/// Third mapping (West XHigh, South XLow, North YLow, East YHigh); with ReadPrimary and
		/// ReadSecondary it reads three distinct tables for every Source, and the fourth table is
		/// never read by any of them.
		/// </summary>
		private static int ReadTertiary(
			int index,
			ref SegmentData segment)
			=> segment.Source switch
			{
				GraphModel.Orientation.West => segment.Adjacency.GetXHighSlots()[index][segment.IndexA[index]],
				GraphModel.Orientation.South => segment.Adjacency.GetXLowSlots()[index][segment.IndexA[index]],
				GraphModel.Orientation.North => segment.Adjacency.GetYLowSlots()[index][segment.IndexA[index]],
				GraphModel.Orientation.East => segment.Adjacency.GetYHighSlots()[index][segment.IndexA[index]],
				_ => throw new ArgumentOutOfRangeException(Localization.StringTable.GetString99())
			};

		/// <summary>
		/// Source decides which slot pair receives first and second: B/C for West and South, D/E for
		/// North and East. The matching pair is then filled from Adjacency by finding which table already
		/// holds the stored C or D value. If none matches, the final else branch gives a fixed
		/// default pairing.
		/// </summary>
		private static void StoreSlots(
			int index,
			int first,
			int second,
			ref SegmentData segment)
		{
			// West and South write the same pair in opposite order (West: B=first, C=second;
			// South: C=first, B=second), and likewise North and East for D and E; the comparisons
			// that follow read the slot that was just written.
			switch (segment.Source)
			{
				case GraphModel.Orientation.West:
					segment.IndexB[index] = first;
					segment.IndexC[index] = second;

					// The tests run in sequence, so if two tables hold the same value the earlier
					// one wins; a C equal to the YHigh entry, or to no entry at all, falls through
					// to the final else.
					if (segment.IndexC[index] == segment.Adjacency.GetXHighSlots()[index][segment.IndexA[index]])
					{
						segment.IndexD[index] = segment.Adjacency.GetYHighSlots()[index][segment.IndexA[index]];
						segment.IndexE[index] = segment.Adjacency.GetYLowSlots()[index][segment.IndexA[index]];
					}
					else if (segment.IndexC[index] == segment.Adjacency.GetXLowSlots()[index][segment.IndexA[index]])
					{
						segment.IndexD[index] = segment.Adjacency.GetYLowSlots()[index][segment.IndexA[index]];
						segment.IndexE[index] = segment.Adjacency.GetYHighSlots()[index][segment.IndexA[index]];
					}
					else if (segment.IndexC[index] == segment.Adjacency.GetYLowSlots()[index][segment.IndexA[index]])
					{
						segment.IndexD[index] = segment.Adjacency.GetXHighSlots()[index][segment.IndexA[index]];
						segment.IndexE[index] = segment.Adjacency.GetXLowSlots()[index][segment.IndexA[index]];
					}
					else
					{
						segment.IndexD[index] = segment.Adjacency.GetXLowSlots()[index][segment.IndexA[index]];
						segment.IndexE[index] = segment.Adjacency.GetXHighSlots()[index][segment.IndexA[index]];
					}
					break;
				case GraphModel.Orientation.South:
					segment.IndexC[index] = first;
					segment.IndexB[index] = second;

					if (segment.IndexC[index] == segment.Adjacency.GetXHighSlots()[index][segment.IndexA[index]])
					{
						segment.IndexD[index] = segment.Adjacency.GetYHighSlots()[index][segment.IndexA[index]];
						segment.IndexE[index] = segment.Adjacency.GetYLowSlots()[index][segment.IndexA[index]];
					}
					else if (segment.IndexC[index] == segment.Adjacency.GetXLowSlots()[index][segment.IndexA[index]])
					{
						segment.IndexD[index] = segment.Adjacency.GetYLowSlots()[index][segment.IndexA[index]];
						segment.IndexE[index] = segment.Adjacency.GetYHighSlots()[index][segment.IndexA[index]];
					}
					else if (segment.IndexC[index] == segment.Adjacency.GetYLowSlots()[index][segment.IndexA[index]])
					{
						segment.IndexD[index] = segment.Adjacency.GetXHighSlots()[index][segment.IndexA[index]];
						segment.IndexE[index] = segment.Adjacency.GetXLowSlots()[index][segment.IndexA[index]];
					}
					else
					{
						segment.IndexD[index] = segment.Adjacency.GetXLowSlots()[index][segment.IndexA[index]];
						segment.IndexE[index] = segment.Adjacency.GetXHighSlots()[index][segment.IndexA[index]];
					}
					break;
				case GraphModel.Orientation.North:
					segment.IndexD[index] = first;
					segment.IndexE[index] = second;

					// This mirrors the C-based chain with the X and Y roles swapped: YHigh, YLow
					// and XHigh are tested in that order, and everything else falls to the
					// YHigh/YLow default.
					if (segment.IndexD[index] == segment.Adjacency.GetYHighSlots()[index][segment.IndexA[index]])
					{
						segment.IndexC[index] = segment.Adjacency.GetXHighSlots()[index][segment.IndexA[index]];
						segment.IndexB[index] = segment.Adjacency.GetXLowSlots()[index][segment.IndexA[index]];
					}
					else if (segment.IndexD[index] == segment.Adjacency.GetYLowSlots()[index][segment.IndexA[index]])
					{
						segment.IndexC[index] = segment.Adjacency.GetXLowSlots()[index][segment.IndexA[index]];
						segment.IndexB[index] = segment.Adjacency.GetXHighSlots()[index][segment.IndexA[index]];
					}
					else if (segment.IndexD[index] == segment.Adjacency.GetXHighSlots()[index][segment.IndexA[index]])
					{
						segment.IndexC[index] = segment.Adjacency.GetYLowSlots()[index][segment.IndexA[index]];
						segment.IndexB[index] = segment.Adjacency.GetYHighSlots()[index][segment.IndexA[index]];
					}
					else
					{
						segment.IndexC[index] = segment.Adjacency.GetYHighSlots()[index][segment.IndexA[index]];
						segment.IndexB[index] = segment.Adjacency.GetYLowSlots()[index][segment.IndexA[index]];
					}
					break;
				case GraphModel.Orientation.East:
					segment.IndexE[index] = first;
					segment.IndexD[index] = second;

					if (segment.IndexD[index] == segment.Adjacency.GetYHighSlots()[index][segment.IndexA[index]])
					{
						segment.IndexC[index] = segment.Adjacency.GetXHighSlots()[index][segment.IndexA[index]];
						segment.IndexB[index] = segment.Adjacency.GetXLowSlots()[index][segment.IndexA[index]];
					}
					else if (segment.IndexD[index] == segment.Adjacency.GetYLowSlots()[index][segment.IndexA[index]])
					{
						segment.IndexC[index] = segment.Adjacency.GetXLowSlots()[index][segment.IndexA[index]];
						segment.IndexB[index] = segment.Adjacency.GetXHighSlots()[index][segment.IndexA[index]];
					}
					else if (segment.IndexD[index] == segment.Adjacency.GetXHighSlots()[index][segment.IndexA[index]])
					{
						segment.IndexC[index] = segment.Adjacency.GetYLowSlots()[index][segment.IndexA[index]];
						segment.IndexB[index] = segment.Adjacency.GetYHighSlots()[index][segment.IndexA[index]];
					}
					else
					{
						segment.IndexC[index] = segment.Adjacency.GetYHighSlots()[index][segment.IndexA[index]];
						segment.IndexB[index] = segment.Adjacency.GetYLowSlots()[index][segment.IndexA[index]];
					}
					break;
				default:
					throw new ArgumentOutOfRangeException(Localization.StringTable.GetString99());
			}
		}
		
		/// <summary>
		/// Returns one set per group listing the other groups that at least one member vertex
		/// neighbours; a group never lists itself. For groups [[0,1],[2]] with neighbours 0:{1},
		/// 1:{0,2}, 2:{1}, the result is [{1},{0}].
		/// </summary>
		internal static List<HashSet<int>> BuildAdjacency(
			List<HashSet<int>> neighbours,
			List<List<int>> groups)
		{
			Dictionary<int, int> groupOf = new();
			for (int group = 0; group < groups.Count; group++)
			{
				foreach (int member in groups[group])
				{
					// A member listed in several groups keeps the last group assigned. Every
					// vertex index and every neighbour must be assigned here, or the dictionary
					// lookups below throw KeyNotFoundException.
					groupOf[member] = group;
				}
			}
			List<HashSet<int>> result = new();
			for (int group = 0; group < groups.Count; group++)
			{
				result.Add(
					item: new HashSet<int>());
			}
			for (int vertex = 0; vertex < neighbours.Count; vertex++)
			{
				int ownGroup = groupOf[vertex];
				foreach (int neighbour in neighbours[vertex])
				{
					int otherGroup = groupOf[neighbour];
					// Only ownGroup's set is updated, so the result is symmetric only when the
					// neighbour sets themselves are symmetric; the HashSet collapses repeated
					// links.
					if (ownGroup != otherGroup)
					{
						result[ownGroup].Add(
							item: otherGroup);
					}
				}
			}
			return result;
		}
		/// <summary>
		/// Succeeds at the first sample of a cell at node that lies strictly above the XY-projected
		/// surface of another cell in mesh.Faces[face]; that cell is returned as upperCell and the
		/// other as lowerCell. Both outs stay -1 when it returns false.
		/// </summary>
		private static bool TryFindOverlap(
			int node,
			int face,
			out int upperCell,
			out int lowerCell,
			ref MeshData mesh)
		{
			upperCell = -1;
			lowerCell = -1;
			// Up to five cell ids come from the topology tables at node; Distinct keeps a cell
			// that appears in several tables from being tested twice.
			foreach (int cell in new int[] {
					mesh.Topology.GetBottomFaces()[node],
					mesh.Topology.GetFacesC()[node],
					mesh.Topology.GetFacesD()[node],
					mesh.Topology.GetFacesB()[node],
					mesh.Topology.GetFacesA()[node]
				}
				.Distinct())
			{
				List<int> corners = mesh.Cells[cell];
				Point3d c0 = mesh.Positions[corners[0]],
					c1 = mesh.Positions[corners[1]],
					c2 = mesh.Positions[corners[2]],
					c3 = mesh.Positions[corners[3]];
				// Five probes per cell are built from its first four corners: the centroid, then
				// each corner weighted 0.98 toward itself and 0.02 toward the mean of the other
				// three. For a corner at (0,0,0) whose other corners average (1,1,1), the probe is
				// (0.02,0.02,0.02). Each cell must have at least four corners.
				Point3d[] samples = new Point3d[] {
					new(
						(c0.x + c1.x + c2.x + c3.x) / 4.0,
						(c0.y + c1.y + c2.y + c3.y) / 4.0,
						(c0.z + c1.z + c2.z + c3.z) / 4.0),
					new(
						(c0.x * 0.98) + (c1.x + c2.x + c3.x) / 3.0 * 0.02,
						(c0.y * 0.98) + (c1.y + c2.y + c3.y) / 3.0 * 0.02,
						(c0.z * 0.98) + (c1.z + c2.z + c3.z) / 3.0 * 0.02),
					new(
						(c1.x * 0.98) + (c0.x + c2.x + c3.x) / 3.0 * 0.02,
						(c1.y * 0.98) + (c0.y + c2.y + c3.y) / 3.0 * 0.02,
						(c1.z * 0.98) + (c0.z + c2.z + c3.z) / 3.0 * 0.02),
					new(
						(c2.x * 0.98) + (c0.x + c1.x + c3.x) / 3.0 * 0.02,
						(c2.y * 0.98) + (c0.y + c1.y + c3.y) / 3.0 * 0.02,
						(c2.z * 0.98) + (c0.z + c1.z + c3.z) / 3.0 * 0.02),
					new(
						(c3.x * 0.98) + (c0.x + c1.x + c2.x) / 3.0 * 0.02,
						(c3.y * 0.98) + (c0.y + c1.y + c2.y) / 3.0 * 0.02,
						(c3.z * 0.98) + (c0.z + c1.z + c2.z) / 3.0 * 0.02)
				};
				// The other cell's first four corners are treated as a quad and split along o0–o2
				// into two triangles, so the test depends on the corner order.
				foreach (int other in mesh.Faces[face])
				{
					if (other != cell)
					{
						List<int> otherCorners = mesh.Cells[other];
						Point3d o0 = mesh.Positions[otherCorners[0]],
							o1 = mesh.Positions[otherCorners[1]],
							o2 = mesh.Positions[otherCorners[2]],
							o3 = mesh.Positions[otherCorners[3]];
						(Point3d, Point3d, Point3d)[] triangles = new (Point3d, Point3d, Point3d)[] {
							new(o0, o1, o2),
							new(o0, o2, o3)
						};
						foreach (Point3d sample in samples)
						{
							double sx = sample.x,
								sy = sample.y;
							foreach ((Point3d, Point3d, Point3d) triangle in triangles)
							{
								double x1 = triangle.Item1.x,
									y1 = triangle.Item1.y,
									x2 = triangle.Item2.x,
									y2 = triangle.Item2.y,
									x3 = triangle.Item3.x,
									y3 = triangle.Item3.y;
								// Twice the signed XY-projected area of the triangle; triangles
								// with an absolute determinant below mesh.Area are skipped as
								// near-degenerate.
								double determinant = (y2 - y3) * (x1 - x3) + (x3 - x2) * (y1 - y3);
								if (!(Math.Abs(determinant) < mesh.Area))
								{
									// Barycentric weights of the probe in XY; for the triangle
									// (0,0),(1,0),(0,1) and probe (0.25,0.25) the determinant is
									// 1, w1 = 0.5, w2 = 0.25 and w3 = 0.25.
									double w1 = ((y2 - y3) * (sx - x3) + (x3 - x2) * (sy - y3)) / determinant;
									double w2 = ((y3 - y1) * (sx - x3) + (x1 - x3) * (sy - y3)) / determinant;
									double w3 = 1.0 - w1 - w2;
									// mesh.Area also serves as the inside tolerance, so probes
									// slightly outside an edge still count as inside.
									if (!(w1 < -mesh.Area) && !(w2 < -mesh.Area) && !(w3 < -mesh.Area))
									{
										double height = (w1 * triangle.Item1.z) + (w2 * triangle.Item2.z) + (w3 * triangle.Item3.z);
										// The interpolated z is the triangle's height under the
										// probe, and the probe must exceed it by more than
										// mesh.Area to count as above.
										if (sample.z > height + mesh.Area)
										{
											upperCell = cell;
											lowerCell = other;
											return true;
										}
									}
								}
							}
						}
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Runs the overlap test for every pair of an item from any layer of group first and an
		/// item from any layer of group second, so the cost grows with the product of the two item
		/// counts. Results keep layer-then-item order, and the list is empty when either group has
		/// no items.
		/// </summary>
		private static List<GraphModel.FlipCandidate> CollectFlipCandidates(
			int first,
			int second,
			ref MeshData mesh)
		{
			List<GraphModel.FlipCandidate> result = new();
			for (int firstLayer = 0; firstLayer < mesh.Layers[first].Count; firstLayer++)
			{
				foreach (int firstItem in mesh.Layers[first][firstLayer])
				{
					for (int secondLayer = 0; secondLayer < mesh.Layers[second].Count; secondLayer++)
					{
						foreach (int secondItem in mesh.Layers[second][secondLayer])
						{
							// firstItem is passed as the topology node and secondItem as the face
							// id, so swapping first and second tests different pairs.
							if (TryFindOverlap(firstItem, secondItem, out int upperCell, out int lowerCell, ref mesh))
							{
								result.Add(new GraphModel.FlipCandidate
								{
									FirstGroup = first,
									SecondGroup = second,
									FirstLayer = firstLayer,
									SecondLayer = secondLayer,
									FirstItem = firstItem,
									SecondItem = secondItem,
									UpperCell = upperCell,
									LowerCell = lowerCell,
								});
							}
						}
					}
				}
			}
			return result;
		}
		/// <summary>
		/// Returns the four values in ascending order and keeps duplicates; (7,2,9,2) becomes
		/// (2,2,7,9).
		/// </summary>
		[Kind(0)]
		internal static (int, int, int, int) SortFourIndices(
			int first,
			int second,
			int third,
			int fourth)
		{
			int[] sorted = new int[] { first, second, third, fourth };
			System
				.Array
				.Sort(
					array: sorted);
			return (sorted[0], sorted[1], sorted[2], sorted[3]);
		}
	}
}
