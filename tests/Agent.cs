using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Xunit;

// The tests read what the agent stand-in logs, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Arm40.Tests
{
    // The lines that the agent stand-in (stubs/libarm4) writes while an action runs.
    internal static class Agent
    {
        /// <summary>
        /// The process id in the name keeps test runs in separate processes from writing to the
        /// same log.
        /// </summary>
        private static readonly string LogPath = Path.Combine(Path.GetTempPath(), "arm4-tests-" + Environment.ProcessId + ".log");

        [DllImport("libc")]
        private static extern int setenv(string name, string value, int overwrite);

        static Agent()
        {
            // Start from an empty log so lines from an earlier run are not counted.
            File.Delete(LogPath);
            // the stand-in reads the process environment, which Environment.SetEnvironmentVariable does not change
            setenv("ARM4_STUB_LOG", LogPath, 1);
        }

        public static string[] Lines(Action action)
        {
            // Lines already in the log are counted first so only the action's own lines are
            // returned; a missing log counts as zero lines.
            int before = File.Exists(LogPath) ? File.ReadAllLines(LogPath).Length : 0;
            action();
            return File.Exists(LogPath) ? File.ReadAllLines(LogPath).Skip(before).ToArray() : new string[0];
        }

        // The one line of the call, among lines.
        public static string Line(string[] lines, string call)
        {
            return Assert.Single(lines, l => l.StartsWith(call + " "));
        }
    }
}
