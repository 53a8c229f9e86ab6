/*
 * Finds devices by broadcasting two fixed probe payloads on UDP port 8513 and describing each
 * address that answers. GetUDPData runs each probe with a fresh BTCPIPUDPLowLevel, waits, closes
 * the listeners, then merges the distinct "address TAB hex reply" lines and sorts them.
 * UDPRaw2APTCOM3String turns each line into an "IP:... Port:8000 MAC:..." entry. GetWutCOMServer
 * returns null when no reply came.
 */
using System;
using Binder.TCPIP.UDPLowLevel;
using System.Threading;
using Binder.Converter;
using Binder.TCPIP.ARPWrapper;
using System.Collections;


namespace Binder.TCPIP.WuT
{
    public class BTCPIPWuT
    {
        public BTCPIPWuT()
        {
            
        }
        public string[] GetWutCOMServer()
        {
            string[] strRawData = GetUDPData();
            if (strRawData == null)
                return null;
            return UDPRaw2APTCOM3String(strRawData);
        }

        /// <summary>
        /// Entries without a tab stay null, so the result is as long as the input. The address is
        /// the text before the last tab.
        /// </summary>
        private string[] UDPRaw2APTCOM3String(string[] strRawData)
        {
            string[] strResult = new string[strRawData.Length];
            for (int iCounter = 0; iCounter < strResult.Length; iCounter++)
            {
                if (strRawData[iCounter] != null && strRawData[iCounter].IndexOf("\t") >= 0)
                {
                    string strIPAddresse = strRawData[iCounter].Substring(0, strRawData[iCounter].LastIndexOf("\t"));
                    strResult[iCounter] = "IP:" + strIPAddresse + " Port:8000 MAC:" + new BTCPIPARPWrapper().GetMACAddresse(strIPAddresse);
                }
            }
            return strResult;
        }

        private string[] GetUDPData()
        {
            // The three arrays are parallel by index and the loop count comes from iArrPorts, so
            // each added probe needs a payload and a wait time at the same index.
            int[] iArrPorts = { 8513,8513 };
            string[] iArrSTrings = { 
                "56 6572 7369 6f6e 2031 2e30 3300",
                "56 6572 7369 6f6e 2031 2e30 3100"
                };
            int[] iArrWaitTimeMS = { 1000,1000 };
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
                    // Replies are collected only during this wait; anything arriving later is lost
                    // when the listeners close.
                    Thread.Sleep(iArrWaitTimeMS[iStartCounter]);
                    for (int iThreadCounter = 0; iThreadCounter < Threads.Length; iThreadCounter++)
                    {
                        for (int iCounter = 0; iCounter < 1000; iCounter++)
                        {
                            // Closing the client at this index ends the listener thread started
                            // for it. The check repeats every 10 ms, at most 1000 times, so about
                            // 10 s per thread.
                            BUDP.SetStopListener(iThreadCounter);
                            if (Threads[iThreadCounter].IsAlive == false)
                                break;
                            Thread.Sleep(10);
                        }
                    }

                    // A round that recorded any error contributes nothing, including replies it
                    // did receive.
                    if (BUDP.GetErrorString == null)
                    {
                        string[] strReceiveStrings = BUDP.GetReceiceStrings;
                        if (strReceiveStrings != null)
                        {
                            for (int iCounter2 = 0; iCounter2 < strReceiveStrings.Length; iCounter2++)
                            {
                                // Duplicates are dropped by exact text, so an address answering
                                // both probes with identical bytes appears once.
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

            // The listener writes each address octet zero-padded to three digits, so this text
            // sort also orders by address.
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
