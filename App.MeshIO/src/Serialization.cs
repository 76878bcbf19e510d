/*
 * Plain mutable containers for a polyline and its vertices, where each property can be set
 * directly or through its matching Set method; PolyLineSerializer fills them with Set calls and
 * reads Vertices back.
 */
using System;
using System.Collections.Generic;

namespace Serialization
{
    internal class PolyLineData
    {
        public List<VertexData> Vertices { get; set; }
        /// <summary>
        /// Stored as given; nothing here checks it against Vertices.
        /// </summary>
        public bool IsClosed { get; set; }
        public bool IsValid { get; set; }

        public void SetVertices(List<VertexData> vertices) => Vertices = vertices;
        public void SetIsClosed(bool isClosed) => IsClosed = isClosed;
        public void SetIsValid(bool isValid) => IsValid = isValid;
    }

    internal class VertexData
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }

        public void SetX(double x) => X = x;
        public void SetY(double y) => Y = y;
        public void SetZ(double z) => Z = z;
    }
}
