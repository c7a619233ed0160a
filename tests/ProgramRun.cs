/*
 * Runs Program.exe from the test output directory under mono, with standard input and output
 * redirected, and returns everything it printed. A background task reads the output line by line
 * and answers each prompt with an empty line. It also counts download report lines and sends one
 * more Enter after the 29th. If the process has not exited after 60 seconds, it is killed and
 * NotExited is appended to the output.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading.Tasks;

namespace AsynchronousPrograming.Tests
{
    /// <summary>
    /// Runs the built Program.exe under mono as a user does, pressing Enter at each prompt.
    /// </summary>
    internal static class ProgramRun
    {
        /// <summary>
        /// Tests assert that this text is absent to show the program finished on its own.
        /// </summary>
        public const string NotExited = "Program.exe did not exit within 60 s and was ended.";

        public static string Output(string httpProxy = null)
        {
            var startInfo = new ProcessStartInfo("mono",
                Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Program.exe"))
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            };
            // http_proxy is set for the child process only when a proxy is given; otherwise it
            // inherits the test's environment.
            if (httpProxy != null)
            {
                startInfo.EnvironmentVariables["http_proxy"] = httpProxy;
            }

            var output = new StringBuilder();
            using (Process program = Process.Start(startInfo))
            {
                // Reading runs alongside WaitForExit so that prompts are answered while the main
                // thread waits; without it the program would block at its first prompt.
                Task reading = Task.Run(() =>
                {
                    int pages = 0;
                    string line;
                    while ((line = program.StandardOutput.ReadLine()) != null)
                    {
                        output.AppendLine(line);
                        // Enter at each prompt, and once all 29 downloads have reported.
                        if (line.StartsWith("Press any key") ||
                            ((line.StartsWith("Succesfully downloaded") ||
                              line.StartsWith("Download failed due to")) && ++pages == 29))
                        {
                            program.StandardInput.WriteLine();
                        }
                    }
                });
                if (!program.WaitForExit(60000))
                {
                    program.Kill();
                    output.AppendLine(NotExited);
                }
                // ReadLine returns null at end of stream, after exit or kill, so this wait ensures
                // the builder holds all output before ToString.
                reading.Wait();
            }
            return output.ToString();
        }
    }
}
