/*
 * Exposes start and stop as XML-RPC methods, each taking a name and returning a boolean.
 */
using CookComputing.XmlRpc;
using SmartCore.ScriptInterface;
using SmartCore.Auxiliary;

namespace ScriptLib
{
    public interface INIDAQScriptApi : IService
    {
        [XmlRpcMethod("start")]
        bool Start(string name);

        [XmlRpcMethod("stop")]
        bool Stop(string name);
    }
}
