/*
 * Integer rectangle edges in Win32 RECT field order.
 */
namespace Autodesk.UI.Windows.WebOnDesktop
{
    internal struct RECT
    {
        public int left;
        public int top;
        public int right;
        public int bottom;
    }
}
