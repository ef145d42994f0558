/*
 * Navigation target URI given to handlers, which set Cancel to stop that navigation.
 */
using System;
namespace Autodesk.UI.Windows.WebOnDesktop.Controls
{
    public class NavigationStartingEventArgs : EventArgs
    {
        internal NavigationStartingEventArgs(string uri)
        {
            Uri = uri;
        }

        public string Uri { get; }
        public bool Cancel { get; set; }
    }
}
