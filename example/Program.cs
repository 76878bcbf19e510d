using System;
using App.MeshIO;
using g4;

// Calls the library as a user would; see README.md.
Point3d origin = new Point3d(0, 0, 0);
Console.WriteLine("tetrahedron volume: " + GeometryUtils.TetrahedronVolume(origin, new Point3d(1, 0, 0), new Point3d(0, 1, 0), new Point3d(0, 0, 1)));
