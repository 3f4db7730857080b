/*
 * Checks that ReportDLLVersion.exe, run under mono from a given folder and optional Path, prints
 * the plugin's assembly version, read from the built DLL; another test loads Runtime by reflection
 * and checks that Load sets the version.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Xunit;

public class ReportDLLVersionTests {
    /// <summary>
    /// Climbs four levels from the test's bin folder to reach the program's Debug net48 output.
    /// </summary>
    static readonly string Output = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../ReportDLLVersion/bin/Debug/net48"));
    static readonly string Plugin = Path.Combine(Output, "C#-Runtime.dll");
    static readonly string Version = AssemblyName.GetAssemblyName(Plugin).Version.ToString();

    static string Run(string folder, string path) {
        var start = new ProcessStartInfo("mono", Path.Combine(Output, "ReportDLLVersion.exe")) {
            WorkingDirectory = folder, RedirectStandardOutput = true
        };
        if (path != null) {
            start.Environment["Path"] = path;
            start.Environment["MONO_IOMAP"] = "all";
        }
        using var process = Process.Start(start);
        // Reads all output before waiting, so a full pipe cannot block the child process.
        string output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        return output;
    }

    [Fact]
    public void WritesVersionOfPluginInCurrentFolder() {
        Assert.Equal(Version, Run(Output, null));
    }

    [Fact]
    public void FindsPluginThroughPath() {
        string empty = Directory.CreateTempSubdirectory().FullName;
        // A missing first Path entry must be skipped; without the output folder in Path, the
        // output starts with Error:.
        Assert.Equal(Version, Run(empty, "/no/such/folder;" + Output));
        Assert.StartsWith("Error:", Run(empty, "/no/such/folder"));
    }

    [Fact]
    public void RuntimeReportsVersionOnlyAfterLoad() {
        Type type = Assembly.LoadFrom(Plugin).GetType("Sollarex.Runtime");
        object runtime = Activator.CreateInstance(type);
        Assert.Equal("", type.GetMethod("GetDLLVersion").Invoke(runtime, null));
        type.GetMethod("Load").Invoke(runtime, null);
        Assert.Equal(Version, type.GetMethod("GetDLLVersion").Invoke(runtime, null));
    }
}
