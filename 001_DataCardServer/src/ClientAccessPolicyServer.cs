/*
 * Serves a policy file over TCP to clients that ask for it. Start binds the shared socket to the
 * configured port and runs a background worker that handles one connection at a time. Each
 * connection gets the bytes of clientaccesspolicy.xml from the startup folder if its request
 * contains the policy tag, and otherwise the text "Invalid request". Stop clears the running flag
 * and closes the listening socket, which ends the worker's loop.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;
using System.IO;
using Solmetix.Logger;

namespace DataCardServer
{
    class ClientAccessPolicyServer
    {
        private BackgroundWorker bw;
        private Socket sock;
        /// <summary>
        /// Read by the worker at the top of each loop pass and set only by Start and Stop.
        /// </summary>
        private bool running=false;


        public ClientAccessPolicyServer()
        {
            try
            {
                sock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                bw = new BackgroundWorker();
                bw.DoWork += new DoWorkEventHandler(bw_DoWork);
                bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
            }
            catch (Exception ex)
            {
                Log.LogError(ex.Message, ex, ex.GetType());
                MessageBox.Show(null, ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        

        /// <summary>
        /// Exceptions that bw_DoWork does not catch end its loop and arrive here as e.Error.
        /// </summary>
        void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                Log.LogInfo("ClientAccessPolicyServer WorkerCompleted successfully");
            }
            else
            {
                Log.LogWarn(string.Format("ClientAccessPolicyServer WorkerCompleted error: {0}", e.Error.Message), e.Error.GetType());
            }
        }

        void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            // The buffer is reused for every connection. Only the bytes from one Receive call are
            // checked, so a request longer than 1024 bytes is cut at that length.
            byte[] data = new byte[1024];

            while (running)
            {
                Socket s = null;
                try
                {
                    s=sock.Accept();
                    int received = s.Receive(data);
                    
                    // This is the default reply, sent whenever the policy tag is not found.
                    byte[] response = Encoding.ASCII.GetBytes("Invalid request");
                    
                    string policyRequest = System.Text.Encoding.ASCII.GetString(data, 0, received);

                    // Contains accepts the tag anywhere in the received text, so surrounding bytes
                    // do not matter.
                    if (policyRequest.Contains("<policy-file-request/>"))
                    {
                        Log.LogInfo("Got request for client access policy");
                        string path = Path.Combine(Application.StartupPath, "clientaccesspolicy.xml");
                        // Read on every request, so edits to the file apply without a restart; a
                        // missing or unreadable file is logged below and the client gets no reply.
                        response = System.IO.File.ReadAllBytes(path);
                    }

                    s.Send(response, 0, response.Length, SocketFlags.None);
                    Log.LogInfo("Client access policy sent");
                    s.Shutdown(SocketShutdown.Both);
                    s.Close();
                }
                catch (SocketException socketException)
                {
                    // Closing the listening socket during a blocked Accept raises an Interrupted
                    // error, so a normal Stop is not logged as a failure.
                    if (socketException.SocketErrorCode != SocketError.Interrupted)
                    {
                        Log.LogError(string.Format("ClientAccessPolicyServer: {0}", socketException.SocketErrorCode), socketException.GetType());
                    }
                }
                catch (Exception fileException) when (fileException is IOException || fileException is UnauthorizedAccessException)
                {
                    Log.LogError(string.Format("ClientAccessPolicyServer: {0}", fileException.Message), fileException.GetType());
                }
                finally
                {
                    // Closes the client's socket on the error paths too; Close after Close does
                    // nothing.
                    if (s != null)
                        s.Close();
                }
            }
        }


        /// <summary>
        /// running must be true before RunWorkerAsync, or the worker's loop would exit at once.
        /// </summary>
        public void Start()
        {
            running=true;
            Log.LogInfo(string.Format("Starting ClientAccessPolicyServer on port {0}",Properties.Settings.Default.ClientAccessPolicyPort));
            try
            {
                sock.Bind(new IPEndPoint(IPAddress.Any, Properties.Settings.Default.ClientAccessPolicyPort));
                // Up to 10 connections can wait in the queue while the worker is serving another
                // client.
                sock.Listen(10);
                bw.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                Log.LogError(string.Format("ClientAccessPolicyServer: {0}", ex.Message), ex.GetType());
            }
        }

        /// <summary>
        /// The worker may finish the connection it is serving before it sees the cleared flag.
        /// </summary>
        public void Stop()
        {
            running=false;
            Log.LogInfo("ClientAccessPolicyServer Stop requested");
            sock.Close();
        }
    }
}
