/*
 * Drag-enter data; handlers read the dragged file names and clear Cancel to let the drag proceed.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.UI.Windows.WebOnDesktop.Controls
{
    public class DragEnterEventArgs : EventArgs
    {
        public bool Cancel { get; set; }

        public bool IsFile { get; set; }

        public IList<string> FileNames { get; set; }
    }
}
