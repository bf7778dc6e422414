// Stand-in for CookComputing.XmlRpc (XML-RPC.NET): only the attribute the plug-in puts on its
// script interface. Serving XML-RPC is the host's part.
using System;

namespace CookComputing.XmlRpc
{
    [AttributeUsage(AttributeTargets.Method)]
    public class XmlRpcMethodAttribute : Attribute
    {
        public XmlRpcMethodAttribute(string method)
        {
            Method = method;
        }

        public string Method { get; }
    }
}
