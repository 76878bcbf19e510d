// Stands in for geometry4Sharp (namespace g4), which the package registry here does not serve:
// an open or closed chain of vertices, with the members the project calls.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace g4
{
    public class PolyLine3d
    {
        private readonly List<Vector3d> vertices;

        public PolyLine3d(IEnumerable<Vector3d> vertices)
        {
            this.vertices = new List<Vector3d>(vertices);
        }

        public ReadOnlyCollection<Vector3d> Vertices => vertices.AsReadOnly();

        public int VertexCount => vertices.Count;

        /// <summary>The segments between consecutive vertices, in order.</summary>
        public IEnumerable<Segment3d> SegmentItr()
        {
            for (int i = 0; i + 1 < vertices.Count; i++)
            {
                yield return new Segment3d(vertices[i], vertices[i + 1]);
            }
        }

        /// <summary>True when the chain has more than two vertices and its ends lie within
        /// tolerance of each other.</summary>
        public bool IsClosed(double tolerance) => vertices.Count > 2 && (vertices[0] - vertices[vertices.Count - 1]).Length <= tolerance;

        /// <summary>True when the chain has at least one segment.</summary>
        public bool IsValid() => vertices.Count >= 2;
    }
}
