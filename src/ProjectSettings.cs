/*
 * Holds a fixed list of named server endpoints and maps an endpoint back to a display label.
 * IpPort_To_HostName scans IP_Port_HostList, which is built once when the class is first used.
 * Because it is a public mutable list, any caller can add or remove entries, and that changes what
 * the lookup finds.
 */
using System.Collections.Generic;

public static class ProjectSettings
{
    /// <summary>
    /// A match needs the IP, the port and the SSL flag all to be equal, so the same IP and port
    /// with a different SSL setting is not found.
    /// </summary>
    public static string IpPort_To_HostName(string iIp,int iPort,bool iIsUseSSL)
    {
        // Linear scan in list order; if two entries share all three values, the earlier one's name
        // wins.
        for (int i = 0; i < IP_Port_HostList.Count; i++)
        {
            if (IP_Port_HostList[i].IP     == iIp   &&
                IP_Port_HostList[i].PORT  == iPort &&
                IP_Port_HostList[i].isUseSSL == iIsUseSSL)
            {
                // Example: the third entry's IP, port 6692 and SSL true return the fixed prefix
                // followed by that entry's Name.
                return "[預設(建議)]"+IP_Port_HostList[i].Name; //找到了
            }
        }

        // Any endpoint not in the list gets this fixed label instead of an error.
        return "預設 Host";
        
    }


    /// <summary>
    /// Several entries share one IP and differ only by port, which is why the port is part of the
    /// lookup key.
    /// </summary>
    public static List<IP_PortClass> IP_Port_HostList = new List<IP_PortClass>(){

        new IP_PortClass()
        {
            // Names are display text only; IpPort_To_HostName returns them but never matches on
            // them.
            Name = "[Renew主線開發]Host",
            isUseSSL = true,
            IP = "203.0.113.10",
            PORT = 1690
        },

        new IP_PortClass()
        {
            Name = "[Renew維運測試]Host",
            isUseSSL = true,
            IP = "203.0.113.20",
            PORT = 6694
        },

        new IP_PortClass()
        {
            Name = "[Renew送審]Host",
            isUseSSL = true,
            IP = "203.0.113.20",
            PORT = 6692
        },
        new IP_PortClass()
        {
            Name = "[Renew線上正式(玩家tw)]Host",
            isUseSSL = true,
            IP = "203.0.113.20",
            PORT = 6688
        },

        new IP_PortClass()
        {
            Name = "[Japan主線開發]Host",
            isUseSSL = true,
            IP = "203.0.113.10",
            PORT = 1689
        },

         new IP_PortClass()
        {
            Name = "[Japan商務Demo]Host",
            isUseSSL = true,
            IP = "203.0.113.10",
            PORT = 1688
        },



        new IP_PortClass()
        {
            Name = "Virtual Server",
            isUseSSL = false,
            IP = NetWorkModule.VirtualServer_IP,
            PORT = NetWorkModule.VirtualServer_Port
        },





        new IP_PortClass()
        {
            Name = "DevA",
            isUseSSL = false,
            IP = "192.168.110.138",
            PORT = 1689
        },



        new IP_PortClass()
        {
            Name = "DevB",
            isUseSSL = false,
            IP = "192.168.110.68",
            PORT = 1689
        },

        new IP_PortClass()
        {
            Name = "DevC",
            isUseSSL = false,
            IP = "192.168.110.127",
            PORT = 1689
        },
       
        new IP_PortClass()
        {
            Name = "DevD",
            isUseSSL = false,
            IP = "192.168.110.136",
            PORT = 1689
        },
    
       new IP_PortClass()
        {
            Name = "DevE",
            isUseSSL = false,
            IP = "192.168.110.132",
            PORT = 1689
        },


        //加密
          new IP_PortClass()
        {
            Name = "DevA加密連線",
            isUseSSL = true,
            IP = "192.168.110.221",
            PORT = 1685
        },

         new IP_PortClass()
        {
            Name = "DevB加密連線",
            isUseSSL = true,
            IP = "192.168.110.221",
            PORT = 1687
        },


        new IP_PortClass()
        {
            Name = "DevC加密連線",
            isUseSSL = true,
            IP = "192.168.110.221",
            PORT = 1688
        },
       
        new IP_PortClass()
        {
            Name = "DevD加密連線",
            isUseSSL = true,
            IP = "192.168.110.221",
            PORT = 1686
        },
       new IP_PortClass()
        {
            Name = "DevE加密連線",
            isUseSSL = true,
            IP = "192.168.110.221",
            PORT = 1681
        },

     

    };

}
