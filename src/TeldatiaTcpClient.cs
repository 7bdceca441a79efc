/*
 * Frames, sends and receives game packets over TCP, with optional SSL. Connect starts the
 * dispatcher coroutine, then a background thread that connects and loops on ReadPacket. The thread
 * never calls game code directly: it queues each result through Post, and DispatchToMainThread
 * runs the queue on the main thread. The two threads share the volatile flags. CloseSocket clears
 * m_isConnect and closes the client, which ends the read loop. The thread sets m_isThreadEnd last,
 * so the coroutine stops only after the queue is empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Security;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using com.teldatia.game.protobuf;
using Newtonsoft.Json;

/// <summary>
/// The game connection's socket. Each RootPacket travels as a 4-byte big-endian length followed by
/// that many bytes of UTF-8 JSON. Connecting and reading run on a background thread; the connect
/// result, every received packet and a lost connection are handed to their callbacks on the main
/// thread, by a coroutine that empties the queue every frame.
/// </summary>
public class TeldatiaTcpClient
{
    /// <summary>
    /// Null members are left out of the JSON body instead of being written as null.
    /// </summary>
    static readonly JsonSerializerSettings m_JsonSettings = new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore };

    readonly bool m_isUseSSL;
    TcpClient m_TcpClient;
    Stream m_Stream;
    readonly object m_SendLock = new object();

    readonly Queue<Action> m_MainThreadActions = new Queue<Action>();
    /// <summary>
    /// These flags are written on one thread and read on the other, so they are volatile.
    /// </summary>
    volatile bool m_isConnect;
    volatile bool m_isClosed;
    volatile bool m_isThreadEnd;
    /// <summary>
    /// This starts as true, so a dropped connection reports an error unless CloseSocket(false)
    /// turns it off.
    /// </summary>
    volatile bool m_isNotifyError = true;

    Action<RootPacket> m_OnReceive;
    Action m_OnNetWorkError;

    public string Ip { get; private set; }
    public int Port { get; private set; }

    /// <summary>
    /// The packet given to the latest SendPacket, kept so that it can be sent again.
    /// </summary>
    public RootPacket LastedSendPacketObj { get; private set; }

    public TeldatiaTcpClient(bool iIsUseSSL)
    {
        m_isUseSSL = iIsUseSSL;
    }

    public bool isConnect
    {
        get { return m_isConnect; }
    }

    public void Connect(string iIp, int iPort, Action<bool, string> iConnectResult_CallBack, Action<RootPacket> iOnReceive, Action iOnNetWorkError)
    {
        Ip = iIp;
        Port = iPort;
        m_OnReceive = iOnReceive;
        m_OnNetWorkError = iOnNetWorkError;

        // The dispatcher starts before the thread, so nothing the thread posts is missed. Each
        // Connect call starts a new dispatcher.
        TeldatiaThread.Start(DispatchToMainThread());

        Thread _thread = new Thread(() => ConnectAndReceive(iConnectResult_CallBack));
        _thread.IsBackground = true;
        _thread.Start();
    }

    void ConnectAndReceive(Action<bool, string> iConnectResult_CallBack)
    {
        try
        {
            m_TcpClient = new TcpClient();
            m_TcpClient.NoDelay = true;
            // This call blocks, which is why it runs on the background thread.
            m_TcpClient.Connect(Ip, Port);

            Stream _stream = m_TcpClient.GetStream();
            if (m_isUseSSL)
            {
                SslStream _sslStream = new SslStream(_stream, false);
                // Ip is used as the server name during the TLS handshake.
                _sslStream.AuthenticateAsClient(Ip);
                _stream = _sslStream;
            }

            m_Stream = _stream;
            // If CloseSocket ran while the connect was in progress, the connection counts as
            // failed and the callback reports "Socket closed".
            m_isConnect = !m_isClosed;
        }
        catch (Exception e)
        {
            Post(() => iConnectResult_CallBack(false, e.Message));
            // The error callback is skipped on this path because the connection was never made.
            m_isThreadEnd = true;
            return;
        }

        Post(() => iConnectResult_CallBack(m_isConnect, m_isConnect ? "Connect Success" : "Socket closed"));

        try
        {
            while (m_isConnect)
            {
                // A new local is created on each pass, so each queued lambda delivers its own
                // packet.
                RootPacket _rootPacket = ReadPacket(m_Stream);
                Post(() => m_OnReceive(_rootPacket));
            }
        }
        catch (Exception e)
        {
            // Every exit from the loop comes through here or through a cleared m_isConnect. A
            // closed stream, a bad length or bad JSON all throw.
            UnityEngine.Debug.Log("TCP receive ended: " + e.Message);
        }

        m_isConnect = false;
        if (m_isNotifyError)
        {
            Post(() => m_OnNetWorkError());
        }

        // This is set after the last Post, so the dispatcher sees it only when all posts are
        // already queued.
        m_isThreadEnd = true;
    }

    public void SendPacket(RootPacket iRootPacket)
    {
        LastedSendPacketObj = iRootPacket;

        byte[] _body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(iRootPacket, m_JsonSettings));
        // The length is written big-endian. For example, a body of 300 bytes gives the prefix 00
        // 00 01 2C.
        byte[] _length = BitConverter.GetBytes(System.Net.IPAddress.HostToNetworkOrder(_body.Length));

        try
        {
            // The lock keeps two senders from interleaving their length and body bytes.
            lock (m_SendLock)
            {
                m_Stream.Write(_length, 0, _length.Length);
                m_Stream.Write(_body, 0, _body.Length);
                m_Stream.Flush();
            }
        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogError("TCP send failed: " + e.Message);
            // A failed send closes the socket with notification, so the receive thread's exit then
            // reports the network error.
            CloseSocket(true);
        }
    }

    /// <summary>
    /// Closes the socket. With iNotifyError the error callback follows on the main thread, as for
    /// any lost connection; without it the close is silent.
    /// </summary>
    public void CloseSocket(bool iNotifyError)
    {
        // The notify flag is set before closing, because closing makes the receive thread fail and
        // read this flag.
        m_isNotifyError = iNotifyError;
        m_isClosed = true;
        m_isConnect = false;

        if (m_TcpClient != null)
        {
            // Closing the client unblocks the pending Read on the receive thread.
            m_TcpClient.Close();
        }
    }

    static RootPacket ReadPacket(Stream iStream)
    {
        byte[] _length = ReadExactly(iStream, 4);
        int _bodyLength = System.Net.IPAddress.NetworkToHostOrder(BitConverter.ToInt32(_length, 0));
        // A zero or negative length throws, which ends the receive loop like a lost connection.
        if (_bodyLength <= 0)
        {
            throw new IOException("封包長度錯誤：" + _bodyLength);
        }

        byte[] _body = ReadExactly(iStream, _bodyLength);
        return JsonConvert.DeserializeObject<RootPacket>(Encoding.UTF8.GetString(_body));
    }

    static byte[] ReadExactly(Stream iStream, int iCount)
    {
        byte[] _buffer = new byte[iCount];
        int _read = 0;
        while (_read < iCount)
        {
            // Read may return fewer bytes than requested, so the loop keeps reading until all
            // iCount bytes have arrived.
            int _n = iStream.Read(_buffer, _read, iCount - _read);
            if (_n <= 0)
            {
                throw new IOException("Socket closed by server");
            }

            _read += _n;
        }

        return _buffer;
    }

    void Post(Action iAction)
    {
        // The queue is shared between the background thread, which adds to it, and the main
        // thread, which takes from it.
        lock (m_MainThreadActions)
        {
            m_MainThreadActions.Enqueue(iAction);
        }
    }

    IEnumerator DispatchToMainThread()
    {
        while (true)
        {
            // The end flag is read before draining. If it is already true, every post is in the
            // queue, so one full drain is enough before stopping.
            bool _isThreadEnd = m_isThreadEnd;

            while (true)
            {
                Action _action;
                lock (m_MainThreadActions)
                {
                    if (m_MainThreadActions.Count == 0)
                    {
                        break;
                    }

                    _action = m_MainThreadActions.Dequeue();
                }

                // The action runs outside the lock, so a slow callback never blocks the receive
                // thread's Post.
                _action();
            }

            // Everything the thread posted before it ended has been handed on.
            if (_isThreadEnd)
            {
                yield break;
            }

            yield return null;
        }
    }
}
