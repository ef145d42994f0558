using System;

namespace Autodesk.UI.Windows.WebOnDesktop.Controls
{
    /// <summary>
    /// FileName and FolderName start as the suggested path split in two, the folder being the user's
    /// Downloads folder where none is suggested; Cancel stops the download.
    /// </summary>
    public class DownloadStartingEventArgs : EventArgs
    {
        public string FileName { get; set; }
        public string FolderName { get; set; }
        public bool Cancel { get; set; }
    }
}
