// Stand-in for CefSharp: the settings a browser is created with.
namespace CefSharp
{
    public class BrowserSettings
    {
        /// <summary>
        /// With no engine there is nothing to dispose, so autoDispose is not kept.
        /// </summary>
        public BrowserSettings(bool autoDispose)
        {
        }

        public CefState TextAreaResize { get; set; }
    }
}
