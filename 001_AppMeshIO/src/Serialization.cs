using System;
using System.Collections.Generic;

namespace Serialization
{
    internal class PolyLineData
    {
        public void A(List<VertexData> vertices) => throw new NotImplementedException();
        public void A(bool isClosed) => throw new NotImplementedException();
        public void a(bool isValid) => throw new NotImplementedException();
    }

    internal class VertexData
    {
        public void A(double x) => throw new NotImplementedException();
        public void a(double y) => throw new NotImplementedException();
        public void B(double z) => throw new NotImplementedException();
    }
}
