using System;
using System.Collections.Generic;
using g4;
using Serialization;

namespace App.MeshIO
{
    internal sealed class PolyLineSerializer
    {
        public static readonly PolyLineSerializer rs = new PolyLineSerializer();

        public List<PolyLineData> A(List<PolyLine3d> polyLines) => throw new NotImplementedException();

        public PolyLineData A(PolyLine3d polyLine) => throw new NotImplementedException();

        public List<PolyLine3d> A(List<PolyLineData> data) => throw new NotImplementedException();

        public static List<double> A(double minAngle, double maxAngle, double minOfCD, double maxOfCD, List<double> angles) => throw new NotImplementedException();

        public static List<double> c(List<double> values) => throw new NotImplementedException();
    }
}
