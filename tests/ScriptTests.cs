using IronPython.Hosting;
using Microsoft.Scripting.Hosting;
using SmartFrameWork;
using Xunit;

namespace NiDAQLib.Tests
{
    [Collection("Plug-in")]
    public class ScriptTests
    {
        [Fact]
        public void ScriptsStartAndStopByNameBehindTheModuleLicence()
        {
            Bench.Simulate();
            ProjectInfo project;
            NIDAQInfo info = Bench.NewDevice(out project);
            info.Validate();
            // ScriptContext.Window is static, another reason these tests run one at a time.
            ScriptContext.Window = new FrameWorkWindow();
            ScriptContext.Window.Workspace.Active = project;
            ScriptEngine engine = Python.CreateEngine();
            ScriptScope scope = engine.CreateScope();
            new NIDAQAPIProvider().install(scope);

            // 'Other' names no device, so it gives False whatever the licence.
            engine.Execute("answers = [startDAQ('NiDAQ'), startDAQ('Other'), stopDAQ('NiDAQ'), stopDAQ('Other')]", scope);

            // The host's module licence refuses, so even the existing device does not start.
            Assert.Equal("[False, False, False, False]", engine.Execute<string>("str(answers)", scope));
            Assert.NotEqual(TaskStatus.Running, info.Engine.Status);

            // Making the device itself active still does not get past the licence.
            ScriptContext.Window.Workspace.Active = info;
            Assert.False(engine.Execute<bool>("startDAQ('NiDAQ')", scope));
        }
    }
}
