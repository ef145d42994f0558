/*
 * Context-menu request; a handler sets Handled to empty the default menu.
 */
using System;

namespace Autodesk.UI.Windows.WebOnDesktop.Controls
{
    public class ContextMenuRequestedEventArgs : EventArgs
    {
        public bool Handled { get; set; }
    }
}
