using System;
using System.Diagnostics;
using System.IO;

namespace Game.Tests
{
    /// <summary>
    /// Runs the built player as a child process with its own data folder and seed, feeding a
    /// command script on standard input.
    /// </summary>
    public sealed class PlayerRun : IDisposable
    {
        public string DataDir { get; } = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

        public string Run(string script, int seed = 1)
        {
            string config = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar)).Parent.Name;
            string dir = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "player")))
            {
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            }
            string dll = Path.Combine(dir, "player", "bin", config, "net10.0", "Player.dll");
            ProcessStartInfo info = new ProcessStartInfo("dotnet", $"\"{dll}\" --data \"{DataDir}\" --seed {seed}")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                UseShellExecute = false,
            };
            using (Process process = Process.Start(info))
            {
                process.StandardInput.Write(script.Replace("\r", ""));
                process.StandardInput.Close();
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit(60000);
                return output;
            }
        }

        /// <summary>
        /// A player who has finished the tutorial: the start shows the home screen.
        /// </summary>
        public PlayerRun AfterTutorial()
        {
            Directory.CreateDirectory(DataDir);
            File.WriteAllText(Path.Combine(DataDir, "playerprefs.txt"), "i\tTutorialStep\t100\ni\tIsFirstClassicRoundOver\t0\n");
            return this;
        }

        /// <summary>
        /// A saved wallet of the given gold.
        /// </summary>
        public PlayerRun WithGold(int gold)
        {
            return WithOptions("<element id=\"gold\" value=\"" + gold + "\"/>");
        }

        /// <summary>
        /// Saved user options, as the game writes them.
        /// </summary>
        public PlayerRun WithOptions(string elements)
        {
            Directory.CreateDirectory(Path.Combine(DataDir, "config", "user"));
            File.WriteAllText(Path.Combine(DataDir, "config", "user", "useroptionscfg.xml"), "<root>\n" + elements + "\n</root>\n");
            return this;
        }

        public string ReadData(string relativePath)
        {
            string path = Path.Combine(DataDir, relativePath);
            return File.Exists(path) ? File.ReadAllText(path) : "";
        }

        public void Dispose()
        {
            if (Directory.Exists(DataDir))
            {
                Directory.Delete(DataDir, true);
            }
        }
    }
}
