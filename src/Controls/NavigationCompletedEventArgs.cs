/*
 * Result of a finished navigation, meaning whether it succeeded and its HTTP status code, set only
 * through the internal constructor.
 */
using System;

namespace Autodesk.UI.Windows.WebOnDesktop.Controls
{
    public class NavigationCompletedEventArgs : EventArgs
    {
        internal NavigationCompletedEventArgs(bool success, int httpStatusCode)
        {
            Success = success;
            HttpStatusCode = httpStatusCode;
        }

        public bool Success { get; private set; }
        public int HttpStatusCode { get; private set; }
    }
}
