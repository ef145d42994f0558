/*
 * Routed-event data for DomElementEventEvent, holding the action type, element XPath and data
 * string passed to AutomationHost, fixed at construction.
 */
using System.Windows;

namespace Autodesk.UI.Windows.WebOnDesktop.Controls
{
    public class DomElementEventEventArgs : RoutedEventArgs
    {
        public DomElementEventEventArgs(string type, string elementXPath, string data) :
            base(WebBrowserControl.DomElementEventEvent)
        {
            Type = type;
            ElementXPath = elementXPath;
            Data = data;
        }

        public string Type { get; private set; }
        public string ElementXPath { get; private set; }
        public string Data { get; private set; }
    }
}
