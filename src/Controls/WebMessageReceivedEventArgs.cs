/*
 * Holds one message text received from the page for WebMessageReceived handlers.
 */
using System.Windows;

namespace Autodesk.UI.Windows.WebOnDesktop.Controls
{
    public class WebMessageReceivedEventArgs : RoutedEventArgs
    {
        internal WebMessageReceivedEventArgs(string message)
        {
            Message = message;
        }

        public string Message { get; private set; }
    }
}
