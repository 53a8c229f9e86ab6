using System;
using System.Net.Sockets;
using System.Net;
using System.Collections;
using System.Threading;
using Binder.Converter.Bytes;
using Binder.Converter;
using System.Net.NetworkInformation;
using System.Collections.Generic;


namespace Binder.TCPIP.UDPLowLevel
{
    public class BTCPIPUDPLowLevel
    {
        bool blStopUDPListener=false;
        string strError = null;
        Queue quUDPReceive = null;

        /// <summary>
        /// Liste der verschiedenen aktuell aktiven UDP Clients
        /// </summary>
        List<UdpClient> UDPClientList;
        /// <summary>
        /// Gibt alle bis zu diesem Zeitpunkt gemeldeten UDP Abfrageergebnisse mit IP-Adresse als String aus
        /// </summary>
        public string[] GetReceiceStrings
        {
            get
            {
                if (quUDPReceive == null)
                {
                    return null;
                }
                if (quUDPReceive.Count <= 0)
                {
                    return null;
                }
                string[] strResult = new string[quUDPReceive.Count];
                for (int iCounter = 0; iCounter < strResult.Length; iCounter++)
                {
                    strResult[iCounter] = quUDPReceive.Dequeue().ToString();
                }
                return strResult;
            }
        }

        /// <summary>
        /// Gibt einen Fehlerstring aus, falls ein gravierender Fehler aufgetreten ist.
        /// </summary>
        public string GetErrorString
        {
            get { return strError; }
        }

        public BTCPIPUDPLowLevel ( )
        {
            
        }

        /// <summary>
        /// Sendet ein UDP Telegramm als asynchronen Methodenaufruf.
        /// Das Telegramm wird an alle im System. befindlichen Netze gesendet.
        /// </summary>
        /// <param name="i32Port">Zielport</param>
        /// <param name="strSend">Sende Telegram als String</param>
        /// <returns>Threadobjekt dieses Aufrufs</returns>
        public Thread[] UDPSendBroatcastAndReceiveAnswer(int i32Port, string strSend)
        {
            return UDPSendBroatcastAndReceiveAnswer(i32Port, BConverter.ConvertString2Bytes(strSend));
        }

        /// <summary>
        /// Sendet ein UDP Telegramm als asynchronen Methodenaufruf.
        /// Das Telegramm wird an alle im System. befindlichen Netze gesendet.
        /// </summary>
        /// <param name="i32Port">Zielport</param>
        /// <param name="btSend">Sende Telegram als Bytearray</param>
        /// <returns>Die Threadobjekte dieses Aufrufs. ACHTUNG: Threads müssen extern geschlossen werden</returns>
        public Thread[] UDPSendBroatcastAndReceiveAnswer(int i32Port, byte[] btSend)
        {
            if (btSend == null)
            { 
                return null; 
            }
            List<Thread> Threads = new List<Thread>();
            
            UDPClientList = new List<UdpClient>();
            quUDPReceive = Queue.Synchronized(new Queue());   // one queue for the listeners of all addresses
            
            //Get all network Cards expect LocalHost
            foreach (NetworkInterface NI in NetworkInterface.GetAllNetworkInterfaces()) // erst einmal alle Netzwerkkarten zusammensuchen.
            {
                foreach ( UnicastIPAddressInformation UAddress2Netrange in NI.GetIPProperties().UnicastAddresses ) // alle Adressen auf je einer Netzwerkkarte
	            {
                    if (UAddress2Netrange.Address.AddressFamily == AddressFamily.InterNetwork // IPv4 Test
                        && UAddress2Netrange.Address.Equals(IPAddress.Parse("0.0.0.0")) == false // Ignore 0.0.0.0
                        && UAddress2Netrange.Address.Equals(IPAddress.Parse("127.0.0.1")) == false) // Ignore loopback Adresses
                    {
                        UdpClient UDPClient = new UdpClient(new IPEndPoint(UAddress2Netrange.Address, i32Port));
                        if (UDPSendBroadcast(ref UDPClient, i32Port, btSend) == false)
                        {
                            UDPClient.Close();
                            continue; // blockierender Aufruf ist failed. Nächste Netzwerkadresse.
                        }
                        UDPClientList.Add(UDPClient);   // at the index of its listener thread
                        Threads.Add(UDPListenerStart(ref UDPClient));
                    }
	            }
            }
            return Threads.ToArray();
        }

        
        /// <summary>
        /// Stellt den Datenempfang auf UDP Antwort ein
        /// </summary>
        public void SetStopListener(int num)
        {

            if (UDPClientList[num] != null)
            {
                // closing the client ends its own listener; the others go on receiving
                try
                {
                    UDPClientList[num].Close();
                }
                catch { }
            }
            
        }

        /// <summary>
        /// Startet den Empfangsthread
        /// </summary>
        /// <param name="udpc">UDP Client zum Empfang</param>
        /// <returns>Thread Handle</returns>
        private Thread UDPListenerStart(ref UdpClient udpc)
        {
            Thread UDPListenerThread = new Thread(UDPListenerMethode);
            object ob = udpc;
            UDPListenerThread.Start(ob);
            return UDPListenerThread;
        }

        /// <summary>
        /// Führt den synchronen Methodenaufruf "SendBroadcast" aus.
        /// </summary>
        /// <param name="port">IP-Port</param>
        /// <param name="btBytes">Sendebytes</param>
        /// <returns>True wenn die Sendung stattfand</returns>
        private bool UDPSendBroadcast( ref UdpClient udpc, int port, byte[] btBytes)
        {
            try
            {  
                udpc.EnableBroadcast = true;
                IPEndPoint ep = new IPEndPoint(IPAddress.Broadcast, port);
                udpc.Send(btBytes, btBytes.Length, ep);
                udpc.EnableBroadcast = false;
            }
            catch (Exception theException)
            {
                strError = theException.Message + "\n\r" + theException.Source + "\n\r" + theException.StackTrace;
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// Bearbeitet den Empfang allgemeiner UDP Pakete Stufe 1
        /// </summary>
        /// <param name="ob"></param>
        private void UDPListenerMethode(Object ob )
        {

            UdpClient udpcConnection = (UdpClient)ob;
            try
            {
                if (udpcConnection == null)
                {
                    return;
                }
                if (udpcConnection.Client == null)
                {
                    return;
                }


                //Liste aller lokaler IP-Adressen zum Vergleich
                List<IPAddress> LocalAddressList = new List<IPAddress>();
                //Liste aller Netzwerkinterfaces
                foreach (NetworkInterface NI in NetworkInterface.GetAllNetworkInterfaces()) // erst einmal alle Netzwerkkarten zusammensuchen.
                {
                    foreach (UnicastIPAddressInformation UAddress2Netrange in NI.GetIPProperties().UnicastAddresses) // alle Adressen auf je einer Netzwerkkarte
                    {
                        if (UAddress2Netrange.Address.AddressFamily == AddressFamily.InterNetwork) // IPv4 Test
                        {
                            LocalAddressList.Add(UAddress2Netrange.Address);
                        }
                    }
                }

                IPEndPoint iep = new IPEndPoint(IPAddress.Any, ((IPEndPoint)udpcConnection.Client.LocalEndPoint).Port);

                
                while (blStopUDPListener == false)
                {
                    byte[] btReceived = udpcConnection.Receive(ref iep);
                    byte[] btIPAddressBytes = iep.Address.GetAddressBytes(); 

                        
                    //Anti Echo
                    if (LocalAddressList.Contains(iep.Address) == false &&
                         btIPAddressBytes.Length==4)
                    {
                        string strPartnerIP = btIPAddressBytes[0].ToString("D3")
                                            + "." + btIPAddressBytes[1].ToString("D3")
                                            + "." + btIPAddressBytes[2].ToString("D3")
                                            + "." + btIPAddressBytes[3].ToString("D3");
                        quUDPReceive.Enqueue(strPartnerIP
                                            + "\t" + BConverter.ConvertBytes2HexString(btReceived, false)
                                            );
                    }

                }
            }
            catch (SocketException theException)
            {
                //Dieser Fehler muss ignoriert werden
                if (theException.NativeErrorCode != 10004) 
                {
                    strError = theException.Message + "\n\r" + theException.Source + "\n\r" + theException.StackTrace;
                }
            }
            catch (ObjectDisposedException theException)
            {
                strError = theException.Message + "\n\r" + theException.Source + "\n\r" + theException.StackTrace;
            }
            try
            {
                if (udpcConnection != null)
                    udpcConnection.Close();
                quUDPReceive.TrimToSize();
            }
            catch
            { }

        }
    }
}
