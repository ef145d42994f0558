/*
 * CefSharp download handler that lets the host rename, redirect or cancel each download before it
 * starts, and reports each completed one. The suggested name is split into folder and file, the
 * host may change both, and the rejoined path goes back to CEF.
 */
using System;
using System.IO;
using CefSharp;
using Autodesk.UI.Windows.WebOnDesktop.Controls;

namespace Autodesk.UI.Windows.WebOnDesktop.Implementation.CefSharp
{
    class DownloadHandler : IDownloadHandler
    {
        private WebBrowserControl m_control;

        public DownloadHandler(WebBrowserControl control)
        {
            m_control = control;
        }

        public void OnBeforeDownload(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IBeforeDownloadCallback callback)
        {
            var eventArgs = new DownloadStartingEventArgs();
            // For a bare name such as "report.pdf" this gives an empty string, which triggers the
            // fallback below.
            eventArgs.FolderName = Path.GetDirectoryName(downloadItem.SuggestedFileName);
            if (String.IsNullOrEmpty(eventArgs.FolderName))
            {
                // A plain suggested name goes to the user's Downloads folder, as under WebView2.
                eventArgs.FolderName = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Downloads");
            }
            eventArgs.FileName = Path.GetFileName(downloadItem.SuggestedFileName);

            m_control.RaiseDownloadStarting(eventArgs);

            // Disposing the callback without calling Continue means CEF never gets a target path.
            if (eventArgs.Cancel)
            {
                callback.Dispose();
                return;
            }

            // Passing false skips the save dialog, so the folder and file name chosen here are
            // used directly.
            using (callback)
            {
                callback.Continue(Path.Combine(eventArgs.FolderName, eventArgs.FileName), false);
            }
        }

        public void OnDownloadUpdated(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IDownloadItemCallback callback)
        {
            // Updates arrive repeatedly while a download runs; only a valid, complete update
            // raises DownloadFinished.
            if (downloadItem.IsValid && downloadItem.IsComplete)
            {
                m_control.RaiseDownloadFinished(new DownloadFinishedEventArgs(Path.GetFileName(downloadItem.FullPath), Path.GetDirectoryName(downloadItem.FullPath)));
            }
        }

        public bool CanDownload(IWebBrowser chromiumWebBrowser, IBrowser browser, string url, string requestMethod)
        {
            return true; 
        }
    }
}
