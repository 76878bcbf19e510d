/*
 * Holds the file name of the native core library, a macOS dynamic library, as one shared constant.
 */
namespace App.MeshIO;

internal static class CoreLibraryNames {

    /*
     * core
     */

    public const string LibraryFileName = "libcore.dylib";
}
