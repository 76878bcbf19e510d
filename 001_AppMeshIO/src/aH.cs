using System;
using System.Collections.Generic;

namespace App.MeshIO
{
    public static class aH
    {
        public class SampleBounds
        {
            public double IR;
            public double IS;

            public SampleBounds(double center, double lower, double upper) => throw new NotImplementedException();
        }

        public class PolynomialCoefficients
        {
            public List<double> uf;
            public List<double> uF;
            public List<double> uG;

            public PolynomialCoefficients() => throw new NotImplementedException();
        }
    }
}
