using System.Diagnostics;
using System.IO;
using Xunit;

namespace PathBuilder.Tests
{
    public class ProgramTests
    {
        // Runs the built PathBuilder.dll as a user does, with the given working directory.
        internal static string Run(string workDir)
        {
            var dll = System.IO.Path.Combine(System.AppContext.BaseDirectory, "PathBuilder.dll");
            var start = new ProcessStartInfo("dotnet", "\"" + dll + "\"") { WorkingDirectory = workDir, RedirectStandardOutput = true };
            using var p = Process.Start(start);
            var output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            return output;
        }

        internal static string NewDir()
        {
            var dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void OutsideToolsUtilitiesPrintsVersionAndLocationAndWritesNothing()
        {
            var dir = NewDir();
            var output = Run(dir);
            Assert.Contains("PathBuilder version 2.0.0.0 (8/8/2013)", output);
            Assert.Contains("PathBuilder versions 2.0.0.0 and newer requires to be located under \\tools\\Utilities  folder !!!", output);
            Assert.Empty(Directory.GetFileSystemEntries(dir));
        }
    }
}
