// Stands in for geometry4Sharp (namespace g4), which the package registry here does not serve:
// a triangle mesh with vertices and triangles, with the members the project calls.
using System.Collections.Generic;
using System.Linq;

namespace g4
{
    public class DMesh3
    {
        private readonly List<Vector3d> vertices = new List<Vector3d>();
        private readonly List<Index3i> triangles = new List<Index3i>();

        public int VertexCount => vertices.Count;

        public int TriangleCount => triangles.Count;

        public int AppendVertex(Vector3d v)
        {
            vertices.Add(v);
            return vertices.Count - 1;
        }

        public int AppendTriangle(int a, int b, int c)
        {
            triangles.Add(new Index3i(a, b, c));
            return triangles.Count - 1;
        }

        public Vector3d GetVertex(int vID) => vertices[vID];

        public Index3i GetTriangle(int tID) => triangles[tID];

        public IEnumerable<int> VertexIndices() => Enumerable.Range(0, vertices.Count);

        public IEnumerable<int> TriangleIndices() => Enumerable.Range(0, triangles.Count);

        /// <summary>Unit normal of a triangle, by the right-hand rule over its corner order.</summary>
        public Vector3d GetTriNormal(int tID)
        {
            Index3i t = triangles[tID];
            Vector3d normal = (vertices[t.b] - vertices[t.a]).Cross(vertices[t.c] - vertices[t.a]);
            normal.Normalize();
            return normal;
        }
    }

    public class DMesh3Builder
    {
        public List<DMesh3> Meshes = new List<DMesh3>();
    }
}
