using System;
using System.Collections.Generic;

namespace Serialization
{
    internal class PolyLineData
    {
        public List<VertexData> Vertices { get; set; }
        public bool IsClosed { get; set; }
        public bool IsValid { get; set; }

        public void A(List<VertexData> vertices) => Vertices = vertices;
        public void A(bool isClosed) => IsClosed = isClosed;
        public void a(bool isValid) => IsValid = isValid;
    }

    internal class VertexData
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }

        public void A(double x) => X = x;
        public void a(double y) => Y = y;
        public void B(double z) => Z = z;
    }
}
