/*
 * Finds devices by broadcasting fixed probe payloads on UDP ports 43282 and 30718 and describing
 * each address that answers. GetUDPData runs six rounds, each with a fresh BTCPIPUDPLowLevel: it
 * broadcasts, waits, closes the listeners and keeps each distinct "address TAB hex reply" line.
 * The merged lines are sorted, and UDPRaw2APTCOM3String turns each into an "IP:... Port:10001
 * MAC:..." entry. GetXPorts returns null when no reply came.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Binder.TCPIP.UDPLowLevel;
using System.Threading;
using Binder.Converter;
using Binder.TCPIP.ARPWrapper;

namespace Binder.TCPIP.XPort
{
    public class BTCPIPXPort
    {
        public BTCPIPXPort ( )
        {
        }
        
        public string[] GetXPorts()
        {
           string[] strRawData=GetUDPData();
           if ( strRawData==null )
              return null;
           return UDPRaw2APTCOM3String(strRawData);
        }

        /// <summary>
        /// Entries without a tab stay null, so the output has as many elements as the input.
        /// </summary>
        private string[] UDPRaw2APTCOM3String(string[] strRawData)
        {
            string[] strResult = new string[strRawData.Length];
            for (int iCounter = 0; iCounter < strResult.Length; iCounter++)
            {
                if ( strRawData[iCounter] != null && strRawData[iCounter].IndexOf("\t") >= 0)
                {
                    // The address is the text before the last tab, as written by the listener.
                    string strIPAddresse= strRawData[iCounter].Substring(0, strRawData[iCounter].LastIndexOf("\t"));
                    strResult[iCounter] = "IP:" + strIPAddresse + " Port:10001 MAC:" +new BTCPIPARPWrapper().GetMACAddresse(strIPAddresse);
                }
            }
            return strResult;
        }

        private string[] GetUDPData()
        {
            // Ports, payloads and wait times are parallel arrays read by the same index; the loop
            // count comes from iArrPorts, so all three must keep the same length.
            int[] iArrPorts = { 43282, 43282, 30718, 30718, 30718, 30718 };
            string[] iArrSTrings = { "0101 0000 00FF 0000",
                                        "0101 0000 00FF 0000",
                                        "0001 00F6",
                                        "0001 00F6",
                                        "0001 00F6",
                                        "0001 00F6"
                                     };
            // The waits add up to 4000 ms over the six rounds, before the time spent closing
            // listeners.
            int[] iArrWaitTimeMS = {500,500,500,500,1000,1000};
            Queue quAllReceived = new Queue();
            // Any exception abandons the remaining rounds but keeps the replies already gathered.
            try
            {
                for (int iStartCounter = 0; iStartCounter < iArrPorts.Length; iStartCounter++)
                {
                    // A new instance each round, since every broadcast call replaces the
                    // instance's receive queue and client list.
                    BTCPIPUDPLowLevel BUDP = new BTCPIPUDPLowLevel();
                    Thread[] Threads = BUDP.UDPSendBroatcastAndReceiveAnswer(
                        iArrPorts[iStartCounter],
                        BConverter.ConvertHexString2Bytes(iArrSTrings[iStartCounter], false));
                    // Replies are collected only during this wait; later ones are lost once the
                    // listeners close.
                    Thread.Sleep(iArrWaitTimeMS[iStartCounter]);
                    for (int iThreadCounter = 0; iThreadCounter < Threads.Length; iThreadCounter++)
                    {
                        for (int iCounter = 0; iCounter < 1000; iCounter++)
                        {
                            // Closing the client at this index ends its listener thread. The check
                            // repeats every 10 ms, at most 1000 times, so about 10 s per thread.
                            BUDP.SetStopListener(iThreadCounter);
                            if (Threads[iThreadCounter].IsAlive == false)
                                break;
                            Thread.Sleep(10);
                        }
                    }

                    // A round that recorded any error adds none of its replies.
                    if (BUDP.GetErrorString == null)
                    {
                        string[] strReceiveStrings = BUDP.GetReceiceStrings;
                        if (strReceiveStrings != null)
                        {
                            for (int iCounter2 = 0; iCounter2 < strReceiveStrings.Length; iCounter2++)
                            {
                                // Duplicates are dropped by exact text, so the same address and
                                // reply from repeated rounds appears once.
                                if (quAllReceived.Contains(strReceiveStrings[iCounter2]) == false)
                                {
                                    quAllReceived.Enqueue(strReceiveStrings[iCounter2]);
                                }
                            }
                        }
                    }

                    Threads = null;
                    BUDP = null;
                }
            }
            catch
            {
            }

            if (quAllReceived.Count <= 0)
            {
                return null;
            }
            
            // The queue is emptied into an array in arrival order before sorting; the zero-padded
            // octets make the text sort follow address order.
            string[] strResult = new string[quAllReceived.Count];
            for (int iCounter = 0; iCounter < strResult.Length; iCounter++)
            {
                strResult[iCounter] = quAllReceived.Dequeue().ToString();
            }
            
            //Alphabatisch Sortieren
            Array.Sort(strResult);
            quAllReceived = null;

            return strResult;
        }
    }
}
