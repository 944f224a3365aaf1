using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace Metroid.Tests.Game
{
    public class ExitTests
    {
        private static void Xdotool(string arguments)
        {
            // Each xdotool call gets at most 20 seconds, so a hung call cannot hang the test.
            Process.Start("xdotool", arguments).WaitForExit(20000);
        }

        [Fact]
        public void TheExitButtonClosesTheGame()
        {
            // The program itself in its own window, and a player pressing Down three times and X.
            // Save slots go to a folder of its own, so the menu is the same on every machine and the user's games are not touched.
            var startInfo = new ProcessStartInfo(Path.Combine(AppContext.BaseDirectory, "Metroid")) { WorkingDirectory = AppContext.BaseDirectory };
            startInfo.Environment["XDG_DATA_HOME"] = Path.Combine(Path.GetTempPath(), "metroid-exit-test-" + Guid.NewGuid());
            using var process = Process.Start(startInfo);
            try
            {
                // --sync blocks until the process has a window. The sleep then gives the menu time
                // to load before keys are sent.
                Xdotool("search --sync --pid " + process.Id);
                Thread.Sleep(6000);
                // Short presses: the menu repeats a held key every 0.12 seconds.
                foreach (var key in new[] { "Down", "Down", "Down", "x" })
                    Xdotool("keydown " + key + " sleep 0.08 keyup " + key + " sleep 0.3");

                // Three Downs reach the exit entry; the game must close by itself with exit code
                // 0.
                Assert.True(process.WaitForExit(20000));
                Assert.Equal(0, process.ExitCode);
            }
            finally
            {
                // A game still running after a failed assert is killed, so it does not outlive the
                // test.
                if (!process.HasExited) process.Kill();
            }
        }
    }
}
