using System;
using System.Threading;

namespace DataCardServer
{
    static class Program
    {
        /// <summary>
        /// Serves the client access policy until the user ends the program with Ctrl+C, then stops
        /// the server.
        /// </summary>
        [STAThread]
        static void Main()
        {
            ClientAccessPolicyServer server = new ClientAccessPolicyServer();
            server.Start();
            using (ManualResetEvent ended = new ManualResetEvent(false))
            {
                Console.CancelKeyPress += delegate(object sender, ConsoleCancelEventArgs e)
                {
                    e.Cancel = true;
                    ended.Set();
                };
                ended.WaitOne();
            }
            server.Stop();
        }
    }
}
