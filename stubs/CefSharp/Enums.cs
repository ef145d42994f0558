// Stand-in for CefSharp: the enumerations the library names, with only the members it uses.
namespace CefSharp
{
    public enum CefState
    {
        Default,
        Enabled
    }

    /// <summary>
    /// Values here count from zero, unlike CefSharp's own command numbers.
    /// </summary>
    public enum CefMenuCommand
    {
        Copy,
        Paste,
        Cut,
        Undo,
        Redo,
        Delete,
        SelectAll,
        Reload
    }

    public enum KeyType
    {
        RawKeyDown,
        Char
    }

    public enum CefReturnValue
    {
        Continue
    }

    public enum CefEventFlags
    {
    }

    public enum CefErrorCode
    {
    }

    public enum CefTerminationStatus
    {
    }

    public enum WindowOpenDisposition
    {
    }

    public enum UrlRequestStatus
    {
    }
}

namespace CefSharp.Enums
{
    public enum DragOperationsMask
    {
    }
}
