/*
 * Carries an outgoing request's address, method and copied headers to handlers, which may edit
 * them and set Handled so a ResourceRequestHandler receives these values.
 */
using System;
using System.Collections.Specialized;

namespace Autodesk.UI.Windows.WebOnDesktop.Controls
{
    public class CustomizeRequestEventArgs : EventArgs
    {
        public NameValueCollection Headers { get; private set; } = new NameValueCollection();

        public CustomizeRequestEventArgs(string address)
        {
            Address = address;
        }

        public byte[] PostData { get; set; }
        public string Address { get; private set; }
        public string Method { get; set; }
        public bool Handled { get; set; }
    }
}
