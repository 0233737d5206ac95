/*
 * Tests against the built net48 libraries that need no WPF: every .png resource name written in a
 * library's sources must be embedded in its DLL, and the resource strings must be usable. Root is
 * found by walking up to the solution file and is also used by ViewTests.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Xunit;

namespace DotNetDialogs.Tests
{
    /// <summary>
    /// Loads the built net48 libraries for what needs no WPF: their embedded art and their
    /// Properties.Resources strings.
    /// </summary>
    public class LibraryAssemblyTests
    {
        internal static readonly string Root = FindRoot();

        /// <summary>
        /// This walks up from the test output directory. Reaching the drive root without finding
        /// DotNetDialogs.sln throws.
        /// </summary>
        static string FindRoot()
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "DotNetDialogs.sln")))
                dir = dir.Parent ?? throw new DirectoryNotFoundException("DotNetDialogs.sln not found");
            return dir.FullName;
        }

        static Assembly Library(string name)
        {
            // The test assembly's own build configuration picks the folder, so a Debug test run
            // loads the Debug DLLs from <Root>/<name>/bin/<configuration>/net48.
            string configuration = typeof(LibraryAssemblyTests).Assembly
                .GetCustomAttribute<AssemblyConfigurationAttribute>()!.Configuration;
            return Assembly.LoadFrom(Path.Combine(Root, name, "bin", configuration, "net48", name + ".dll"));
        }

        [Theory]
        [InlineData("DotNetDialogs")]
        [InlineData("DotNetDialogsAsync")]
        public void EveryImageTheSourceLoadsIsEmbedded(string name)
        {
            Assembly library = Library(name);
            // This captures quoted literals such as "DotNetDialogs._res_dotnet.logo.png" without
            // the quotes. GetFiles reads only the .cs files at the top of the project folder.
            var literal = new Regex("\"(" + Regex.Escape(name) + @"\.[\w.-]+\.png)""", RegexOptions.IgnoreCase);
            var loaded = Directory.GetFiles(Path.Combine(Root, name), "*.cs")
                .SelectMany(file => literal.Matches(File.ReadAllText(file)).Select(m => m.Groups[1].Value))
                .Distinct()
                .ToList();

            // Without this check, a regex that matched nothing would let the Except check below
            // pass with nothing tested.
            Assert.NotEmpty(loaded);
            Assert.Empty(loaded.Except(library.GetManifestResourceNames()));
        }

        [Fact]
        public void ResourcesGiveTheStringsTheDialogsRead()
        {
            string Read(Assembly library, string type, string property) =>
                (string)library.GetType(type, true)!.GetProperty(property)!.GetValue(null)!;

            Assembly dialogs = Library("DotNetDialogs");
            Assert.False(string.IsNullOrWhiteSpace(Read(dialogs, "DotNetDialogs.Properties.Resources", "PRODUCT_NAME")));
            // TIPS must be an absolute URI.
            Assert.True(Uri.IsWellFormedUriString(Read(dialogs, "DotNetDialogs.Properties.Resources", "TIPS"), UriKind.Absolute));

            Assembly async = Library("DotNetDialogsAsync");
            int port = int.Parse(Read(async, "DotNetDialogsAsync.Properties.Resources", "DEFAULT_PORT"));
            // DEFAULT_PORT must parse as an int in the TCP port range and differ from 15000.
            Assert.InRange(port, 1, 65535);
            Assert.NotEqual(15000, port);
        }
    }
}
