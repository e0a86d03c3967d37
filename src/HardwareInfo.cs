using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using System.Management;

public static class HardwareInfo
{
    /// <summary>
    /// Returns the address of the first IP-enabled adapter WMI enumerates, or null when there is
    /// none. The order follows WMI.
    /// </summary>
    public static string GetMacAddress()
    {
        ManagementObjectSearcher m_ManagementObjectSearcher = new ManagementObjectSearcher("SELECT * FROM Win32_NetworkAdapterConfiguration WHERE IPEnabled = 'TRUE'");
        ManagementObjectCollection m_ManagementObjectCollection = m_ManagementObjectSearcher.Get();
        foreach (ManagementObject m_ManagementObject in m_ManagementObjectCollection)
        {
            return m_ManagementObject["MACAddress"].ToString();
        }

        return null;
    }

    /// <summary>
    /// Identifies this machine's graphics adapter, to bind the licence file to it: the PNP device
    /// id of the first video controller WMI enumerates. Where WMI is not implemented (Mono), the
    /// machine name stands in for it, so the value is the same at every start.
    /// </summary>
    public static string GetGpuId()
    {
        try
        {
            ManagementObjectSearcher m_ManagementObjectSearcher = new ManagementObjectSearcher("SELECT PNPDeviceID FROM Win32_VideoController");
            foreach (ManagementObject m_ManagementObject in m_ManagementObjectSearcher.Get())
            {
                return m_ManagementObject["PNPDeviceID"].ToString();
            }
        }
        catch (System.NotImplementedException)
        {
        }
        return System.Environment.MachineName;
    }
}
