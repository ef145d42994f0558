using System;

namespace Autodesk.UI.Windows.WebOnDesktop.Controls
{
    /// <summary>
    /// FileName and FolderName start as the suggested name split in two; Cancel stops the download.
    /// </summary>
    public class DownloadStartingEventArgs : EventArgs
    {
        public string FileName { get; set; }
        public string FolderName { get; set; }
        public bool Cancel { get; set; }
    }
}
