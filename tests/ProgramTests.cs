using System;
using System.IO;
using Xunit;

namespace AsynchronousPrograming.Tests
{
    // One class, so that no two runs of the program write the same pages at once.
    public class ProgramTests
    {
        private static readonly string SourceDirectory =
            Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..");

        [Fact]
        public void Example01ProceduresRunWhileRunGoesOnAndTheResultIsPrinted()
        {
            string output = ProgramRun.Output();

            int started = output.IndexOf("ProcedureWithNoResultAsync has started...");
            int job = output.IndexOf("Performing some job in Run() method...");
            int finished = output.IndexOf("ProcedureWithNoResultAsync has finished.");
            Assert.True(started >= 0 && started < job && job < finished, output);
            Assert.Contains("The result is: 42", output);
        }

        [Fact]
        public void Example02CountsTheCharactersOfTheSampleFile()
        {
            string text = File.ReadAllText(Path.Combine(SourceDirectory, "SampleData", "LoremIpsum.txt"));

            Assert.Contains(string.Format("The result is: {0}", text.Length), ProgramRun.Output());
        }
    }
}
