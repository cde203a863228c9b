/*
 * Each test copies the server into a fresh TempFolder, rewrites the port in its config, starts it
 * under mono and talks to it over loopback TCP. Server captures standard output through an event,
 * and WaitForLog polls that buffer. Ask opens a new connection per request and reads until the
 * server closes it. Because the usings are nested, Server is disposed, killing the process, before
 * the folder is deleted.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

namespace Solmetix.Tests
{
    /// <summary>
    /// Runs the built DataCardServer.exe, as a user starts it, from a folder of its own with its
    /// port set in its configuration file; its log goes to standard output.
    /// </summary>
    public class DataCardServerTests
    {
        /// <summary>
        /// Owns one running server process; disposing it stops the process so its folder can be
        /// removed.
        /// </summary>
        private sealed class Server : IDisposable
        {
            private readonly Process process;
            /// <summary>
            /// Written on the output event thread and read by WaitForLog, so both lock on it.
            /// </summary>
            private readonly StringBuilder output = new StringBuilder();

            public Server(TempFolder folder, int port, bool withPolicy)
            {
                string bin = AppDomain.CurrentDomain.BaseDirectory;
                foreach (string file in new[] { "DataCardServer.exe", "Solmetix.Logger.dll", "clientaccesspolicy.xml" })
                {
                    // With withPolicy false the policy file is left out, so the server starts
                    // without one.
                    if (withPolicy || file != "clientaccesspolicy.xml")
                    {
                        File.Copy(Path.Combine(bin, file), folder.Combine(file));
                    }
                }
                string config = File.ReadAllText(Path.Combine(bin, "DataCardServer.exe.config"));
                // Only the exact text <value>943</value> is replaced; written any other way, the
                // port would stay at the default 943.
                File.WriteAllText(folder.Combine("DataCardServer.exe.config"), config.Replace("<value>943</value>", "<value>" + port + "</value>"));

                // UseShellExecute must be false for RedirectStandardOutput. The working directory
                // is the folder whose policy file the tests edit and expect to be served.
                ProcessStartInfo start = new ProcessStartInfo("mono", "DataCardServer.exe")
                {
                    WorkingDirectory = folder.Path,
                    UseShellExecute = false,
                    RedirectStandardOutput = true
                };
                process = Process.Start(start);
                // Attached before BeginOutputReadLine so no line is missed; the null Data at end
                // of stream appends an empty line.
                process.OutputDataReceived += (sender, e) => { lock (output) { output.AppendLine(e.Data); } };
                process.BeginOutputReadLine();
                // Construction blocks until the start line appears, failing after 20 seconds. The
                // line may come before the port accepts connections, which is why Send retries.
                WaitForLog("Starting ClientAccessPolicyServer on port " + port);
            }

            public bool HasExited
            {
                get { return process.HasExited; }
            }

            /// <summary>
            /// Polls every 50 ms and returns the whole output once text appears; after 20 seconds
            /// Assert.Contains fails and shows the log. Earlier lines stay in the buffer, so a line
            /// logged before the call is still found.
            /// </summary>
            public string WaitForLog(string text)
            {
                Stopwatch watch = Stopwatch.StartNew();
                while (true)
                {
                    string log;
                    lock (output) { log = output.ToString(); }
                    if (log.Contains(text) || watch.Elapsed > TimeSpan.FromSeconds(20))
                    {
                        Assert.Contains(text, log);
                        return log;
                    }
                    Thread.Sleep(50);
                }
            }

            public void Dispose()
            {
                // Kill throws on a process that has already exited, so it is only called while one
                // runs. WaitForExit then holds until the files in the folder are free.
                if (!process.HasExited)
                {
                    process.Kill();
                }
                process.WaitForExit();
            }
        }

        /// <summary>
        /// Binding to port 0 makes the OS pick a free loopback port, which is read and then
        /// released for the server.
        /// </summary>
        private static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Connects once the server listens, and sends the request.
        /// </summary>
        private static TcpClient Send(int port, string request)
        {
            // Retries the connect every 100 ms while SocketException keeps coming, for up to 10
            // seconds. After that the filter is false and the exception reaches the test.
            Stopwatch watch = Stopwatch.StartNew();
            while (true)
            {
                try
                {
                    // The caller owns the returned client and must dispose it, as Ask does.
                    TcpClient client = new TcpClient("127.0.0.1", port);
                    byte[] bytes = Encoding.ASCII.GetBytes(request);
                    client.GetStream().Write(bytes, 0, bytes.Length);
                    return client;
                }
                catch (SocketException) when (watch.Elapsed < TimeSpan.FromSeconds(10))
                {
                    Thread.Sleep(100);
                }
            }
        }

        /// <summary>
        /// Sends the request and reads the reply until the server closes the connection.
        /// </summary>
        private static byte[] Ask(int port, string request)
        {
            using (TcpClient client = Send(port, request))
            using (MemoryStream reply = new MemoryStream())
            {
                // The 5 second timeout makes a server that never closes the connection fail the
                // test with an IOException instead of hanging.
                client.GetStream().ReadTimeout = 5000;
                // CopyTo returns only when the server closes the connection, so the reply is
                // complete.
                client.GetStream().CopyTo(reply);
                return reply.ToArray();
            }
        }

        [Fact]
        public void EachClientGetsThePolicyOrInvalidRequest()
        {
            using (TempFolder folder = new TempFolder())
            {
                int port = FreePort();
                using (Server server = new Server(folder, port, true))
                {
                    // Read from the folder the server runs in, so the first reply must match this
                    // file byte for byte.
                    byte[] policy = File.ReadAllBytes(folder.Combine("clientaccesspolicy.xml"));

                    Assert.Equal(policy, Ask(port, "<policy-file-request/>"));
                    // Any request other than the policy request gets the text Invalid request.
                    Assert.Equal("Invalid request", Encoding.ASCII.GetString(Ask(port, "<other-request/>")));

                    // The file is rewritten between requests and the next reply carries the new
                    // text, so it is read per request. A request with text before
                    // <policy-file-request/> is still served.
                    File.WriteAllText(folder.Combine("clientaccesspolicy.xml"), "<access-policy/>");
                    Assert.Equal("<access-policy/>", Encoding.ASCII.GetString(Ask(port, "GET <policy-file-request/>")));

                    // Checked after the replies, since WaitForLog also finds lines logged earlier.
                    server.WaitForLog("Got request for client access policy");
                    server.WaitForLog("Client access policy sent");
                }
            }
        }

        [Fact]
        public void AMissingPolicyFileIsLoggedAndLaterClientsAreStillServed()
        {
            using (TempFolder folder = new TempFolder())
            {
                int port = FreePort();
                using (Server server = new Server(folder, port, false))
                {
                    // With no policy file the server closes the connection without sending a byte.
                    Assert.Empty(Ask(port, "<policy-file-request/>"));
                    // The error line names the exception type, and the text after it includes the
                    // file name.
                    Assert.Contains("clientaccesspolicy.xml", server.WaitForLog("[ERROR] System.IO.FileNotFoundException ClientAccessPolicyServer: "));

                    // The next request is served once the file appears, so the failure did not
                    // stop the server.
                    File.WriteAllText(folder.Combine("clientaccesspolicy.xml"), "<access-policy/>");
                    Assert.Equal("<access-policy/>", Encoding.ASCII.GetString(Ask(port, "<policy-file-request/>")));
                }
            }
        }

        [Fact]
        public void StartOnAPortInUseIsLoggedAndDoesNotThrow()
        {
            using (TempFolder folder = new TempFolder())
            {
                // Holding a port on IPAddress.Any makes the server's own bind on that port fail.
                TcpListener taken = new TcpListener(IPAddress.Any, 0);
                taken.Start();
                try
                {
                    int port = ((IPEndPoint)taken.LocalEndpoint).Port;
                    using (Server server = new Server(folder, port, true))
                    {
                        server.WaitForLog("[ERROR] System.Net.Sockets.SocketException ClientAccessPolicyServer: ");
                        // Waits half a second after the error so that an exit following it would
                        // show in HasExited.
                        Thread.Sleep(500);
                        Assert.False(server.HasExited);
                    }
                }
                finally
                {
                    // In finally, so the port is released even when an assertion fails.
                    taken.Stop();
                }
            }
        }
    }
}
