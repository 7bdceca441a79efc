/*
 * Sends raw byte arrays as UDP datagrams to a single remote endpoint. Connect reports its result
 * synchronously through the callback, and a failed send calls the error callback given to Connect.
 */
using System;
using System.Net.Sockets;

/// <summary>
/// The log channel's socket: one UDP datagram per SendPacket to the address given to Connect.
/// </summary>
public class TeldatiaUdpClient
{
    UdpClient m_UdpClient;
    Action m_OnNetWorkError;
    bool m_isConnect;

    public string Ip { get; private set; }
    public int Port { get; private set; }

    public bool isConnect
    {
        get { return m_isConnect; }
    }

    public void Connect(string iIp, int iPort, Action<bool, string> iConnectResult_CallBack, Action iOnNetWorkError)
    {
        Ip = iIp;
        Port = iPort;
        m_OnNetWorkError = iOnNetWorkError;

        try
        {
            m_UdpClient = new UdpClient();
            // UDP Connect only fixes the default remote endpoint and sends nothing, so success
            // here does not mean the peer is reachable.
            m_UdpClient.Connect(iIp, iPort);
            m_isConnect = true;
        }
        catch (Exception e)
        {
            m_isConnect = false;
            // The callback runs on the caller's thread before Connect returns.
            iConnectResult_CallBack(false, e.Message);
            return;
        }

        iConnectResult_CallBack(true, "UDP Connect Success");
    }

    public void SendPacket(byte[] iData)
    {
        try
        {
            // If Connect failed, m_UdpClient may still be set, so a send can still reach this
            // line.
            m_UdpClient.Send(iData, iData.Length);
        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogError("UDP send failed: " + e.Message);
            // The error callback runs on whatever thread called SendPacket.
            m_OnNetWorkError();
        }
    }

    public void CloseSocket()
    {
        m_isConnect = false;
        if (m_UdpClient != null)
        {
            m_UdpClient.Close();
            // Setting the field to null lets CloseSocket run again without closing twice.
            m_UdpClient = null;
        }
    }
}
