/*
 * Shows fire-and-forget async calls: Run starts each async method without awaiting it, prints its
 * own message, and then blocks on Console.ReadLine so the delayed continuation can write to the
 * console while Run waits. The first method returns no result, and the second awaits an int
 * produced after a two-second delay and prints it.
 */
using System;
using System.Net.NetworkInformation;
using System.Threading.Tasks;

namespace AsynchronousPrograming
{
    public static class Example01
    {
        public static void Run()
        {
            // The returned Task is discarded, so Run continues as soon as the method reaches its
            // first await, after its "started" line.
            ProcedureWithNoResultAsync();
            Console.WriteLine("Performing some job in Run() method...");
            Console.ReadLine();

            ProcedureWithResultExampleAsync();
            Console.WriteLine("Again, performing some job in Run() method...");
            Console.ReadLine();
        }

        private static async Task ProcedureWithNoResultAsync()
        {
            Console.WriteLine("ProcedureWithNoResultAsync has started...");

            await Task.Delay(1000);

            Console.WriteLine("ProcedureWithNoResultAsync has finished." + Environment.NewLine +
                "Press any key to continue with the demonstration...");
            
        }

        private static async Task ProcedureWithResultExampleAsync()
        {
            // You need to use await as it means we want to wait for the result.

            
            int result = await ProcedureWithResultAsync();
            

            Console.WriteLine(string.Format("The result is: {0}", result) + Environment.NewLine +
                "Press any key to continue with the demonstration...");
        }

        private static async Task<int> ProcedureWithResultAsync()
        {
            Console.WriteLine("ProcedureWithResultAsync has started...");

            await Task.Delay(2000);

            Console.WriteLine("ProcedureWithResultAsync has finished...");
            return 42;
        }
    }
}
