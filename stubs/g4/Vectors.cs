// Stands in for geometry4Sharp (namespace g4), which the package registry here does not serve:
// the vector and point types the project calls, written from its call sites.
using System;

namespace g4
{
    public struct Vector3d
    {
        public double x;
        public double y;
        public double z;

        public Vector3d(double x, double y, double z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public double Length => Math.Sqrt(x * x + y * y + z * z);

        public double Dot(Vector3d v2) => x * v2.x + y * v2.y + z * v2.z;

        public Vector3d Cross(Vector3d v2) => new Vector3d(y * v2.z - z * v2.y, z * v2.x - x * v2.z, x * v2.y - y * v2.x);

        /// <summary>Scales this vector to unit length and returns its former length; a vector
        /// shorter than epsilon becomes the zero vector and 0 is returned.</summary>
        public double Normalize(double epsilon = 2.220446049250313e-16)
        {
            double length = Length;
            if (length > epsilon)
            {
                x /= length;
                y /= length;
                z /= length;
                return length;
            }
            x = y = z = 0;
            return 0;
        }

        /// <summary>Angle in radians between the directions of this vector and v2; a zero vector
        /// counts as perpendicular to everything.</summary>
        public double AngleR(Vector3d v2)
        {
            Vector3d a = this;
            a.Normalize();
            v2.Normalize();
            return Math.Acos(Math.Clamp(a.Dot(v2), -1.0, 1.0));
        }

        public static double AngleD(Vector3d v1, Vector3d v2) => v1.AngleR(v2) * 180.0 / Math.PI;

        public static Vector3d operator +(Vector3d v0, Vector3d v1) => new Vector3d(v0.x + v1.x, v0.y + v1.y, v0.z + v1.z);

        public static Vector3d operator -(Vector3d v0, Vector3d v1) => new Vector3d(v0.x - v1.x, v0.y - v1.y, v0.z - v1.z);

        public static Vector3d operator *(double f, Vector3d v) => new Vector3d(f * v.x, f * v.y, f * v.z);

        public static Vector3d operator *(Vector3d v, double f) => f * v;

        public static Vector3d operator /(Vector3d v, double f) => new Vector3d(v.x / f, v.y / f, v.z / f);
    }

    /// <summary>A point compared by value, so that it can key a dictionary.</summary>
    public struct Point3d : IEquatable<Point3d>
    {
        public double x;
        public double y;
        public double z;

        public Point3d(double x, double y, double z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public double DistanceTo(Point3d other) => (this - other).Length;

        public static Vector3d operator -(Point3d a, Point3d b) => new Vector3d(a.x - b.x, a.y - b.y, a.z - b.z);

        public static Point3d operator +(Point3d p, Vector3d v) => new Point3d(p.x + v.x, p.y + v.y, p.z + v.z);

        public static Point3d operator -(Point3d p, Vector3d v) => new Point3d(p.x - v.x, p.y - v.y, p.z - v.z);

        public bool Equals(Point3d other) => x == other.x && y == other.y && z == other.z;

        public override bool Equals(object obj) => obj is Point3d other && Equals(other);

        public override int GetHashCode() => HashCode.Combine(x, y, z);
    }

    public struct Line3d
    {
        public Vector3d Origin;
        public Vector3d Direction;
    }

    public struct Segment3d
    {
        public Segment3d(Vector3d p0, Vector3d p1)
        {
            P0 = p0;
            P1 = p1;
        }

        public Vector3d P0 { get; }

        public Vector3d P1 { get; }
    }

    public struct Index3i
    {
        public int a;
        public int b;
        public int c;

        public Index3i(int a, int b, int c)
        {
            this.a = a;
            this.b = b;
            this.c = c;
        }
    }
}
