/*
 * Prints the version string a plugin assembly reports, cut to at most eight characters. Main first
 * has FindDll fill the shared plugin path, looking in the working directory and then each Path
 * directory, and exits with code 1 if nothing is found. It then loads the assembly by reflection,
 * creates the runtime type and maps each feature name it reports to a public method of that type.
 * Load is called when offered, then GetDLLVersion supplies the text written to standard output.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace ReportDLLVersion
{
    class Program
    {
        private const string  PluginFileName = "C#-Runtime.dll";
        private const string  PluginTypeName = "Sollarex.Runtime";
        private static Type   _runtimeType;
        private static object _runtime;

        /// <summary>
        /// Keyed by feature name; a value is null when the runtime type has no public method of
        /// that name, which the Load check below guards against.
        /// </summary>
        private static readonly Dictionary<string, MethodInfo> _features = new Dictionary<string, MethodInfo>();
        /// <summary>
        /// An empty string marks the plugin as not yet found; FindDll and Main both test for it.
        /// </summary>
        private static string _pluginFilePath = "";
        
        static void Main(string[] args)
        {
            // Find out where the dll is located
            FindDll();
            if (_pluginFilePath == "")
            {
                Console.Out.WriteLine($"Error: {PluginFileName} not found.");
                Environment.ExitCode = 1;
                return;
            }

            // Do the lazy initialization of the bridge
            _runtimeType = Assembly.LoadFrom(_pluginFilePath).GetType(PluginTypeName);
            _runtime = Activator.CreateInstance(_runtimeType);

            MethodInfo features = _runtimeType.GetMethod("GetFeatures");
            // Without GetFeatures the program stops here with no output and exit code 0.
            if (features == null) return;
            foreach (string feature in (HashSet<string>) features.Invoke(_runtime, null))
            {
                _features.Add(feature, _runtimeType.GetMethod(feature));
            }

            /*
             * Load the bridge
             */
            if (_features.ContainsKey("Load"))
            {
                var load = _features["Load"];
                if (load == null)
                {
                    Console.Out.WriteLine("Error: Load isn't loaded in bridge.");
                }
                else if (_runtime == null)
                {
                    Console.Out.WriteLine("Error: runtime is null.");
                }
                else
                {
                    load.Invoke(_runtime, null);
                }
            }
            else
            {
                Console.Out.WriteLine("Error: Bridge feature 'Load' not found.");
            }
            
            string version = _features["GetDLLVersion"].Invoke(_runtime, null).ToString();
            if (version.Length >= 8) version = version.Substring(0, 8);

            Console.Out.Write(version);
        }

        private static void FindDll()
        {
            // DLL path was found already.
            if (_pluginFilePath != "") return;
            // Check to see if we can find it in our current directory.
            if (File.Exists(PluginFileName))
            {
                // The name is relative, so loading resolves it against the working directory.
                _pluginFilePath = PluginFileName;
                return;
            }

            // A null Path leaves the path empty, and Main then reports the plugin as not found.
            string[] paths = Environment.GetEnvironmentVariable("Path")?.Split(';');
            if (paths == null) return;
            // The loop does not stop at a match, so when several directories hold the file, the
            // last one listed in Path wins.
            foreach (string path in paths)
            {
                if (!File.Exists($"{path}\\{PluginFileName}")) continue;
                _pluginFilePath = $"{path}\\{PluginFileName}";
            }
        }
    }
}
