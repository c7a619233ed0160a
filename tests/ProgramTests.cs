/*
 * Runs the whole program and checks its printed output and the files it writes. Each test calls
 * ProgramRun.Output, sometimes after changing state first: moving the sample file, clearing
 * downloaded pages, or pointing http_proxy at a closed port. A moved file is restored in a finally
 * block.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace AsynchronousPrograming.Tests
{
    // One class, so that no two runs of the program write the same pages at once.
    public class ProgramTests
    {
        /// <summary>
        /// Two levels above the build output directory, where SampleData and WebPages are expected.
        /// </summary>
        private static readonly string SourceDirectory =
            Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..");

        private static readonly string SampleFile = Path.Combine(SourceDirectory, "SampleData", "LoremIpsum.txt");

        [Fact]
        public void Example01ProceduresRunWhileRunGoesOnAndTheResultIsPrinted()
        {
            string output = ProgramRun.Output();

            // IndexOf returns -1 for a missing line, so started >= 0 together with the chain of <
            // checks proves all three lines exist in that order.
            int started = output.IndexOf("ProcedureWithNoResultAsync has started...");
            int job = output.IndexOf("Performing some job in Run() method...");
            int finished = output.IndexOf("ProcedureWithNoResultAsync has finished.");
            Assert.True(started >= 0 && started < job && job < finished, output);
            Assert.Contains("The result is: 42", output);
        }

        [Fact]
        public void Example02CountsTheCharactersOfTheSampleFile()
        {
            string text = File.ReadAllText(SampleFile);

            // The expected count is the length of the text File.ReadAllText returns; for example,
            // a 1000-character file must print "The result is: 1000".
            Assert.Contains(string.Format("The result is: {0}", text.Length), ProgramRun.Output());
        }

        [Fact]
        public void Example02ReportsAMissingSampleFile()
        {
            // The finally block moves the file back even when the assertion fails, so other tests
            // still find the sample.
            File.Move(SampleFile, SampleFile + ".moved");
            try
            {
                Assert.Contains("Counting the characters failed due to", ProgramRun.Output());
            }
            finally
            {
                File.Move(SampleFile + ".moved", SampleFile);
            }
        }

        [Fact]
        public void Example02DownloadsEveryPageIntoItsOwnFile()
        {
            string webPages = Path.Combine(SourceDirectory, "WebPages");
            // Old pages are deleted first, so each file read below must have been written by this
            // run.
            foreach (string page in Directory.GetFiles(webPages, "*.html"))
            {
                File.Delete(page);
            }

            // Splitting on '\n' leaves any '\r' at the line end, and Trim removes it from the
            // address.
            string[] downloaded = ProgramRun.Output().Split('\n')
                .Where(line => line.StartsWith("Succesfully downloaded: "))
                .Select(line => line.Substring("Succesfully downloaded: ".Length).Trim())
                .ToArray();

            Assert.Equal(29, downloaded.Length);
            foreach (string address in downloaded)
            {
                // The file name is the address with every '/' removed plus ".html"; for example,
                // "host/path" is read from "hostpath.html" and must contain "host".
                string page = File.ReadAllText(Path.Combine(webPages, address.Replace("/", "") + ".html"));
                Assert.Contains(address.Split('/')[0], page);
            }
        }

        [Fact]
        public void Example02ReportsEveryFailedDownloadAndRunsToItsEnd()
        {
            // A port that was free a moment ago: nothing listens there.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            // Port 0 lets the system choose a free port, and stopping the listener leaves nothing
            // listening there.
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            string output = ProgramRun.Output(string.Format("http://127.0.0.1:{0}", port));

            // Every one of the 29 downloads must fail, yet the run must still print its final
            // message and exit before the timeout.
            Assert.Equal(29, output.Split('\n').Count(line => line.StartsWith("Download failed due to")));
            Assert.Contains("HEY, there's still stuff going on in the Run() method!", output);
            Assert.DoesNotContain(ProgramRun.NotExited, output);
        }
    }
}
