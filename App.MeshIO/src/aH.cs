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

            /// <summary>
            /// Only the bounds are kept; nothing reads the center.
            /// </summary>
            public SampleBounds(double center, double lower, double upper)
            {
                IR = lower;
                IS = upper;
            }
        }

        public class PolynomialCoefficients
        {
            public List<double> uf;
            public List<double> uF;
            public List<double> uG;

            public PolynomialCoefficients()
            {
                // The fitted coefficients are not part of the source. These give the plainest
                // band: the center is the value itself, the bounds lie 1 below and 1 above it.
                uf = new List<double> { 0, 0, 0, 1, -1 };
                uF = new List<double> { 0, 0, 0, 1, 0 };
                uG = new List<double> { 0, 0, 0, 1, 1 };
            }
        }
    }
}
