using System;
using System.Diagnostics.CodeAnalysis;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using RallaRex.View.Interfaces;
using RallaRex.View.Interfaces.Enums;
using ReactiveUI;
using Serilog;

namespace RallaRex.View.Infrastructure
{
    /// <inheritdoc />
    [SuppressMessage("ReSharper", "MemberCanBeMadeStatic.Local")]
    public class AsyncSocketService : ReactiveObject, IAsyncSocket, IDisposable
    {
        #region Fields

        /// <summary>
        /// The logger
        /// </summary>
        private readonly ILogger _logger;

        /// <summary>
        /// The socket
        /// </summary>
        private Socket _socket;

        /// <summary>
        /// The response.
        /// </summary>
        private string _response;

        /// <summary>
        /// The state
        /// </summary>
        private AsyncSocketState _state;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="AsyncSocketService"/> class.
        /// </summary>
        /// <param name="logger">The logger.</param>
        /// <exception cref="System.ArgumentNullException">logger</exception>
        /// <exception cref="ArgumentNullException">logger</exception>
        public AsyncSocketService(ILogger logger)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            ResponseObservable = this.WhenAnyValue(x => x.Response);
            StateObservable = this.WhenAnyValue(x => x.State);
        }

        #endregion

        #region IAsyncSocket members

        /// <summary>
        /// The TCP keep alive structure.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        private struct TcpKeepAlive
        {
            [FieldOffset(0)]
            private unsafe fixed byte Bytes[12];

            [FieldOffset(0)]
            private uint Enabled;

            [FieldOffset(4)]
            private uint KeepAliveTime;

            [FieldOffset(8)]
            private uint KeepAliveInterval;

            [SuppressMessage("ReSharper", "LoopVariableIsNeverChanged")]
            private unsafe byte[] ToArray()
            {
                unsafe
                {
                    fixed (byte* bytes = this.Bytes)
                    {
                        System.IntPtr ptr = new System.IntPtr(bytes);
                        byte[] buffer = new byte[12];
                        System.Runtime.InteropServices.Marshal.Copy(ptr, buffer, 0, buffer.Length);
                        return buffer;
                    }
                }
            }

            public static void SetKeepAlive(Socket socket, bool enabled, int keepAliveSeconds, int keepAliveIntervalSeconds)
            {
                TcpKeepAlive tcp = default(TcpKeepAlive);
                tcp.Enabled = Convert.ToUInt32(enabled);
                tcp.KeepAliveTime = (uint)(keepAliveSeconds * 1000);
                tcp.KeepAliveInterval = (uint)(keepAliveIntervalSeconds * 1000);

                socket.IOControl(IOControlCode.KeepAliveValues, tcp.ToArray(), null);
            }
        }

        /// <summary>
        /// Start the socket.
        /// </summary>
        /// <param name="remoteIpAddress">The remote ip address.</param>
        /// <param name="port">The port.</param>
        public void StartSocket(string remoteIpAddress, int port, int keepAliveSeconds = 30, int keepAliveIntervalSeconds = 5)
        {
            try
            {
                StopSocket();

                IPAddress ipAddress = IPAddress.Parse(remoteIpAddress);
                IPEndPoint remoteEp = new IPEndPoint(ipAddress, port);

                _socket = new Socket(ipAddress.AddressFamily, SocketType.Stream, ProtocolType.Tcp);

                TcpKeepAlive.SetKeepAlive(_socket, true, keepAliveSeconds, keepAliveIntervalSeconds);

                _logger.Information("Connecting to socket.");

                State = AsyncSocketState.Connecting;
                _socket.BeginConnect(remoteEp, ConnectCallback, _socket);
            }
            catch (Exception e)
            {
                _logger.Error(e, "Error starting socket.");

                StopSocket();
            }
        }

        /// <summary>
        /// Stop the socket.
        /// </summary>
        public void StopSocket()
        {
            if (_socket == null)
            {
                return;
            }

            _logger.Information("Stopping socket.");

            State = AsyncSocketState.Stopping;
            try
            {
                _socket?.Shutdown(SocketShutdown.Both);
                _socket?.Close();
                _socket = null;
            }
            catch
            {
                // ignored
            }

            State = AsyncSocketState.Stopped;
        }

        /// <summary>
        /// Completes the socket connection.
        /// </summary>
        /// <param name="ar">The ar.</param>
        private void ConnectCallback(IAsyncResult ar)
        {
            try
            {
                // Retrieve the socket from last connection
                Socket client = (Socket) ar.AsyncState;

                // Complete connection.
                client.EndConnect(ar);

                _logger.Information("Socket connected to {0}.", client.RemoteEndPoint);

                State = AsyncSocketState.Connected;

                Receive(client);
            }
            catch (Exception e)
            {
                _logger.Error(e, "Error establishing connection.");

                if (ar.AsyncState == _socket)
                {
                    StopSocket();
                }
            }
        }

        /// <summary>
        /// Sockets the receive.
        /// </summary>
        /// <param name="socket">The socket.</param>
        private void Receive(Socket socket)
        {
            try
            {
                AsyncStateObject so = new AsyncStateObject { WorkSocket = socket };

                // Start listening for messages
                socket.BeginReceive(so.Buffer, 0, AsyncStateObject.BufferSize, SocketFlags.None,
                    ReceiveCallback, so);
            }
            catch (Exception e)
            {
                _logger.Error(e, "Error establishing receive.");

                StopSocket();
            }
        }

        /// <summary>
        /// Sockets the receive callback.
        /// </summary>
        /// <param name="ar">The ar.</param>
        private void ReceiveCallback(IAsyncResult ar)
        {
            try
            {
                // Get the asynchronous socket state.
                AsyncStateObject so = (AsyncStateObject)ar.AsyncState;

                // Get the socket that handles the client request.
                Socket socket = so.WorkSocket;

                // Read data from the client socket.
                int read = socket.EndReceive(ar);

                // Zero bytes means the peer closed the connection.
                if (read == 0)
                {
                    _logger.Warning("Socket has disconnected.");

                    if (socket == _socket)
                    {
                        StopSocket();
                    }

                    return;
                }

                Response = System.Text.Encoding.ASCII.GetString(so.Buffer, 0, read);

                // Start listening for messages
                socket.BeginReceive(so.Buffer, 0, AsyncStateObject.BufferSize, SocketFlags.None,
                    ReceiveCallback, so);
            }
            catch (ObjectDisposedException)
            {
                _logger.Warning("Socket has disconnected.");

                if (((AsyncStateObject)ar.AsyncState).WorkSocket == _socket)
                {
                    StopSocket();
                }
            }
            catch (SocketException)
            {
                _logger.Warning("Socket has disconnected.");

                if (((AsyncStateObject)ar.AsyncState).WorkSocket == _socket)
                {
                    StopSocket();
                }
            }
            catch (Exception e)
            {
                _logger.Error(e, "Error receiving response.");

                if (((AsyncStateObject)ar.AsyncState).WorkSocket == _socket)
                {
                    StopSocket();
                }
            }
        }


        /// <summary>
        /// The asynchronous state object.
        /// </summary>
        private class AsyncStateObject
        {
            public Socket WorkSocket;

            /// <summary>
            /// The size of receive buffer.
            /// </summary>
            public const int BufferSize = 256;

            /// <summary>
            /// The receive buffer.
            /// </summary>
            public readonly byte[] Buffer = new byte[BufferSize];
        }

        /// <summary>
        /// Gets the response observable.
        /// </summary>
        /// <value>
        /// The response.
        /// </value>
        public IObservable<string> ResponseObservable { get; }

        /// <summary>
        /// Gets or sets the response.
        /// </summary>
        /// <value>
        /// The response.
        /// </value>
        public string Response
        {
            get => _response;
            set
            {
                _response = value;
                this.RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Gets the state observable.
        /// </summary>
        /// <value>
        /// The state.
        /// </value>
        public IObservable<AsyncSocketState> StateObservable { get; }

        /// <summary>
        /// Gets or sets the state.
        /// </summary>
        /// <value>
        /// The state.
        /// </value>
        public AsyncSocketState State
        {
            get => _state;
            set => this.RaiseAndSetIfChanged(ref _state, value);
        }
        #endregion

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        public void Dispose()
        {
            StopSocket();
        }
    }
}
