using Xunit;

namespace AsynchronousPrograming.Tests
{
    public class Example01Tests
    {
        [Fact]
        public void ProceduresRunWhileRunGoesOnAndTheResultIsPrinted()
        {
            string output = ProgramRun.Output();

            int started = output.IndexOf("ProcedureWithNoResultAsync has started...");
            int job = output.IndexOf("Performing some job in Run() method...");
            int finished = output.IndexOf("ProcedureWithNoResultAsync has finished.");
            Assert.True(started >= 0 && started < job && job < finished, output);
            Assert.Contains("The result is: 42", output);
        }
    }
}
