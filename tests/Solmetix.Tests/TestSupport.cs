/*
 * TempFolder gives each test a folder of its own under the temporary path. LogDomain.Run writes a
 * configuration file into that folder holding the given appSettings and SolmetixTraceSwitch level,
 * then runs a delegate in a new AppDomain that reads the file. It returns the string the delegate
 * left in that domain's data, then unloads the domain.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace Solmetix.Tests
{
    /// <summary>
    /// A new folder under the temporary folder, deleted with all it holds on Dispose.
    /// </summary>
    public sealed class TempFolder : IDisposable
    {
        public TempFolder()
        {
            // The GUID in "N" form, 32 hex digits, keeps apart the folders of tests that run at
            // the same time.
            Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "solmetix-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path);
        }

        public string Path { get; private set; }

        public string Combine(string name)
        {
            return System.IO.Path.Combine(Path, name);
        }

        public void Dispose()
        {
            // The delete is recursive, so files the tests left inside are removed too.
            Directory.Delete(Path, true);
        }
    }

    /// <summary>
    /// Runs code in an AppDomain of its own, whose configuration file holds the given appSettings
    /// and SolmetixTraceSwitch level, since Log reads its settings once per AppDomain.
    /// </summary>
    public static class LogDomain
    {
        /// <summary>
        /// Serializable, so DoCallBack can carry the Runner and its delegate into the other domain.
        /// </summary>
        [Serializable]
        private class Runner
        {
            public Func<string> Body;

            public void Run()
            {
                // The result goes back as domain data under "result", since a string crosses the
                // domain boundary by value. A null result comes back as null.
                AppDomain.CurrentDomain.SetData("result", Body());
            }
        }

        public static string Run(TempFolder folder, Dictionary<string, string> appSettings, string traceLevel, Func<string> body)
        {
            // Each call gets a new name, so two calls in one test, as in the console test, do not
            // share a file.
            string configFile = folder.Combine(Guid.NewGuid().ToString("N") + ".config");
            XElement settings = new XElement("appSettings");
            foreach (KeyValuePair<string, string> setting in appSettings)
            {
                settings.Add(new XElement("add", new XAttribute("key", setting.Key), new XAttribute("value", setting.Value)));
            }
            new XElement("configuration", settings,
                new XElement("system.diagnostics", new XElement("switches",
                    new XElement("add", new XAttribute("name", "SolmetixTraceSwitch"), new XAttribute("value", traceLevel))))).Save(configFile);

            // The same application base lets the new domain load the same assemblies as the tests.
            AppDomainSetup setup = new AppDomainSetup
            {
                ApplicationBase = AppDomain.CurrentDomain.BaseDirectory,
                ConfigurationFile = configFile
            };
            AppDomain domain = AppDomain.CreateDomain("log-" + Guid.NewGuid().ToString("N"), null, setup);
            try
            {
                domain.DoCallBack(new Runner { Body = body }.Run);
                return (string)domain.GetData("result");
            }
            finally
            {
                // Unloading in finally removes the domain, and Log's per-domain settings with it,
                // even when the body throws.
                AppDomain.Unload(domain);
            }
        }
    }
}
