/*
 * Reports the containing assembly's version, captured by Load; GetDLLVersion returns an empty
 * string until Load runs.
 */
using System.Collections.Generic;

namespace Sollarex {
    public class Runtime {
        private string _version = "";

        public HashSet<string> GetFeatures() {
            // Lists the class's three public methods by name.
            return new HashSet<string> { "GetFeatures", "Load", "GetDLLVersion" };
        }

        public void Load() {
            _version = typeof(Runtime).Assembly.GetName().Version.ToString();
        }

        public string GetDLLVersion() {
            return _version;
        }
    }
}
