using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using DBAcess;
using Xunit;

namespace thickness_gauge.Tests
{
    /// <summary>
    /// The program started as a user starts it, in a folder of its own with its .exe.config (DefaultLanguage
    /// zh-CN) and the database that the config names, on the X display; xdotool finds its windows and clicks
    /// its buttons.
    /// </summary>
    public class ProgramTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "ProgramTests-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        private static string xdotool(string arguments)
        {
            ProcessStartInfo start = new ProcessStartInfo("xdotool", arguments) { UseShellExecute = false, RedirectStandardOutput = true };
            using (Process process = Process.Start(start))
            {
                string output = process.StandardOutput.ReadToEnd().Trim();
                process.WaitForExit();
                return output;
            }
        }

        /// <summary>
        /// Each control is an X window named by its text: the visible one with the text given, within 30 s.
        /// </summary>
        private static string window(string text)
        {
            for (int i = 0; i < 150; i++)
            {
                foreach (string id in xdotool("search --onlyvisible --name .").Split('\n'))
                {
                    if (id != "" && xdotool("getwindowname " + id) == text) return id;
                }
                Thread.Sleep(200);
            }
            throw new TimeoutException("No window " + text);
        }

        [Fact]
        public void Start_opens_the_window_in_Chinese_on_the_configured_database()
        {
            Directory.CreateDirectory(folder);
            foreach (string file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory))
            {
                File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
            }
            frmLoadTests.createDatabase(Path.Combine(folder, "thickness_gauge.mdb"));

            using (Process program = Process.Start(new ProcessStartInfo("mono", "thickness_gauge.exe") { UseShellExecute = false, WorkingDirectory = folder }))
            {
                try
                {
                    window("测量数据库");
                    // All, then Delete on the row that All selects: the newest group.
                    xdotool("mousemove --window " + window("全部") + " 10 10 click 1");
                    Thread.Sleep(1000);
                    xdotool("mousemove --window " + window("删除") + " 10 10 click 1");
                    for (int i = 0; i < 50 && DbHelperACE.Query("SELECT GID FROM GROUPS").Tables[0].Rows.Count == 3; i++) Thread.Sleep(200);

                    Assert.Equal(0, DbHelperACE.Query("SELECT GID FROM GROUPS WHERE GID = 3").Tables[0].Rows.Count);
                    Assert.Equal(2, DbHelperACE.Query("SELECT GID FROM GROUPS").Tables[0].Rows.Count);
                }
                finally
                {
                    program.Kill();
                }
            }
        }
    }
}
