/*
 * Collects named objects that handlers register for the browser; a repeated name throws
 * InvalidOperationException, and HostObjects hands the same dictionary to the implementation.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.UI.Windows.WebOnDesktop.Controls
{
    public class RegisterHostObjectsEventArgs : EventArgs
    {
        private Dictionary<string, object> m_hostObjects = new Dictionary<string, object>();

        public void RegisterHostObject(string name, object o)
        {
            if (m_hostObjects.ContainsKey(name))
                throw new InvalidOperationException($"Object {name} is already registered.");
            m_hostObjects.Add(name, o);
        }

        internal Dictionary<string, object> HostObjects => m_hostObjects;
    }
}
