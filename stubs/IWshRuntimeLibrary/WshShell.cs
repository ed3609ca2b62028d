// Stand-in for the Windows Script Host COM interop assembly. Both interfaces are late-bound
// IDispatch views (their IID is IDispatch's own), so every call goes by member name to the real
// WScript.Shell object and the shortcut object it returns.
using System.Runtime.InteropServices;

namespace IWshRuntimeLibrary
{
    [ComImport]
    [Guid("00020400-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface WshShell
    {
        object CreateShortcut(string PathLink);
    }

    [ComImport]
    [Guid("00020400-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IWshShortcut
    {
        string TargetPath { get; set; }

        string WorkingDirectory { get; set; }

        int WindowStyle { get; set; }

        string Description { get; set; }

        string IconLocation { get; set; }

        void Save();
    }
}
