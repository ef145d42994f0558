/*
 * Names a completed download, split into file name and folder, built by the download handler from
 * the item's full path.
 */
using System;

namespace Autodesk.UI.Windows.WebOnDesktop.Controls
{
    public class DownloadFinishedEventArgs : EventArgs
    {
        public DownloadFinishedEventArgs(string fileName, string folderName)
        {
            FileName = fileName;
            FolderName = folderName;
        }

        public string FileName { get; private set; }
        public string FolderName { get; private set; }
    }
}
