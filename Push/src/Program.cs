/*
 * Starts a thread that, every five minutes, requests the work-order SMS overtime path on the
 * configured push server and ignores the reply and any error. Main only prints the server and
 * starts that thread.
 */
using System;
using System.Text;
using System.Threading;

namespace Push
{
    class Program
    {
        // The push server's address, from the PushServer setting in Push.exe.config.
        static string server = System.Configuration.ConfigurationManager.AppSettings["PushServer"];

        static void Main(string[] args)
        {
            Console.OutputEncoding = System.Text.Encoding.UTF8;
            Environment.SetEnvironmentVariable("needDetails", "true");
            Console.WriteLine("Hello Push!");

            Console.WriteLine(server);
            // A new Thread is a foreground thread by default, so the process keeps running in this
            // endless loop after Main returns.
            Thread thread = new Thread(PollSmsOverTime);
            thread.Start();
        }

        private static void PollSmsOverTime()
        {
            while (true)
            {
                // 300000 ms is five minutes; sleeping first delays the first request by that long.
                Thread.Sleep(300000);
                System.Net.WebClient webClient = new System.Net.WebClient();
                webClient.Encoding = System.Text.Encoding.UTF8;
                try
                {
                    string url = server + "/WorkOrder/SmsOverTime";
                    // The response text is discarded, and the empty catch lets the loop continue
                    // after a failed request.
                    webClient.DownloadString(url);

                }
                catch
                {
                }
                finally
                {
                    webClient.Dispose();
                }
            }
        }
        PushTime time = new PushTime();
        public class PushTime
        {
            public DateTime time;
            public int morning;
            public int Afternoon;
        }

    }

}
