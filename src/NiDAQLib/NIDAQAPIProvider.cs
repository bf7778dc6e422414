/*
 * Gives a hosted script scope the functions startDAQ and stopDAQ. Each one passes a name to a
 * single NiDaqScript, which the static constructor creates once and all instances share.
 */
using PythonLib;
using ScriptLib;
using System;

namespace NiDAQLib
{
    public class NIDAQAPIProvider:IAPIProvider
    {
        static NiDaqScript scriptsapi;

        static NIDAQAPIProvider()
        {
            scriptsapi = new NiDaqScript();
        }
        public void install(Microsoft.Scripting.Hosting.ScriptScope scope)
        {
            // Scripts call these names and get back the bool from Start or Stop.
            scope.SetVariable("startDAQ", new Func<String,bool>(NIDAQAPIProvider.startDAQ));
            scope.SetVariable("stopDAQ", new Func<String, bool>(NIDAQAPIProvider.stopDAQ));
        }

        public static bool startDAQ(string name)
        {
            return scriptsapi.Start(name);
        }


        public static bool stopDAQ(string name)
        {
            return scriptsapi.Stop(name);
        }
    }
}
