// Stand-in for CefSharp: the repository of objects bound for page script. It keeps the objects it
// is given; with no engine behind it, no page ever asks for them.
using System;
using System.Collections.Generic;

namespace CefSharp
{
    public class JavascriptObjectRepository
    {
        private readonly Dictionary<string, object> m_objects = new Dictionary<string, object>();

        public JavascriptBindingSettings Settings { get; } = new JavascriptBindingSettings();

#pragma warning disable CS0067 // Only the engine would raise it, when a page asks for the objects.
        public event EventHandler<JavascriptBindingEventArgs> ResolveObject;
#pragma warning restore CS0067

        /// <summary>
        /// The options are passed on to the engine, which this stand-in does not have.
        /// </summary>
        public void Register(string name, object objectToBind, object options)
        {
            m_objects[name] = objectToBind;
        }
    }

    public class JavascriptBindingSettings
    {
        public bool LegacyBindingEnabled { get; set; }
    }

    public class JavascriptBindingEventArgs : EventArgs
    {
        public string ObjectName { get; set; }
        public JavascriptObjectRepository ObjectRepository { get; set; }
    }
}
