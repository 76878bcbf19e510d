using System;
using System.Collections.Generic;

namespace App.MeshIO
{
    public static class SampleFit
    {
        public class SampleBounds
        {
            public double Lower;
            public double Upper;

            /// <summary>
            /// Only the bounds are kept; nothing reads the center.
            /// </summary>
            public SampleBounds(double center, double lower, double upper)
            {
                Lower = lower;
                Upper = upper;
            }
        }

        public class PolynomialCoefficients
        {
            public List<double> LowerFit;
            public List<double> CenterFit;
            public List<double> UpperFit;

            public PolynomialCoefficients()
            {
                // The fitted coefficients are not part of the source. These give the plainest
                // band: the center is the value itself, the bounds lie 1 below and 1 above it.
                LowerFit = new List<double> { 0, 0, 0, 1, -1 };
                CenterFit = new List<double> { 0, 0, 0, 1, 0 };
                UpperFit = new List<double> { 0, 0, 0, 1, 1 };
            }
        }
    }
}
