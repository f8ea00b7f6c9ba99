/*
 * Runs the installer's Install and Commit against a Mono registry redirected to a temporary
 * folder, with the application-manager key pointing at an executable, absent, or pointing at a
 * missing file. The constructor redirects the registry and log through environment variables;
 * Dispose removes the key and files and restores the variables. A successful commit is checked
 * through the log file, expected to list both ini paths in order.
 */
using System;
using System.Collections;
using System.Configuration.Install;
using System.IO;
using Microsoft.Win32;
using WelveMexCustomSetupLib;
using Xunit;

namespace App.Tests
{
    // Both tests share one class so they never run in parallel against the same registry.
    public class SetupTests : IDisposable
    {
        /// <summary>
        /// The tests store the executable path as this key's default value, written with a null
        /// value name.
        /// </summary>
        const string KeyPath = @"Software\microsoft\windows\currentversion\app paths\ceappmgr.exe";
        // Mono reads MONO_REGISTRY_PATH (its HKLM store) once, at the first registry access of the process.
        static readonly string RegDir = Path.Combine(Path.GetTempPath(), "welvemex-reg-" + Guid.NewGuid().ToString("N"));
        readonly string oldRegPath = Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH");
        readonly string oldLog = Environment.GetEnvironmentVariable("CEAPPMGR_LOG");
        readonly string log = Path.Combine(Path.GetTempPath(), "ceappmgr-" + Guid.NewGuid().ToString("N") + ".log");
        /// <summary>
        /// The trailing "/" lets the expected ini paths be built by plain concatenation.
        /// </summary>
        readonly string target = Path.Combine(Path.GetTempPath(), "WelveMex Target") + "/";

        public SetupTests()
        {
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", RegDir);
            Environment.SetEnvironmentVariable("CEAPPMGR_LOG", log);
        }

        public void Dispose()
        {
            Registry.LocalMachine.DeleteSubKeyTree(KeyPath, false);
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", oldRegPath);
            Environment.SetEnvironmentVariable("CEAPPMGR_LOG", oldLog);
            File.Delete(log);
            if (Directory.Exists(RegDir)) Directory.Delete(RegDir, true);
        }

        static string StandIn()
        {
            // Walks up from the test assembly's folder until one contains a stubs folder, then
            // returns the ceappmgr.exe path inside it.
            var dir = Path.GetDirectoryName(new Uri(typeof(SetupTests).Assembly.CodeBase).LocalPath);
            while (!Directory.Exists(Path.Combine(dir, "stubs"))) dir = Path.GetDirectoryName(dir);
            return Path.Combine(dir, "stubs", "ceappmgr.exe");
        }

        void RunSetup()
        {
            var installer = new WelveMexInstallerClass { Context = new InstallContext() };
            // Set directly: Mono's InstallContext(log, args) keeps the "/" and lower-cases values.
            installer.Context.Parameters["targetdir"] = target;
            // The same state table goes to Install and then to Commit.
            var state = new Hashtable();
            installer.Install(state);
            installer.Commit(state);
        }

        [Fact]
        public void Commit_HandsBothIniFilesToTheApplicationManager()
        {
            using (var key = Registry.LocalMachine.CreateSubKey(KeyPath))
                key.SetValue(null, StandIn());
            // Shows the key went into the folder named by MONO_REGISTRY_PATH, not the machine's
            // own registry.
            Assert.True(Directory.Exists(Path.Combine(RegDir, "LocalMachine")));

            RunSetup();

            Assert.Equal(new[] { target + "NETCF.ini", target + "WelveMex.ini" }, File.ReadAllLines(log));
        }

        [Fact]
        public void Commit_WithoutTheKey_Throws()
        {
            Registry.LocalMachine.DeleteSubKeyTree(KeyPath, false);

            var ex = Assert.Throws<Exception>(() => RunSetup());

            Assert.Equal("ActiveSync Not Installed", ex.Message);
            // No log file means nothing was started.
            Assert.False(File.Exists(log));
        }

        [Fact]
        public void Commit_WhenTheApplicationManagerCannotStart_ThrowsBeforeTheSecondFile()
        {
            using (var key = Registry.LocalMachine.CreateSubKey(KeyPath))
                key.SetValue(null, StandIn() + ".missing");

            var ex = Assert.Throws<Exception>(() => RunSetup());

            Assert.Contains("NETCF.ini", ex.Message);
            Assert.NotNull(ex.InnerException);
        }
    }
}
