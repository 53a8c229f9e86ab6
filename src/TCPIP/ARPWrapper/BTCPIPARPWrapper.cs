/*
 * Looks up the MAC address of an IPv4 address in the system's ARP table: /proc/net/arp where the
 * system has it, else the SendARP function of Windows.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;

namespace Binder.TCPIP.ARPWrapper
{
    public class BTCPIPARPWrapper
    {
        private const string strPathARPTable = "/proc/net/arp";

        [DllImport("iphlpapi.dll", ExactSpelling = true)]
        private static extern int SendARP(uint ui32DestIP, uint ui32SrcIP, byte[] btMAC, ref int i32MACLength);

        /// <summary>
        /// The MAC address, or null where it is unknown. The address may come zero padded ("010.077.000.002").
        /// </summary>
        public string GetMACAddresse(string strIPAddress)
        {
            try
            {
                string strIP = Binder.Converter.BConverter.IPStringRemoveZerros(strIPAddress);

                if (File.Exists(strPathARPTable))
                {
                    // columns: IP address, HW type, Flags, HW address, Mask, Device; flags 0x0 is an incomplete entry
                    string[] strEntry = File.ReadAllLines(strPathARPTable).Skip(1)
                        .Select(l => l.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                        .FirstOrDefault(c => c.Length >= 4 && c[0] == strIP && c[2] != "0x0");
                    return strEntry == null ? null : strEntry[3];
                }

                byte[] btMAC = new byte[6];
                int i32Length = btMAC.Length;
                if (SendARP(BitConverter.ToUInt32(IPAddress.Parse(strIP).GetAddressBytes(), 0), 0, btMAC, ref i32Length) != 0)
                    return null;
                return BitConverter.ToString(btMAC, 0, i32Length);
            }
            catch (Exception ex)
            {
                new Binder.LogFile.BLogFile().LogEvents(ex);
                return null;
            }
        }
    }
}
