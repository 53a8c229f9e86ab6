/*
 * Sends one request over a new TCP connection and collects the reply for two protocols. MODBus
 * waits until the caller's estimated byte count has arrived, and ZALRONORDirect reads a leading
 * length line ended by CRLF. Both public methods prepare their input, call SendReceiveBytes, and
 * then turn the received bytes into hex text or a trimmed string. SendReceiveBytes connects,
 * writes, applies the two timeout fields and hands the open stream to the protocol reader, which
 * polls the socket in 10 ms steps. Both public methods return true on failure and false on
 * success, with the reason in strErrorMessage.
 */
using System;
using Binder.Converter;
using Binder.Converter.Bytes;
using System.Net.Sockets;
using System.Net;
using System.Threading;
using System.Text;

namespace Binder.TCPIP.TCPLowLevel
{
    public class BTCPIPTCPLowLevel
    {
        /// <summary>
        /// Selects which reply reader SendReceiveBytes runs.
        /// </summary>
        public enum enTCPProtocol
        {
            MODBus, ZALRONORDirect
        };
        /// <summary>
        /// Returns true when the exchange failed; then btReceive is null and strReceiveTelegramHex
        /// stays null. On success it returns false, with btReceive non-null and its hex text in
        /// strReceiveTelegramHex.
        /// </summary>
        public bool MODBusSendReceive(
                                        IPEndPoint ipe,
                                        byte[] btSend,
                                        out string strSendTelegramHex,
                                        int iEstimatedBytes2Read,
                                        out byte[] btReceive,
                                        out string strReceiveTelegramHex,
                                        out string strErrorMessage
                                     )
        {
            bool blStatus = false;
            strErrorMessage = null;
            strReceiveTelegramHex = null;
            strSendTelegramHex = null;
            btReceive = null;
            // A null request is sent as zero bytes, so the Write in SendReceiveBytes gets a valid
            // array.
            if (btSend == null)
            {
                btSend = new byte[0];
            }
            if (btSend.Length == 0)
            {
                strSendTelegramHex = string.Empty;
            }
            else
            {
                // The hex form of the request is filled before sending, so the caller gets it even
                // when the exchange fails.
                strSendTelegramHex = BConverter.ConvertBytes2HexString(btSend, false);
            }
            
            // SendReceiveBytes returns true when an error message is set, and this early return
            // skips the reply conversion below.
            if (SendReceiveBytes(
                                    ipe,
                                    btSend,
                                    enTCPProtocol.MODBus,
                                    iEstimatedBytes2Read,
                                    out btReceive,
                                    out strErrorMessage) == true
               )
            {
                return true;
            }

            if (btReceive == null)
            {
                btReceive = new byte[0];
            }

            if (btReceive.Length == 0)
            {
                strReceiveTelegramHex = string.Empty;
            }
            else
            {
                strReceiveTelegramHex = BConverter.ConvertBytes2HexString(btReceive, false);
            }
            return blStatus;
        }

        public bool ZALRONORDirectSendReceive
        (
            string strCOMPort,
            string strSendTelegram,
            out string strReceiveTelegram,
            out string strErrorMessage
        )
        {
            byte[] btReceive = null;
            // The port text is turned into an endpoint by the converter; the exchange uses only
            // its address and port.
            IPEndPoint ipe = BConverter.ConvertTCPCOMPortInfo2IPEndpoint(strCOMPort);
            bool blStatus = false;
            strErrorMessage = null;
            strReceiveTelegram = null;
            btReceive = null;
            if (strSendTelegram == null)
            {
                strSendTelegram = string.Empty;
            }
            byte[] btSend = BConverter.ConvertString2Bytes(strSendTelegram);
            // -1 is passed because this reader takes the reply length from the reply's own length
            // line, not from the caller.
            if (SendReceiveBytes(
                                    ipe,
                                    btSend,
                                    enTCPProtocol.ZALRONORDirect,
                                    -1,
                                    out btReceive,
                                    out strErrorMessage) == true
               )
            {
                return true;
            }

            // On success btReceive can still be null. When the length line announces 0 bytes, the
            // reader returns null without an error, and that case ends here as an empty reply
            // string.
            if (btReceive == null)
            {
                btReceive = new byte[0];
            }

            if (btReceive.Length == 0)
            {
                strReceiveTelegram = string.Empty;
            }
            else
            {
                strReceiveTelegram = BConverter.ConvertBytes2String(btReceive, BConverterBytes.enEncode.DEFAULT);
            }

            // Leading and trailing whitespace is removed only from a non-empty reply.
            if (string.IsNullOrEmpty(strReceiveTelegram) == false)
            {
                strReceiveTelegram = strReceiveTelegram.Trim();
            }
            return blStatus;
        }

        /// <summary>
        /// Read by SendReceiveBytes on each call. It sets the stream's ReadTimeout and, through it,
        /// how long each reader polls for data: 1000 ms gives 100 polls of 10 ms.
        /// </summary>
        public int GetSetReadTimeOutMS
        {
            get { return this.iReadTimeout; }
            set { iReadTimeout = value; }
        }

        /// <summary>
        /// Applied to the stream just before the request is written.
        /// </summary>
        public int GetSetWriteTimeOutMS
        {
            get { return this.iWriteTimeout; }
            set { iWriteTimeout = value; }
        }

        private int iReadTimeout = 1000;
        private int iWriteTimeout = 1000;

        /// <summary>
        /// Reads in chunks of whatever the socket holds until at least iEstimatedBytes2Read bytes
        /// have come. With an estimate of 0 or less, the do-while still makes one read. Example:
        /// with an estimate of 12, a first chunk of 8 bytes and a second of 4 bring the count to 12
        /// and end the loop. Chunks are kept as hex text and turned back into bytes at the end.
        /// </summary>
        private byte[] SendReceiveBytesMODBus
        (
            ref NetworkStream stream,
            ref TcpClient tcpc,
            int iEstimatedBytes2Read,
            out string strError
        )
        {
            StringBuilder sbAll = new StringBuilder(tcpc.ReceiveBufferSize);
            int i32Counter = 0;
            strError = null;
            // Each pass waits for data with up to ReadTimeout/10 polls of 10 ms; a ReadTimeout
            // below 10 ms gives no wait at all.
            do
            {
                //on Timeout: Warten
                for (int i32DoCounter = 0; i32DoCounter < (stream.ReadTimeout / 10); i32DoCounter++)
                {
                    if (tcpc.Available > 0)
                        break;
                    Thread.Sleep(10);
                }

                // If nothing arrives within the wait, the read ends with an error and any chunks
                // already read are discarded.
                if (tcpc.Available <= 0)
                {
                    strError = "TCP/IP MODBus Timeout";
                    return null;
                }

                // The buffer is sized to the bytes already queued. The count returned by Read is
                // not checked, and the full buffer length is counted.
                byte[] bts = new byte[tcpc.Available];

                stream.Read(bts, 0, bts.Length);
                i32Counter += bts.Length;
                sbAll.Append(BConverter.ConvertBytes2HexString(bts, false));
            }
            while (i32Counter < iEstimatedBytes2Read);

            if (sbAll.Length <= 0)
            {
                strError = "TCP/IP MODBus Timeout";
                return null;
            }

            return BConverter.ConvertHexString2Bytes(sbAll.ToString(), false);
        }

        const string strCRLF = "\r\n";
        
        /// <summary>
        /// Reads a reply whose first line, ended by CRLF, gives the body length; the header is
        /// stripped and reading continues until the body is complete. Example: "5" CR LF followed
        /// by five body bytes sets i32Length to 10 hex characters, and the loop stops once sbAll
        /// holds at least 10. Extra bytes that came in the same chunk are kept in the result.
        /// </summary>
        private byte[] SendReceiveBytesZALRONORDirect
        (
            ref NetworkStream stream,
            ref TcpClient tcpc,
            out string strError
        )
        {
            StringBuilder sbAll = new StringBuilder(tcpc.ReceiveBufferSize);
            int i32Length = -1;
            strError = null;
            // The terminator is searched in hex form because the buffer holds hex text, not the
            // raw characters.
            string strCRLFInHex = BConverter.ConvertString2HexString(strCRLF);
            do
            {
                //on Timeout: Warten
                for (int i32DoCounter = 0; i32DoCounter < (stream.ReadTimeout / 10); i32DoCounter++)
                {
                    if (tcpc.Available > 0)
                        break;
                    Thread.Sleep(10);
                }

                if (tcpc.Available <= 0)
                {
                    strError = "TCP/IP ZALRONORDirect Timeout";
                    return null;
                }

                byte[] bts = new byte[tcpc.Available];

                stream.Read(bts, 0, bts.Length);
                sbAll.Append(BConverter.ConvertBytes2HexString(bts, false));

                //Erst einmal Länge rausfinden
                if (i32Length < 0)
                {
                    // The header search repeats on every chunk until it succeeds, so a length line
                    // split across two reads is still found.
                    int i32ZahlEndung = sbAll.ToString().IndexOf(strCRLFInHex);
                    //Endung bestimmen. Läuft auf "Cr\n"
                    if (i32ZahlEndung >= 0)
                    {
                        try
                        {
                            // Multiplied by 2 because sbAll holds two hex characters per received
                            // byte, which the loop condition compares against.
                            i32Length = BConverter.ConvertString2Int32(
                                            BConverter.ConvertHexString2String(
                                                        sbAll.ToString().Substring(0, i32ZahlEndung)
                                                        ),
                                            -1
                                            ) * 2; //Halber Quotient im Hex String!
                            // Removing the header and its CRLF leaves only the body in sbAll, so
                            // its length is compared with the body size alone.
                            sbAll = sbAll.Remove(0, i32ZahlEndung + strCRLFInHex.Length);
                        }
                        catch
                        {
                            // Any exception while parsing the header ends the read with this
                            // error.
                            strError = "ZALRONOR Direct: Unkown Message Length";
                            return null;
                        }
                    }
                }
            }
            while (i32Length < 0 || sbAll.Length < i32Length);   // until the length line has come, then the whole message

            // Reached when the header announces an empty body: null is returned without an error,
            // which the caller treats as success.
            if (sbAll.Length <= 0)
            {
                return null;
            }
            
            return BConverter.ConvertHexString2Bytes(sbAll.ToString(), false);
        }

        /// <summary>
        /// Führt eine Sendung am TCP durch.
        /// </summary>
        /// <param name="ipe">Destination IP und Port</param>
        /// <param name="btSend">Sende Bytes</param>
        /// <param name="iEstimatedBytes2ReadMODBusOnly">less than 0 for variable arrays (Only for ZALRONOR Direct!)</param>
        /// <param name="btReceive">Empfangene Bytes: Container für das Ergebnis. Muss aber nicht consumiert werden.</param>
        /// <param name="strErrorMessage">Fehlermeldungsbehandlung</param>
        /// <returns>True wenn der Fehler gesetzt ist.</returns>
        private bool SendReceiveBytes
        (
            IPEndPoint ipe,
            byte[] btSend,
            Enum enProtocol,
            int iEstimatedBytes2ReadMODBusOnly,
            out byte[] btReceive,
            out string strErrorMessage
        )
        {
            bool blStatus = false;
            strErrorMessage = null;
            TcpClient tcpcConnnection = null;
            NetworkStream nstrStream = null;
            btReceive = null;
            try
            {
                // Each call opens and later closes its own connection; nothing is reused between
                // calls.
                tcpcConnnection = new TcpClient(ipe.Address.ToString(), ipe.Port);
                nstrStream = tcpcConnnection.GetStream();
                nstrStream.WriteTimeout = iWriteTimeout;
                nstrStream.Write(btSend, 0, btSend.Length);
                
                                
              
                // Set before the reader runs, since both readers derive their polling time from
                // the stream's ReadTimeout.
                nstrStream.ReadTimeout = iReadTimeout;

                // enProtocol is typed as a plain Enum, so its integer value is compared with the
                // enTCPProtocol members; any other value ends as an unknown-protocol error.
                switch (Convert.ToInt32(enProtocol))
                {
                            case (int)enTCPProtocol.MODBus:
                                btReceive = SendReceiveBytesMODBus(
                                            ref nstrStream,
                                            ref tcpcConnnection,
                                            iEstimatedBytes2ReadMODBusOnly,
                                            out strErrorMessage
                                            );
                                break;
                            case (int)enTCPProtocol.ZALRONORDirect:
                                btReceive = SendReceiveBytesZALRONORDirect(
                                            ref nstrStream,
                                            ref tcpcConnnection,
                                            out strErrorMessage
                                            );
                                break;
                            default:
                                strErrorMessage = "TCP/IP Unkown Protokoll";
                                break;
                }
                // The readers report failure only through strErrorMessage, so a set message is
                // what marks the call as failed.
                blStatus= strErrorMessage != null;


            }
            catch (Exception theException)
            {
                // Any exception, including a failed connect or write, becomes the error text with
                // its source and stack trace.
                strErrorMessage = theException.Message + "\n\r" + theException.Source + "\n\r" + theException.StackTrace;
                blStatus = true;
            }
            // Cleanup runs after both the normal path and the catch, and its own exceptions are
            // ignored.
            try
            {
                if ( nstrStream!=null )
                    nstrStream.Close();
                if ( tcpcConnnection!=null )
                    tcpcConnnection.Close();
            }
            catch { }
            return blStatus;
        }
    }
}
