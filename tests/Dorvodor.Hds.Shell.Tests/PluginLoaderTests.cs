using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

namespace Dorvodor.Hds.Shell.Tests
{
    /// <summary>
    /// The shell's plugins as the build lays them out. (The loader's service itself does not load under Mono: its
    /// contract hands on WPF controls.)
    /// </summary>
    public class PluginLoaderTests
    {
        /// <summary>The public key tokens of the .NET Framework's own assemblies, which the machine provides.</summary>
        private static readonly string[] FrameworkTokens = { "b77a5c561934e089", "31bf3856ad364e35", "b03f5f7f11d50a3a" };

        [Fact]
        public void EveryAssemblyTheBuiltPluginsReferenceIsInThePluginsFolderOrBesideTheShell()
        {
            var output = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\')); // tests/<name>/bin/<Configuration>/net48
            var shell = Path.Combine(output.Parent.Parent.Parent.Parent.Parent.FullName, "008_DorvodorHdsShell", "bin", output.Parent.Name, "net48");
            var plugins = Directory.GetFiles(Path.Combine(shell, "Plugins"), "*.dll");
            Assert.Contains(plugins, p => Path.GetFileName(p) == "Dorvodor.Hds.Plugin.Generic.dll");

            var missing = plugins.SelectMany(p => Assembly.LoadFile(p).GetReferencedAssemblies())
                .Where(r => !FrameworkTokens.Contains(string.Concat((r.GetPublicKeyToken() ?? new byte[0]).Select(b => b.ToString("x2")))))
                .Select(r => r.Name).Distinct()
                .Where(n => !File.Exists(Path.Combine(shell, n + ".dll")) && !File.Exists(Path.Combine(shell, "Plugins", n + ".dll")) && !File.Exists(Path.Combine(shell, n + ".exe")));
            Assert.Empty(missing);
        }
    }
}
