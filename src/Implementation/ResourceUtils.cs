/*
 * Reads an embedded resource of the executing assembly as one string. The id must be the full
 * manifest resource name, as the callers pass it.
 */
using System.IO;
using System.Reflection;

namespace Autodesk.UI.Windows.WebOnDesktop.Implementation
{
    class ResourceUtils
    {
        public static string LoadEmbededResource(string id)
        {
            var assembly = Assembly.GetExecutingAssembly();
            // An unknown id makes GetManifestResourceStream return null, and the StreamReader
            // constructor then throws ArgumentNullException.
            using (Stream stream = assembly.GetManifestResourceStream(id))
            {
                using (StreamReader reader = new StreamReader(stream))
                {
                    return reader.ReadToEnd();
                }
            }
        }
    }
}
