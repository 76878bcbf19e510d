/*
 * Declares managed entry points into the native library named by CoreLibraryNames.LibraryFileName,
 * all using the cdecl convention. Each returns an int, nothing, or a raw IntPtr result that
 * managed code cannot release on its own. Managed arrays are passed as pointers to their first
 * element with a separate count, because the marshaled pointer carries no length. An IntPtr result
 * is read through Marshal and then passed to the Free-prefixed entry point named after that result
 * kind. The heat entry points add a handle that must stay unreleased for as long as any call uses
 * it.
 */
using System;
using System.Runtime.InteropServices;

namespace App.MeshIO
{
    /// <summary>
    /// Because the class is internal, the members declared public below are still visible only
    /// inside this assembly.
    /// </summary>
    internal class NativeMeshBindings
    {
        /// <summary>
        /// With SetLastError set to false on every declaration, Marshal.GetLastWin32Error reports
        /// nothing about these calls, and failures show only through return values. FreeArrayCpp
        /// takes back a pointer from an Allocate...Cpp call; call it once, after copying, and never
        /// read that memory afterwards.
        /// </summary>
        [DllImport(CoreLibraryNames.LibraryFileName, CallingConvention = CallingConvention.Cdecl, SetLastError = false, EntryPoint = "FreeArrayCpp")]
        internal static extern void FreeArrayCpp(IntPtr array);
        /// <summary>
        /// The int[] is blittable, so it is pinned and passed in place for the duration of the
        /// call. length must not exceed values.Length, or the native side reads past the array.
        /// </summary>
        [DllImport(CoreLibraryNames.LibraryFileName, CallingConvention = CallingConvention.Cdecl, SetLastError = false, EntryPoint = "SumArrayCpp")]
        internal static extern int SumArrayCpp(int[] values, int length);
        [DllImport(CoreLibraryNames.LibraryFileName, CallingConvention = CallingConvention.Cdecl, SetLastError = false, EntryPoint = "SumEigenVectorCpp")]
        internal static extern int SumEigenVectorCpp(int[] values, int length);
        /// <summary>
        /// Native code sets length to the number of elements behind the returned pointer. Copy them
        /// out with Marshal.Copy before calling FreeArrayCpp.
        /// </summary>
        [DllImport(CoreLibraryNames.LibraryFileName, CallingConvention = CallingConvention.Cdecl, SetLastError = false, EntryPoint = "AllocateAndReturnArrayCpp")]
        internal static extern IntPtr AllocateAndReturnArrayCpp(out int length);
        [DllImport(CoreLibraryNames.LibraryFileName, CallingConvention = CallingConvention.Cdecl, SetLastError = false, EntryPoint = "AllocateAndReturnArrayFromEigenVectorCpp")]
        internal static extern IntPtr AllocateAndReturnArrayFromEigenVectorCpp(out int length);
        /// <summary>
        /// Builds a handle from the mesh arrays once, so later distance queries can pass the handle
        /// instead of sending the geometry again. Pair it with FreeHeatData.
        /// </summary>
        [DllImport(CoreLibraryNames.LibraryFileName, CallingConvention = CallingConvention.Cdecl, SetLastError = false, EntryPoint = "CreateHeatData")]
        public static extern IntPtr CreateHeatData(double[] vertices, int vertexCount, int[] faces, int faceCount);
        [DllImport(CoreLibraryNames.LibraryFileName, CallingConvention = CallingConvention.Cdecl, SetLastError = false, EntryPoint = "FreeHeatData")]
        public static extern void FreeHeatData(IntPtr heatData);
        /// <summary>
        /// sources and sourceCount select the start indices, and resultLength sizes the returned
        /// buffer. heatData must come from CreateHeatData and must not yet have been passed to
        /// FreeHeatData.
        /// </summary>
        [DllImport(CoreLibraryNames.LibraryFileName, CallingConvention = CallingConvention.Cdecl, SetLastError = false, EntryPoint = "CalculateHeatGeodesicDistanceWithPrecompute")]
        internal static extern IntPtr CalculateHeatGeodesicDistanceWithPrecompute(IntPtr heatData, int[] sources, int sourceCount, out int resultLength);
        /// <summary>
        /// Runs the same query without a handle, sending the whole mesh on every call. Repeated
        /// queries on one mesh fit the precompute variant above.
        /// </summary>
        [DllImport(CoreLibraryNames.LibraryFileName, CallingConvention = CallingConvention.Cdecl, SetLastError = false, EntryPoint = "CalculateHeatGeodesicDistance")]
        internal static extern IntPtr CalculateHeatGeodesicDistance(double[] vertices, int vertexCount, int[] faces, int faceCount, int[] sources, int sourceCount, out int resultLength);
        /// <summary>
        /// scalars carries its own count, separate from vertexCount. Release the result through
        /// FreeScalarGradientResult.
        /// </summary>
        [DllImport(CoreLibraryNames.LibraryFileName, CallingConvention = CallingConvention.Cdecl, SetLastError = false, EntryPoint = "CalculateScalarGradient")]
        internal static extern IntPtr CalculateScalarGradient(double[] vertices, int vertexCount, int[] faces, int faceCount, double[] scalars, int scalarCount);
        [DllImport(CoreLibraryNames.LibraryFileName, CallingConvention = CallingConvention.Cdecl, SetLastError = false, EntryPoint = "FreeScalarGradientResult")]
        internal static extern void FreeScalarGradientResult(IntPtr result);
        /// <summary>
        /// The length of gradient is not passed, so the array must be as long as the native code
        /// expects from the mesh counts.
        /// </summary>
        [DllImport(CoreLibraryNames.LibraryFileName, CallingConvention = CallingConvention.Cdecl, SetLastError = false, EntryPoint = "CalculateGradientDivergence")]
        internal static extern IntPtr CalculateGradientDivergence(double[] vertices, int vertexCount, int[] faces, int faceCount, double[] gradient);
        [DllImport(CoreLibraryNames.LibraryFileName, CallingConvention = CallingConvention.Cdecl, SetLastError = false, EntryPoint = "FreeDivergenceInfo")]
        internal static extern void FreeDivergenceInfo(IntPtr result);
        [DllImport(CoreLibraryNames.LibraryFileName, CallingConvention = CallingConvention.Cdecl, SetLastError = false, EntryPoint = "ParameterizeVectorField")]
        internal static extern IntPtr ParameterizeVectorField(double[] vertices, int vertexCount, int[] faces, int faceCount, double[] vectorField);
        /// <summary>
        /// Arguments bind only by position and type, so swapping two double[] or two int arguments
        /// still compiles but feeds the native code the wrong data.
        /// </summary>
        [DllImport(CoreLibraryNames.LibraryFileName, CallingConvention = CallingConvention.Cdecl, SetLastError = false, EntryPoint = "OptimizeScalar")]
        internal static extern IntPtr OptimizeScalar(double[] vertices, int vertexCount, int[] faces, int faceCount, double[] scalars, double[] vectorField, int[] indices, int indexCount, int count, double weight, double[] values);
        [DllImport(CoreLibraryNames.LibraryFileName, CallingConvention = CallingConvention.Cdecl, SetLastError = false, EntryPoint = "FreeOptimizeScalarResult")]
        internal static extern void FreeOptimizeScalarResult(IntPtr result);
        [DllImport(CoreLibraryNames.LibraryFileName, CallingConvention = CallingConvention.Cdecl, SetLastError = false, EntryPoint = "CalculateVertexAreas")]
        internal static extern IntPtr CalculateVertexAreas(double[] vertices, int vertexCount, int[] faces, int faceCount);
        /// <summary>
        /// point is passed as a double[], which arrives as a pointer, while distance goes by value.
        /// </summary>
        [DllImport(CoreLibraryNames.LibraryFileName, CallingConvention = CallingConvention.Cdecl, SetLastError = false, EntryPoint = "MeshClosestPoint")]
        internal static extern IntPtr MeshClosestPoint(double[] vertices, int vertexCount, int[] faces, int faceCount, double[] point, double distance);
        [DllImport(CoreLibraryNames.LibraryFileName, CallingConvention = CallingConvention.Cdecl, SetLastError = false, EntryPoint = "FreeClosestPointResult")]
        internal static extern void FreeClosestPointResult(IntPtr result);
        /// <summary>
        /// EntryPoint keeps the exported symbol's lowercase spelling while the managed name is
        /// Pascal-cased. Lookup uses the EntryPoint string exactly, so renaming the method leaves
        /// the binding intact, but editing the string breaks it.
        /// </summary>
        [DllImport(CoreLibraryNames.LibraryFileName, CallingConvention = CallingConvention.Cdecl, SetLastError = false, EntryPoint = "initialVectorFieldMap")]
        internal static extern IntPtr InitialVectorFieldMap(double[] vertices, int vertexCount, int[] faces, int faceCount, int[] indices, int indexCount);
        /// <summary>
        /// Here vectorField sits between faces and faceCount, unlike the neighbouring signatures.
        /// This order must match the native export, because arguments bind by position.
        /// </summary>
        [DllImport(CoreLibraryNames.LibraryFileName, CallingConvention = CallingConvention.Cdecl, SetLastError = false, EntryPoint = "combedVectorFieldMap")]
        internal static extern IntPtr CombedVectorFieldMap(double[] vertices, int vertexCount, int[] faces, double[] vectorField, int faceCount, int[] firstIndices, int firstCount, int[] secondIndices, int secondCount, int[] thirdIndices, int thirdCount);
        /// <summary>
        /// value is this call's only scalar setting. Release its result through
        /// FreeInitialMapAmbigBoundariesResult rather than the plain-map release.
        /// </summary>
        [DllImport(CoreLibraryNames.LibraryFileName, CallingConvention = CallingConvention.Cdecl, SetLastError = false, EntryPoint = "initialVectorFieldMapAmbigBoundaries")]
        internal static extern IntPtr InitialVectorFieldMapAmbigBoundaries(double[] vertices, int vertexCount, int[] faces, int faceCount, int[] indices, int indexCount, double value);
        [DllImport(CoreLibraryNames.LibraryFileName, CallingConvention = CallingConvention.Cdecl, SetLastError = false, EntryPoint = "FreeInitialVectorFieldMapResult")]
        internal static extern void FreeInitialVectorFieldMapResult(IntPtr result);
        [DllImport(CoreLibraryNames.LibraryFileName, CallingConvention = CallingConvention.Cdecl, SetLastError = false, EntryPoint = "FreeCombedVectorFieldMapResult")]
        internal static extern void FreeCombedVectorFieldMapResult(IntPtr result);
        [DllImport(CoreLibraryNames.LibraryFileName, CallingConvention = CallingConvention.Cdecl, SetLastError = false, EntryPoint = "FreeInitialMapAmbigBoundariesResult")]
        internal static extern void FreeInitialMapAmbigBoundariesResult(IntPtr result);
        /// <summary>
        /// Takes three doubles followed by two index arrays, each with its own count, and all of
        /// them bind by position.
        /// </summary>
        [DllImport(CoreLibraryNames.LibraryFileName, CallingConvention = CallingConvention.Cdecl, SetLastError = false, EntryPoint = "initialScalarGuessFromVectorField")]
        internal static extern IntPtr InitialScalarGuessFromVectorField(double[] vertices, int vertexCount, int[] faces, int faceCount, double[] vectorField, double firstValue, double secondValue, double thirdValue, int[] firstIndices, int firstCount, int[] secondIndices, int secondCount);
        [DllImport(CoreLibraryNames.LibraryFileName, CallingConvention = CallingConvention.Cdecl, SetLastError = false, EntryPoint = "FreeInitialScalarGuessResult")]
        internal static extern void FreeInitialScalarGuessResult(IntPtr result);
        /// <summary>
        /// scalars has no count argument, so its length must match what the native side reads for
        /// this mesh.
        /// </summary>
        [DllImport(CoreLibraryNames.LibraryFileName, CallingConvention = CallingConvention.Cdecl, SetLastError = false, EntryPoint = "AnalyzeMorsePoints")]
        internal static extern IntPtr AnalyzeMorsePoints(double[] vertices, int vertexCount, int[] faces, int faceCount, double[] scalars);
        [DllImport(CoreLibraryNames.LibraryFileName, CallingConvention = CallingConvention.Cdecl, SetLastError = false, EntryPoint = "FreeMorseInfoResult")]
        internal static extern void FreeMorseInfoResult(IntPtr result);
        [DllImport(CoreLibraryNames.LibraryFileName, CallingConvention = CallingConvention.Cdecl, SetLastError = false, EntryPoint = "interpolateAlignmentField")]
        internal static extern IntPtr InterpolateAlignmentField(double[] vertices, int vertexCount, int[] faces, int faceCount, double[] vectorField, int[] indices, double[] values, int indexCount, double weight);
        [DllImport(CoreLibraryNames.LibraryFileName, CallingConvention = CallingConvention.Cdecl, SetLastError = false, EntryPoint = "FreeAlignmentFieldResult")]
        internal static extern void FreeAlignmentFieldResult(IntPtr result);
        /// <summary>
        /// Release the returned result through FreeMeshAdjacencyResult once it has been copied out.
        /// </summary>
        [DllImport(CoreLibraryNames.LibraryFileName, CallingConvention = CallingConvention.Cdecl, SetLastError = false, EntryPoint = "getMeshAdjacency")]
        internal static extern IntPtr GetMeshAdjacency(double[] vertices, int vertexCount, int[] faces, int faceCount);
        [DllImport(CoreLibraryNames.LibraryFileName, CallingConvention = CallingConvention.Cdecl, SetLastError = false, EntryPoint = "FreeMeshAdjacencyResult")]
        internal static extern void FreeMeshAdjacencyResult(IntPtr result);
    }
}
