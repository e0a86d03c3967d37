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
}
