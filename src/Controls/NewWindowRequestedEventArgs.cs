/*
 * Address a page asked to open in a new window, with a Handled flag a handler sets to claim it.
 */
using System;

namespace Autodesk.UI.Windows.WebOnDesktop.Controls
{
    public class NewWindowRequestedEventArgs : EventArgs
    {
        internal NewWindowRequestedEventArgs(string uri)
        {
            Uri = uri;
        }

        public string Uri { get; }
        public bool Handled { get; set; }
    }
}
