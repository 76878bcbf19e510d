/*
 * Turns directions into elevation angles, measured in degrees above the XY plane, and reduces them
 * to a blending weight between 0 and 10. The polyline and mesh scorers map elevations from [-45,
 * 80] into [-0.38, 0.38] and sum PolyLineSerializer.Bump over them into NOP. The mesh scorers get
 * their angles from ComputeTriangleAngles, which pairs each direction with a triangle normal
 * through CrossNormalized. ScoreSamples and ScoreUniform instead map each sample into bounds built
 * by BuildBumpCoefficients from quartic fits. Every scorer compares NOP with a threshold
 * proportional to element count and applies the same falloff formula to get the weight.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using g4;

namespace App.MeshIO
{
    public static class ExposureMetrics
    {
        /// <summary>
        /// Equals the double-precision machine epsilon (2^-52) and serves as the Normalize length
        /// threshold in every call here.
        /// </summary>
        private const double NormalizeEpsilon = 2.220446049250313e-16;

        public static (List<double>, double) ComputeFromPolyLine(PolyLine3d PolyLine)
        {
            double MinAngle = -45.0;
            double MaxAngle = 80.0;
            double MinOfCD = -0.38; double MaxOfCD = 0.38;
            Vector3d Z_axis = new Vector3d(0, 0, 1);
            List<double> Angles = new List<double>();
            double NOP, Weight_Blending, FilterValue;
            // Produces one elevation per segment, so a polyline with n vertices gives n-1 angles.
            foreach (Segment3d Segment in PolyLine.SegmentItr())
            {
                Vector3d Direction = Segment.P1 - Segment.P0;
                Direction.Normalize(NormalizeEpsilon);
                double AngleToZ = Vector3d.AngleD(Direction, Z_axis);
                // Elevation is 90 for a segment along +Z, 0 for a horizontal one and -90 for one
                // along -Z.
                double Elevation = 90.0 - AngleToZ;
                Angles.Add(Elevation);
            }
            PolyLineSerializer.MapRange(-45.0, 80.0, 0.0, 1.0, Angles);
            // Degrees are mapped linearly from [-45, 80] into [-0.38, 0.38], so the midpoint
            // elevation of 17.5 lands on 0 before Bump is summed.
            NOP = PolyLineSerializer.Bump(PolyLineSerializer.MapRange(MinAngle, MaxAngle, MinOfCD, MaxOfCD, Angles)).Sum();
            Weight_Blending = 0;
            FilterValue = 0.0003;
            // The threshold grows with size: 200 vertices give 0.06.
            FilterValue *= PolyLine.VertexCount;
            // At NOP equal to FilterValue the else branch gives 10*(0 + sin(-π)/π), which is about
            // 0, so the weight is continuous at the cutoff.
            if (NOP > FilterValue)
            {
                Weight_Blending = 0;
            }
            else
            {
                // With r = NOP/FilterValue the weight is 10*(1 - r - sin(πr)/π), and it falls
                // steadily from 10 at r=0 through about 1.82 at r=0.5 to 0 at r=1.
                Weight_Blending = 10 * (1 - NOP / FilterValue + Math.Sin(-Math.PI * NOP / FilterValue) / Math.PI);
            }
            return (Angles, Weight_Blending);
        }

        /// <summary>
        /// SampleGradients' first tuple item supplies the directions, and ComputeTriangleAngles
        /// reads one of them per triangle.
        /// </summary>
        public static (List<double>, double) ComputeFromMeshSamples(DMesh3 Mesh, List<double> Samples)
        {
            double MinAngle = -45.0;
            double MaxAngle = 80.0;
            double MinOfCD = -0.38; double MaxOfCD = 0.38;
            var Normals = NormalCalculator.SampleGradients(Mesh, Samples, true);
            List<Vector3d> Directions = Normals.Item1;
            // Item2 is the elevation of the in-plane cross vector for each triangle, not of the
            // direction itself.
            List<double> Angles = ComputeTriangleAngles(Mesh, Directions).Item2;
            PolyLineSerializer.MapRange(-45.0, 80.0, 0.0, 1.0, Angles);
            double NOP = PolyLineSerializer.Bump(PolyLineSerializer.MapRange(MinAngle, MaxAngle, MinOfCD, MaxOfCD, Angles)).Sum();
            double Weight_Blending = 0;
            double FilterValue = 0.0003;
            FilterValue *= Mesh.TriangleCount;
            if (NOP > FilterValue)
            {
                Weight_Blending = 0;
            }
            else
            {
                Weight_Blending = 10 * (1 - NOP / FilterValue + Math.Sin(-Math.PI * NOP / FilterValue) / Math.PI);
            }
            return (Angles, Weight_Blending);
        }

        /// <summary>
        /// Directions[k] is paired with the k-th normal from GetTriangleNormals, so Directions must
        /// follow TriangleIndices order and hold at least that many entries.
        /// </summary>
        public static (List<double>, List<double>) ComputeTriangleAngles(DMesh3 Mesh, List<Vector3d> Directions)
        {
            List<double> DirectionAngles = new List<double>();
            List<double> CrossAngles = new List<double>();
            List<Vector3d> TriNormals = GetTriangleNormals(Mesh);
            Vector3d Z_axis = new Vector3d(0, 0, 1);
            for (int k = 0; k < TriNormals.Count; k++)
            {
                Vector3d Direction = Directions[k];
                Direction.Normalize(NormalizeEpsilon);
                // Cross(normal, direction) is perpendicular to the normal, so it lies in the
                // triangle's plane and also at right angles to Direction.
                Vector3d Cross = CrossNormalized(TriNormals[k], Direction);
                double DirectionToZ = Vector3d.AngleD(Direction, Z_axis);
                double CrossToZ = Vector3d.AngleD(Cross, Z_axis);
                double DirectionElevation = 90.0 - DirectionToZ;
                double CrossElevation = 90.0 - CrossToZ;
                DirectionAngles.Add(DirectionElevation);
                CrossAngles.Add(CrossElevation);
            }
            return (DirectionAngles, CrossAngles);
        }

        /// <summary>
        /// This overload pairs Directions[k] with TriIndices[k], not with triangle id k, so both
        /// lists are read by the same position.
        /// </summary>
        public static (List<double>, List<double>) ComputeTriangleAngles(DMesh3 Mesh, List<Vector3d> Directions, List<int> TriIndices)
        {
            Vector3d Z_axis = new Vector3d(0, 0, 1);
            List<double> DirectionAngles = new List<double>();
            List<double> CrossAngles = new List<double>();
            for (int k = 0; k < TriIndices.Count; k++)
            {
                int TriIndex = TriIndices[k];
                Vector3d Direction = Directions[k];
                Direction.Normalize(NormalizeEpsilon);
                Vector3d Cross = CrossNormalized(Mesh.GetTriNormal(TriIndex), Direction);
                double DirectionToZ = Vector3d.AngleD(Direction, Z_axis);
                double CrossToZ = Vector3d.AngleD(Cross, Z_axis);
                double DirectionElevation = 90.0 - DirectionToZ;
                double CrossElevation = 90.0 - CrossToZ;
                DirectionAngles.Add(DirectionElevation);
                CrossAngles.Add(CrossElevation);
            }
            return (DirectionAngles, CrossAngles);
        }

        /// <summary>
        /// Position k holds the normal of the k-th id yielded by TriangleIndices, which need not be
        /// triangle id k.
        /// </summary>
        public static List<Vector3d> GetTriangleNormals(DMesh3 Mesh)
        {
            List<Vector3d> triNormal = new List<Vector3d>();
            foreach (int TriIndex in Mesh.TriangleIndices())
            {
                Vector3d candidate = Mesh.GetTriNormal(TriIndex);
                triNormal.Add(candidate);
            }
            return triNormal;
        }

        public static Vector3d CrossNormalized(Vector3d First, Vector3d Second)
        {
            // Normalizing the inputs first changes only the size of the cross product, not its
            // direction, before the final normalization.
            First.Normalize(NormalizeEpsilon);
            Second.Normalize(NormalizeEpsilon);
            Vector3d Rotating_Axis = First.Cross(Second);
            Rotating_Axis.Normalize(NormalizeEpsilon);
            return Rotating_Axis;
        }

        /// <summary>
        /// Same scoring as ComputeFromMeshSamples, but it scores the elevation of the given
        /// directions (Item1) rather than that of the cross vectors.
        /// </summary>
        public static (List<double>, double) ComputeNormalScore(DMesh3 Mesh, List<Vector3d> Directions)
        {
            double MinAngle = -45.0;
            double MaxAngle = 80.0;
            double MinOfCD = -0.38; double MaxOfCD = 0.38;
            var TriangleAngles = ComputeTriangleAngles(Mesh, Directions);
            List<double> Angles = TriangleAngles.Item1;
            PolyLineSerializer.MapRange(-45.0, 80.0, 0.0, 1.0, Angles);
            double NOP = PolyLineSerializer.Bump(PolyLineSerializer.MapRange(MinAngle, MaxAngle, MinOfCD, MaxOfCD, Angles)).Sum();
            double Weight_Blending = 0;
            double FilterValue = 0.0003;
            FilterValue *= Mesh.TriangleCount;
            if (NOP > FilterValue)
            {
                Weight_Blending = 0;
            }
            else
            {
                Weight_Blending = 10 * (1 - NOP / FilterValue + Math.Sin(-Math.PI * NOP / FilterValue) / Math.PI);
            }
            return (Angles, Weight_Blending);
        }

        public static (List<double>, double) ScoreSamples(List<double> CDn, List<double> Reference)
        {
            double FilterValue = 0.002;
            double Weight_Blending = 0;
            double MinOfCD = -0.38; double MaxOfCD = 0.38;
            double Angle;
            double NOP = 0;
            List<SampleFit.SampleBounds> Bounds;
            List<double> Normalized;
            // A Reference whose values are all equal is rebuilt in place to CDn.Count copies, so
            // the caller's list changes: [0.5] with four samples becomes [0.5, 0.5, 0.5, 0.5].
            // Otherwise Reference must hold at least CDn.Count entries.
            if (Reference.Distinct().Count() == 1)
            {
                double Value = Reference[0];
                Reference.Clear();
                for (int i = 0; i < CDn.Count; i++)
                {
                    Reference.Add(Value);
                }
            }
            Bounds = BuildBumpCoefficients(Reference);
            Normalized = new List<double>();
            for (int i = 0; i < CDn.Count; i++)
            {
                // Maps CDn[i] linearly from [Lower, Upper] into [-0.38, 0.38], so a value halfway
                // between the bounds maps to 0.
                Angle = MinOfCD + (MaxOfCD - MinOfCD) / (Bounds[i].Upper - Bounds[i].Lower) * (CDn[i] - Bounds[i].Lower);
                // exp(-1/x²) is 0 at x=0 (exp of -∞) and about 0.00098 at x=±0.38, then grows
                // further for samples outside their bounds.
                Angle = Math.Exp((-1) / Math.Pow(Angle, 2));
                NOP += Angle;
                // The normalized value is 0 at Lower and 1 at Upper.
                double CDp = (CDn[i] - Bounds[i].Lower) / (Bounds[i].Upper - Bounds[i].Lower);
                Normalized.Add(CDp);
            }
            // Each sample gets an allowance of 0.002, so when every sample lies within its bounds
            // NOP/FilterValue stays below 0.49 and the weight stays above about 1.9.
            FilterValue *= CDn.Count;
            if (NOP > FilterValue)
            {
                Weight_Blending = 0;
            }
            else
            {
                Weight_Blending = 10 * (1 - NOP / FilterValue + Math.Sin(-Math.PI * NOP / FilterValue) / Math.PI);
            }
            return (Normalized, Weight_Blending);
        }

        /// <summary>
        /// Works like ScoreSamples with one reference value repeated for every sample, built in a
        /// local list so no caller list is modified.
        /// </summary>
        public static (List<double>, double) ScoreUniform(List<double> CDn, double Reference)
        {
            double FilterValue = 0.002;
            double Weight_Blending = 0;
            double MinOfCD = -0.38; double MaxOfCD = 0.38;
            double Angle;
            double NOP = 0;
            List<double> References = new List<double>();
            List<SampleFit.SampleBounds> Bounds;
            List<double> Normalized;
            for (int i = 0; i < CDn.Count; i++)
            {
                References.Add(Reference);
            }
            Bounds = BuildBumpCoefficients(References);
            Normalized = new List<double>();
            for (int i = 0; i < CDn.Count; i++)
            {
                Angle = MinOfCD + (MaxOfCD - MinOfCD) / (Bounds[i].Upper - Bounds[i].Lower) * (CDn[i] - Bounds[i].Lower);
                Angle = Math.Exp((-1) / Math.Pow(Angle, 2));
                NOP += Angle;
                double CDp = (CDn[i] - Bounds[i].Lower) / (Bounds[i].Upper - Bounds[i].Lower);
                Normalized.Add(CDp);
            }
            FilterValue *= CDn.Count;
            if (NOP > FilterValue)
            {
                Weight_Blending = 0;
            }
            else
            {
                Weight_Blending = 10 * (1 - NOP / FilterValue + Math.Sin(-Math.PI * NOP / FilterValue) / Math.PI);
            }
            return (Normalized, Weight_Blending);
        }

        /// <summary>
        /// Returns one bound per input value, in input order, by evaluating three fitted quartics
        /// at that value.
        /// </summary>
        public static List<SampleFit.SampleBounds> BuildBumpCoefficients(List<double> Values)
        {
            List<SampleFit.SampleBounds> Bounds = new List<SampleFit.SampleBounds>();
            SampleFit.PolynomialCoefficients Coefficients = new SampleFit.PolynomialCoefficients();
            List<double> LowerFit = Coefficients.LowerFit;
            List<double> CenterFit = Coefficients.CenterFit;
            List<double> UpperFit = Coefficients.UpperFit;
            foreach (double Value in Values)
            {
                // Index 0 is the x⁴ coefficient and index 4 the constant, so each fit list needs
                // five entries: Value 2 gives 16c0 + 8c1 + 4c2 + 2c3 + c4.
                double Center = CenterFit[0] * Math.Pow(Value, 4) + CenterFit[1] * Math.Pow(Value, 3) + CenterFit[2] * Math.Pow(Value, 2) + CenterFit[3] * Value + CenterFit[4];
                double Lower = 0;
                Lower = LowerFit[0] * Math.Pow(Value, 4) + LowerFit[1] * Math.Pow(Value, 3) + LowerFit[2] * Math.Pow(Value, 2) + LowerFit[3] * Value + LowerFit[4];
                double Upper = 0;
                Upper = UpperFit[0] * Math.Pow(Value, 4) + UpperFit[1] * Math.Pow(Value, 3) + UpperFit[2] * Math.Pow(Value, 2) + UpperFit[3] * Value + UpperFit[4];
                SampleFit.SampleBounds Bound = new SampleFit.SampleBounds(Center, Lower, Upper);
                Bounds.Add(Bound);
            }
            return Bounds;
        }
    }
}
