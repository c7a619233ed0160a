/*
 * Runs both demonstrations in turn; each pauses twice for console input.
 */
namespace AsynchronousPrograming
{
    internal class Program
    {
        private static void Main(string[] args)
        {
            Example01.Run();

            Example02.Run();
        }
    }
}
