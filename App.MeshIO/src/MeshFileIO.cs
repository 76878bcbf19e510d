/*
 * Moves meshes, polylines, points and plain values between memory and disk. Mesh reads and writes
 * both check the same extension table, then hand off to the g4 standard reader or writer.
 * Polylines pass through PolyLineSerializer into PolyLineData and are written as indented JSON,
 * while points become formatted text lines. Each writer logs the target path to the console,
 * empties any existing file, and then writes the whole text in one call. Readers return new lists
 * or a single mesh and throw on an unsupported extension or a failed parse, except ReadValues,
 * which drops lines it cannot convert.
 */
using System;
using System.Collections.Generic;
using System.Numerics;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using System.ComponentModel;
using g4;
using Localization;
using Serialization;

namespace App.MeshIO
{
	public class MeshFileIO
	{
		/// <summary>
		/// Both ReadMeshFile and WriteMeshFile compare against the lowercased result of
		/// Path.GetExtension, which keeps the leading dot. An entry matches only if it includes the
		/// dot and is lower case.
		/// </summary>
		private static string[] SupportedExtensions = new string[]
		{
			StringTable.GetString52(), StringTable.GetString53(), StringTable.GetString54(), StringTable.GetString55(), StringTable.GetString56()
		};

		public static String ToLineText(List<Vector3d> points)
		{
			global::System.Text.StringBuilder builder = new global::System.Text.StringBuilder();
			foreach (Vector3d point in points)
			{
				// Writes one line per point, with x, y and z passed as format arguments 0 to 2.
				// AppendLine leaves a trailing newline after the last point, and an empty list
				// gives an empty string.
				builder.AppendFormat(StringTable.GetString35(), point.x, point.y, point.z);
				builder.AppendLine();
			}

			return builder.ToString();
		}

		public static String ToLineText(List<Line3d> lines)
		{
			global::System.Text.StringBuilder builder = new global::System.Text.StringBuilder();
			foreach (Line3d item in lines)
			{
				Line3d line = item;
				// Passes six arguments per line, origin first and then direction, so the format
				// string indexes 0 to 5.
				builder.AppendFormat(StringTable.GetString36(), new object[]
				{
					line.Origin.x, line.Origin.y, line.Origin.z, line.Direction.x, line.Direction.y, line.Direction.z
				});
				builder.AppendLine();
			}

			return builder.ToString();
		}

		public static List<global::System.Collections.Generic.Dictionary<String, double>> ToVectorDictionaries(List<Vector3d> points)
		{
			List<Dictionary<String, double>> result = new List<Dictionary<String, double>>();
			foreach (Vector3d point in points)
			{
				// Each point becomes its own three-entry dictionary, so the result has one entry
				// per input point, in input order.
				Dictionary<string, double> entry = new Dictionary<String, double>
				{
					{
						StringTable.GetString37(), point.x
					},
					{
						StringTable.GetString38(), point.y
					},
					{
						StringTable.GetString39(), point.z
					}
				};
				result.Add(entry);
			}

			return result;
		}

		public static void WriteMeshFile(DMesh3 mesh, String path)
		{
			// A null path gives a null extension through ?., which then goes to the table check
			// rather than throwing from ToLower.
			string extension = global::System.IO.Path.GetExtension(path)?.ToLower();
			if (!SupportedExtensions.Contains(extension))
			{
				throw new NotSupportedException(StringTable.GetString40() + extension + StringTable.GetString41());
			}

			Console.WriteLine(StringTable.GetString42() + path);
			// Asks the writer to include per-vertex colors and normals alongside the geometry.
			StandardMeshWriter.WriteMesh(path, mesh, new WriteOptions
			{
				bPerVertexColors = true,
				bPerVertexNormals = true
			});
		}

		public static void WriteLines(List<PolyLine3d> polyLines, String path)
		{
			Console.WriteLine(StringTable.GetString43() + path);
			if (File.Exists(path))
			{
				File.WriteAllText(path, string.Empty);
			}

			string json = JsonConvert.SerializeObject(PolyLineSerializer.Instance.ToData(polyLines), Formatting.Indented);
			File.WriteAllText(path, json);
		}

		public static void WritePolyLineJson(PolyLine3d polyLine, String path)
		{
			Console.WriteLine(StringTable.GetString44() + path);
			if (File.Exists(path))
			{
				File.WriteAllText(path, string.Empty);
			}

			// Wraps the single polyline in a one-element list so the output has the array shape
			// that ReadPolyLinesJson deserializes.
			string json = JsonConvert.SerializeObject(new List<PolyLineData>
				{
					PolyLineSerializer.Instance.ToData(polyLine)
				},
				Formatting.Indented);
			File.WriteAllText(path, json);
		}

		public static void WritePolyLineDetailJson(PolyLine3d polyLine, String path)
		{
			Console.WriteLine(StringTable.GetString45() + path);
			if (File.Exists(path))
			{
				File.WriteAllText(path, string.Empty);
			}

			List<VertexData> list = new List<VertexData>();
			foreach (Vector3d vector3d in polyLine.Vertices)
			{
				VertexData vertex = new VertexData();
				vertex.SetX(vector3d.x);
				vertex.SetY(vector3d.y);
				vertex.SetZ(vector3d.z);
				list.Add(vertex);
			}

			PolyLineData data = new PolyLineData();
			data.SetVertices(list);
			// The closed test uses a tolerance of 0.0001 and is stored together with the validity
			// flag. The output is a single JSON object, not the array that ReadPolyLinesJson
			// deserializes.
			data.SetIsClosed(polyLine.IsClosed(0.0001));
			data.SetIsValid(polyLine.IsValid());
			string json = JsonConvert.SerializeObject(data, Formatting.Indented);
			File.WriteAllText(path, json);
		}

		public static void WriteLines<T>(List<T> values, String path)
		{
			global::System.Console.WriteLine(StringTable.GetString46() + path);
			if (global::System.IO.File.Exists(path))
			{
				global::System.IO.File.WriteAllText(path, string.Empty);
			}

			// Join uses each value's ToString and puts NewLine only between items, so unlike the
			// point writer there is no trailing newline. An empty list writes an empty file.
			string text = string.Join(global::System.Environment.NewLine, values);
			global::System.IO.File.WriteAllText(path, text);
		}

		public static void WriteLines(List<Vector3d> points, String path)
		{
			Console.WriteLine(StringTable.GetString47() + path);
			if (File.Exists(path))
			{
				File.WriteAllText(path, string.Empty);
			}

			string text = ToLineText(points);
			File.WriteAllText(path, text);
		}

		public static DMesh3 ReadMeshFile(String path)
		{
			string extension = Path.GetExtension(path)?.ToLower();
			if (!SupportedExtensions.Contains(extension))
			{
				throw new NotSupportedException(StringTable.GetString40() + extension + StringTable.GetString41());
			}

			DMesh3Builder dMesh3Builder = new DMesh3Builder();
			IOReadResult iOReadResult = new StandardMeshReader(true)
			{
				MeshBuilder = dMesh3Builder
			}.Read(path, ReadOptions.Defaults);
			// Any code other than Ok throws with the reader's message appended, before the
			// builder's mesh count is looked at.
			if (iOReadResult.code != IOCode.Ok)
			{
				throw new Exception(StringTable.GetString48() + path + StringTable.GetString49() + iOReadResult.message);
			}

			// Input that yields zero meshes or several meshes throws in both cases, with the count
			// in the message.
			if (dMesh3Builder.Meshes.Count != 1)
			{
				throw new Exception(StringTable.GetString50() + dMesh3Builder.Meshes.Count);
			}

			return dMesh3Builder.Meshes[0];
		}

		public static List<PolyLine3d> ReadPolyLinesJson(String path)
		{
			return PolyLineSerializer.Instance.ToPolyLines(JsonConvert.DeserializeObject<List<PolyLineData>>(File.ReadAllText(path)));
		}

		public static List<T> ReadValues<T>(String path) where T : struct, IConvertible
		{
			List<T> list = new List<T>();
			string[] array = File.ReadAllLines(path);
			TypeConverter converter = TypeDescriptor.GetConverter(typeof(T));
			foreach (string text in array)
			{
				try
				{
					if (!string.IsNullOrWhiteSpace(text))
					{
						// Each line is trimmed before conversion, and a line the converter rejects
						// is dropped by the empty catch. For int, the lines "1", "", " 2 " and "x"
						// give [1, 2], so the list can be shorter than the file.
						T item = (T)converter.ConvertFromString(text.Trim());
						list.Add(item);
					}
				}
				catch (Exception)
				{
				}
			}

			return list;
		}
	}
}
