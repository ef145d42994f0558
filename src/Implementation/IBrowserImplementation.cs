using System.Threading.Tasks;
using Autodesk.UI.Windows.WebOnDesktop.Controls;

namespace Autodesk.UI.Windows.WebOnDesktop.Implementation
{
    /// <summary>
    /// The engine-specific side of WebBrowserControl; the control passes each public call straight
    /// through to it.
    /// </summary>
    interface IBrowserImplementation
    {
        /// <summary>
        /// Returns true if the runtime for the implementation is available.
        /// </summary>
        bool IsRuntimeAvailable { get; }

        /// <summary>
        /// Create the actual control.
        /// </summary>
        /// <param name="parent">Pass the parent control, so the implementation
        /// can attach events back to it.</param>
        void CreateControl(WebBrowserControl parent);

        string Address { get; set; }

        string ErrorPageAddress { get; set; }

        Task<string> ExecuteJavascript(string script);

        void PostWebMessage(string message);

        /// <summary>
        /// forceClose is passed through to the engine unchanged.
        /// </summary>
        void CloseBrowser(bool forceClose);
    }
}
