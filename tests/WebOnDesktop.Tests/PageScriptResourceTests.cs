/*
 * Loads each page script the engines use from the library's embedded resources and checks that its
 * text contains "window.", which a missing or empty resource would fail.
 */
using Autodesk.UI.Windows.WebOnDesktop.Implementation;
using Xunit;

namespace WebOnDesktop.Tests
{
    public class PageScriptResourceTests
    {
        /// <summary>
        /// The ids that the engines pass to ResourceUtils.LoadEmbededResource.
        /// </summary>
        [Theory]
        [InlineData("Autodesk.UI.Windows.WebOnDesktop.Controls.AutomationScript.js")]
        [InlineData("Autodesk.UI.Windows.WebOnDesktop.Implementation.CefSharp.WebView2CompatibilityScript.js")]
        [InlineData("Autodesk.UI.Windows.WebOnDesktop.Implementation.WV2.CefSharpCompatibilityScript.js")]
        public void EachPageScriptLoadsFromTheLibrary(string id)
        {
            Assert.Contains("window.", ResourceUtils.LoadEmbededResource(id));
        }
    }
}
