// Stands in for geometry4Sharp (namespace g4), which the package registry here does not serve:
// mesh file reading and writing in one plain format, OBJ vertex ("v x y z") and face ("f a b c")
// lines.
using System;
using System.Globalization;
using System.IO;
using System.Linq;

namespace g4
{
    public enum IOCode
    {
        Ok = 0,
        FileAccessError = 1,
        UnknownFormatError = 2,
        FileParsingError = 3,
    }

    public struct IOReadResult
    {
        public IOReadResult(IOCode code, string message)
        {
            this.code = code;
            this.message = message;
        }

        public IOCode code { get; set; }

        public string message { get; set; }
    }

    public class ReadOptions
    {
        public static readonly ReadOptions Defaults = new ReadOptions();
    }

    /// <summary>OBJ lines carry neither normals nor colours here, so both flags are accepted and
    /// left unused.</summary>
    public struct WriteOptions
    {
        public bool bPerVertexNormals;
        public bool bPerVertexColors;
    }

    public class StandardMeshReader
    {
        public StandardMeshReader(bool bIncludeDefaultReaders = true)
        {
        }

        public DMesh3Builder MeshBuilder { get; set; }

        /// <summary>Reads one mesh from an .obj file and appends it to MeshBuilder.Meshes.</summary>
        public IOReadResult Read(string sFilename, ReadOptions options)
        {
            if (!string.Equals(Path.GetExtension(sFilename), ".obj", StringComparison.OrdinalIgnoreCase))
            {
                return new IOReadResult(IOCode.UnknownFormatError, "unknown format: " + sFilename);
            }
            if (!File.Exists(sFilename))
            {
                return new IOReadResult(IOCode.FileAccessError, "cannot open: " + sFilename);
            }
            DMesh3 mesh = new DMesh3();
            foreach (string line in File.ReadLines(sFilename))
            {
                string[] parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                try
                {
                    if (parts.Length >= 4 && parts[0] == "v")
                    {
                        mesh.AppendVertex(new Vector3d(Number(parts[1]), Number(parts[2]), Number(parts[3])));
                    }
                    else if (parts.Length >= 4 && parts[0] == "f")
                    {
                        // A face corner may read "v/vt/vn"; only the vertex index counts.
                        int[] corners = parts.Skip(1).Select(part => int.Parse(part.Split('/')[0], CultureInfo.InvariantCulture) - 1).ToArray();
                        for (int i = 1; i + 1 < corners.Length; i++)
                        {
                            mesh.AppendTriangle(corners[0], corners[i], corners[i + 1]);
                        }
                    }
                }
                catch (FormatException)
                {
                    return new IOReadResult(IOCode.FileParsingError, "cannot parse: " + line);
                }
            }
            MeshBuilder.Meshes.Add(mesh);
            return new IOReadResult(IOCode.Ok, string.Empty);
        }

        private static double Number(string text) => double.Parse(text, CultureInfo.InvariantCulture);
    }

    public class StandardMeshWriter
    {
        public static void WriteMesh(string sFilename, DMesh3 mesh, WriteOptions options)
        {
            using StreamWriter writer = new StreamWriter(sFilename);
            foreach (int vID in mesh.VertexIndices())
            {
                Vector3d v = mesh.GetVertex(vID);
                writer.WriteLine(string.Format(CultureInfo.InvariantCulture, "v {0} {1} {2}", v.x, v.y, v.z));
            }
            foreach (int tID in mesh.TriangleIndices())
            {
                Index3i t = mesh.GetTriangle(tID);
                writer.WriteLine(string.Format(CultureInfo.InvariantCulture, "f {0} {1} {2}", t.a + 1, t.b + 1, t.c + 1));
            }
        }
    }
}
