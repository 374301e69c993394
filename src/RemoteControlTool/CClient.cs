/*
 * Keeps a TCP connection to the address and port in Program.ProgramSettings on a background
 * thread. That thread reads incoming bytes, decodes them as ASCII and raises OnServerDataRecieved
 * with the parsed text. The same loop detects a lost connection, closes the socket and reconnects,
 * updating ClientConnected, whose setter raises OnConnectedStateChanged. Connect must be called
 * first, because the reader thread creates the TcpClient that Send writes to; Dispose stops the
 * thread and closes the socket.
 */
using System;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace RemoteControlTool
{
    public class CClient
    {
        private bool _ClientConnected;
        /// <summary>
        /// Set after the first assignment, so that the first assignment raises the event even when
        /// it matches the default false.
        /// </summary>
        private bool _init;
        private Thread _serverThread;
        private TcpClient _tcpClient;

        public bool ClientConnected
        {
            get { return _ClientConnected; }
            set
            {
                // For example, the first set to false raises the event, a second false does
                // nothing, and a later true raises it again.
                if (!_init || value != _ClientConnected)
                {
                    _ClientConnected = value;
                    FireConnectedStateChanged(_ClientConnected);
                    _init = true;
                }
            }
        }

        public event EventHandler<EABCCSPSServerDataRecieveEventArgs> OnServerDataRecieved;
        public event EventHandler<EventArgs> OnConnectedStateChanged;

        public void Connect()
        {
            // Any earlier reader thread is aborted, so only one loop owns the client at a time.
            if (_serverThread != null)
            {
                _serverThread.Abort();
                _serverThread = null;
            }
            _serverThread = new Thread(Read)
                                {Name = "Seldetec RemoteControlTool Communication Server TCP"};
            _serverThread.Start();
        }

        public void Send(byte[] buffer)
        {
            // The configured suffix bytes follow every payload, so callers pass the message
            // without a terminator; this needs the client already created by the reader thread.
            _tcpClient.GetStream().Write(buffer, 0, buffer.Length);
            _tcpClient.GetStream().Write(Program.ProgramSettings.ControlSuffixSend, 0,
                                         Program.ProgramSettings.ControlSuffixSend.Length);
            _tcpClient.GetStream().Flush();
        }

        // ReSharper disable FunctionNeverReturns
        private void Read()
        {
            var encoder = new ASCIIEncoding();
            // A single read returns at most 4096 bytes, so a longer or split message arrives as
            // several events.
            var buffer = new byte[4096];
            while (true)
            {
                // Poll returning true means data is waiting or the peer closed; only with nothing
                // waiting is that case treated as disconnected and triggers a reconnect.
                if (_tcpClient != null 
                    && _tcpClient.Client != null 
                    && !(_tcpClient.Client.Poll(0, SelectMode.SelectRead) && _tcpClient.Client.Available == 0))
                {
                    var state = _tcpClient.Connected;
                    if (state == false)
                    {
                        ClientConnected = false;
                    }
                    else
                    {
                        try
                        {
                            ClientConnected = true;
                            // Read returns 0 when the peer closes the connection; no event is
                            // raised then, and the next Poll check sees the closed socket.
                            int bytesRead = _tcpClient.GetStream().Read(buffer, 0, 4096); //blocking
                            string receivedData = encoder.GetString(buffer, 0, bytesRead);

                            if (bytesRead > 0)
                            {
                                FireServerDataRecieved(receivedData);
                            }
                        }
                            // ReSharper disable EmptyGeneralCatchClause
                        catch
                        {
                            // Any read failure marks the client disconnected, so the block below
                            // reconnects.
                            ClientConnected = false;
                        }
                        // ReSharper restore EmptyGeneralCatchClause
                    }
                }
                else
                {
                    ClientConnected = false;
                }

                // Reconnecting replaces the client with a new instance, and connection errors are
                // swallowed so the next iteration retries. After a successful connect,
                // ClientConnected stays false until the next pass checks the socket.
                if (!ClientConnected)
                {
                    try
                    {
                        if (_tcpClient != null)
                        {
                            _tcpClient.Close();
                        }
                        _tcpClient = new TcpClient();
                        _tcpClient.Connect(Program.ProgramSettings.RemoteNetworkAddress,
                                           Program.ProgramSettings.Port);
                    }
                    catch (SocketException)
                    {
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }
        // ReSharper restore FunctionNeverReturns

        public void Dispose()
        {
            // Exceptions raised during shutdown are swallowed.
            try
            {
                if (_tcpClient != null)
                {
                    ClientConnected = false;
                    // The reader thread is aborted only when a client exists, so calling this
                    // before any connection attempt leaves it running. It is aborted before the
                    // socket is closed, so that it cannot reconnect in between.
                    if (_serverThread != null)
                    {
                        _serverThread.Abort();
                        _serverThread = null;
                    }
                    // The stream and socket are closed explicitly only while still connected;
                    // TcpClient.Close runs either way.
                    if (_tcpClient.Client.Connected)
                    {
                        _tcpClient.GetStream().Close();
                        _tcpClient.Client.Close();
                        _tcpClient.Client.Dispose();
                    }
                    _tcpClient.Close();
                    _tcpClient = null;
                }
            }
                // ReSharper disable EmptyGeneralCatchClause
            catch (Exception)
            {
            }
            // ReSharper restore EmptyGeneralCatchClause
        }

        protected void FireServerDataRecieved(string receivedData)
        {
            // Copying the delegate first means an unsubscribe between the null check and the call
            // cannot cause a null invocation.
            var h = OnServerDataRecieved;

            if (h != null)
            {
                // Handlers run on the reader thread, so UI handlers must marshal the call to the
                // UI thread.
                var d = new EABCCSPSServerDataRecieveEventArgs(receivedData);
                h(this, d);
            }
        }

        protected void FireConnectedStateChanged(bool connectedState)
        {
            var h = OnConnectedStateChanged;
            if (h != null)
            {
                // Handlers get null event args and must read ClientConnected to learn the new
                // state.
                h(this, null);
            }
        }
    }
}
