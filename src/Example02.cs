/*
 * Reads a text file asynchronously and reports its character count, then downloads a fixed list of
 * pages concurrently into .html files. Run starts both tasks without awaiting them and blocks on
 * Console.ReadLine, so their progress messages interleave with Run's own output. Each async method
 * catches and prints its own exceptions, because no caller ever observes the returned tasks.
 * DownloadMultipleWebPagesAsync turns each URL into a started download task and waits for all of
 * them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Security;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace AsynchronousPrograming
{
    public static class Example02
    {
        private static readonly List<string> WebPagesToDownload = new List<string>
        {
            "http://www.google.com/",
            "http://msdn.microsoft.com/cs-cz/",
            "http://www.zive.cz/",
            "http://jizdnirady.idnes.cz/",
            "http://www.paypal.com",
            "http://www.seznam.cz/",
            "http://www.csfd.cz/",
            "http://www.youtube.com/",
            "http://www.idnes.cz/",
            "http://github.com",
            "http://graphsketch.com/",
            "http://uloz.to/",
            "http://en.wikipedia.org/wiki/Main_Page",
            "http://www.dailymotion.com/",
            "http://pctuning.tyden.cz/hardware",
            "http://auto.idnes.cz/",
            "http://mail.google.com",
            "http://www.netflix.com",
            "http://vimeo.com/",
            "http://www.hulu.com/",
            "http://www.twitch.tv/",
            "http://www.bbc.com/news",
            "http://edition.cnn.com/",
            "http://twitter.com/",
            "http://www.istockphoto.com/",
            "http://www.flickr.com/",
            "http://www.pexels.com/",
            "http://www.gettyimages.com/",
            "http://news.google.com/"
        };


        public static void Run()
        {
            GetNumberOfCharactersExample();
            Console.WriteLine("Performing some job in Run() method...");
            Console.ReadLine();

            DownloadMultipleWebPagesAsync(WebPagesToDownload);
            Console.WriteLine("\nHEY, there's still stuff going on in the Run() method!\n");
            Console.ReadLine();
        }

        private static async Task GetNumberOfCharactersExample()
        {
            // Nothing awaits this task, so a failed read is caught and shown here.
            try
            {
                int result = await GetNumberOfCharactersAsync();

                Console.WriteLine(string.Format("The result is: {0}", result) + Environment.NewLine +
                   "Press any key to continue with the demonstration...");
            }
            catch (Exception ex)
            {
                Console.WriteLine(string.Format("Counting the characters failed due to {0}", ex.Message) +
                   Environment.NewLine + "Press any key to continue with the demonstration...");
            }
        }

        private static async Task<int> GetNumberOfCharactersAsync()
        {
            Console.WriteLine("GetNumberOfCharactersAsync has started...");

            string content;
            // The path is resolved from the application base directory, two folders up; if the
            // file is missing, the constructor throws inside this async method, so the failure
            // surfaces at the await in GetNumberOfCharactersExample and is caught there.
            using (StreamReader reader = new StreamReader(AppDomain.CurrentDomain.BaseDirectory +
                @"..\..\SampleData\LoremIpsum.txt"))
            {
                content = await reader.ReadToEndAsync();
            }

            Console.WriteLine("GetNumberOfCharactersAsync has finished...");
            // Length counts UTF-16 code units of the decoded text, not bytes in the file.
            return content.Length;
        }

        #region Download web pages

        private static async Task DownloadWebPageAsync(string url)
        {
            // Any failure, such as an unreachable host or a missing WebPages folder, is caught and
            // printed here, so one failed page does not fault the task that Task.WhenAll awaits
            // and the other downloads still finish.
            try
            {
                // Disposable downloader - webClient will be automatically disposed.
                using (var webClient = new WebClient())
                {

                    // Show which page we are downloading
                    Console.WriteLine(string.Format("Begin to download page: {0}", url.Remove(0, 7)));

                    // Path of the file the page is saved to.
                    string downloadToFile = AppDomain.CurrentDomain.BaseDirectory +
                        @"..\..\WebPages\" + url.Remove(0, 7).Replace("/", "") + ".html";

                    // Let us download the page using the default network credentials.
                    webClient.Credentials = CredentialCache.DefaultNetworkCredentials;

                    // Downloading of web page is performed asynchronously now (DownloadFileTaskAsync method).
                    await webClient.DownloadFileTaskAsync(new Uri(url), downloadToFile);

                    // Let us show which page we have downloaded.
                    Console.WriteLine(string.Format("Succesfully downloaded: {0}", url.Remove(0, 7)));
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(string.Format("Download failed due to {0}", ex.Message));
            }
        }

        private static async Task DownloadMultipleWebPagesAsync(IEnumerable<string> urls)
        {
            // query has type IEnumerable<Task>
            var queryAsync = from url in urls
                             select DownloadWebPageAsync(url);

            // The LINQ query is deferred; Task.WhenAll enumerates it once, which calls
            // DownloadWebPageAsync for every URL and starts all downloads before any of them
            // completes.
            await Task.WhenAll(queryAsync);
        }
        #endregion
    }
}
