/*
 * Runs example.dll as a separate dotnet process that reads scripted touches from standard input,
 * giving each Phone its own temporary Home folder as working directory and XDG_DATA_HOME. Image
 * seeds files there, Store and Tiles read what the app wrote, and Dispose deletes the folder. Test
 * parallelization is switched off for the assembly.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>A new phone: runs the host (example.dll) with the user's touches, its data in a folder of its own.</summary>
    public sealed class Phone : IDisposable
    {
        public readonly string Home = Directory.CreateTempSubdirectory("phone").FullName;

        public string Run(string touches, string startUri = null)
        {
            var start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, WorkingDirectory = Home };
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "example.dll"));
            if (startUri != null)
                start.ArgumentList.Add(startUri);
            start.Environment["XDG_DATA_HOME"] = Home;
            using (var process = Process.Start(start))
            {
                // Each semicolon becomes a newline, so "a;b" sends two input lines; closing the
                // stream then ends the input.
                process.StandardInput.Write(touches.Replace(";", "\n") + "\n");
                process.StandardInput.Close();
                // Standard error drains asynchronously while standard output is read, so neither
                // full pipe can stall the process.
                var error = process.StandardError.ReadToEndAsync();
                var output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                Assert.True(process.ExitCode == 0, output + error.Result);
                return output;
            }
        }

        /// <summary>Makes an image file of the given size for the choosers.</summary>
        public string Image(string name, int size)
        {
            // Byte values wrap at 256: size 300 gives 0 to 255, then 0 to 43.
            File.WriteAllBytes(Path.Combine(Home, name), Enumerable.Range(0, size).Select(i => (byte)i).ToArray());
            return name;
        }

        public string Store
        {
            // Single throws unless exactly one AppFiles directory exists.
            get { return Directory.GetDirectories(Path.Combine(Home, "IsolatedStorage"), "AppFiles", SearchOption.AllDirectories).Single(); }
        }

        public string[] Tiles
        {
            get { return File.ReadAllLines(Path.Combine(Home, "StartScreen.txt")); }
        }

        /// <summary>The screens that the touches' show commands printed, last first.</summary>
        public static string[] Screens(string output)
        {
            return output.Split("== ", StringSplitOptions.RemoveEmptyEntries).Reverse().ToArray();
        }

        public void Dispose()
        {
            Directory.Delete(Home, true);
        }
    }
}
