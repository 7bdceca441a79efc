/*
 * Serializable endpoint entry holding a display name, IP, port (-1 when unset) and SSL flag.
 */
using System;

[Serializable]
public class IP_PortClass
{
    public string Name = string.Empty;
    public string IP = string.Empty;
    public int PORT = -1;
    public bool isUseSSL = false;
}
