using System;
using System.Collections.Generic;
using g4;

namespace App.MeshIO
{
    internal static class NormalCalculator
    {
        public static (List<Vector3d>, List<int>) A(DMesh3 mesh, List<double> samples, bool flag) => throw new NotImplementedException();
    }
}
