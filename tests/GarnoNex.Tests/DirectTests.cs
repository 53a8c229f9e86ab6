using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Binder.TCPIP;
using Binder.TCPIP.TCPLowLevel;
using Binder.ZALRONORDirect;
using Xunit;

namespace GarnoNex.Tests
{
    /// <summary>
    /// The library's ZALRONOR Direct calls over TCP against the chamber stand-in, with the address
    /// strings of the library's own searches, and the MODBus telegram against a peer of the test's own.
    /// </summary>
    public class DirectTests
    {
        private static readonly Lazy<string> strXPort = new Lazy<string>(() => Assert.Single(new BTCPIP().GetXPorts));
        private static readonly Lazy<string> strWuT = new Lazy<string>(() => Assert.Single(new BTCPIP().GetWutCOMServer));

        [Fact]
        public void ValueReceiveReadsTheValueWithTheInfosOfItsCANID()
        {
            BBCWDirect.stCANIDInfo st = new BBCWDirect().ValueReceive(strXPort.Value, "ID0x00010101");
            Assert.Null(st.strErrorMessage);
            Assert.Equal(0x00010101, st.i32CANID);
            Assert.Equal("296.15", st.strValue);
            Assert.Equal("233.15", st.strLimitLow);
            Assert.Equal("453.15", st.strLimitHigh);
            Assert.Equal(Binder.ValueTypes.BValueTypes.enValueType.TypeFloat32, st.enValueTyp);
            Assert.Equal(BBCWDirect.enAccess.rw, st.enAccessRW);
            Assert.Equal(Binder.Converter.Units.BConverterUnits.enUnitCANID.Temperature, st.enUnit);
            Assert.Equal("Temperature", st.strDoku);
        }

        [Fact]
        public void ValueSendWritesTheValueThatLaterReadsGet()
        {
            BBCWDirect.stCANIDInfo st = new BBCWDirect().ValueSend(strWuT.Value, "00010201", "75,5");
            Assert.Null(st.strErrorMessage);
            Assert.Equal("75.5", st.strValue);
            Assert.Equal("75.5", new BBCWDirect().ValueReceive(strXPort.Value, "ID0x00010201").strValue);
        }

        [Fact]
        public void AnUnknownCANIDAnEmptyAddressAndNoWriteValueAreRefused()
        {
            Assert.Equal("Abnormal CANID", new BBCWDirect().ValueReceive(strXPort.Value, "ID0x00099999").strErrorMessage);
            Assert.Equal("COM Port is null or empty", new BBCWDirect().ValueReceive("", "ID0x00010101").strErrorMessage);
            Assert.Equal("CANID is Null, Empty or invalied", new BBCWDirect().ValueSend(strXPort.Value, "", "1").strErrorMessage);
            Assert.Equal("Write value is null", new BBCWDirect().ValueSend(strXPort.Value, "ID0x00010101", null).strErrorMessage);
        }

        [Fact]
        public void GetAPTCOM3CfgFileInfosReadsTheConfigurationAndTheInfosOfItsCANIDs()
        {
            string[] strLines, strNames, strValues, strCANIDInfos;
            Assert.Null(new BBCWDirect().GetAPTCOM3CfgFileInfos(strXPort.Value, out strLines, out strNames, out strValues, out strCANIDInfos));
            Assert.Equal(new[] { "ChamberName", "Chambertype", "Controllertype", "ProgramController", "Temperature", "Humidity" }, strNames);
            Assert.Equal(new[] { "Week-Chamber", "KBF 240", "MB2", "True", "ID0x00010101", "ID0x00010201" }, strValues);
            Assert.Equal(2, strCANIDInfos.Length);
            Assert.StartsWith("HexAdress=0x00010101\r\nVarType=float\r\n", strCANIDInfos[0]);
            Assert.Contains("\r\nLimitHigh=98\r\n", strCANIDInfos[1]);
        }

        [Fact]
        public void MODBusSendReceiveSendsTheTelegramAndReadsTheAnswerOrTimesOut()
        {
            TcpListener tl = new TcpListener(IPAddress.Loopback, 0);
            tl.Start();
            IPEndPoint ipe = (IPEndPoint)tl.LocalEndpoint;
            byte[] btSent = new byte[6];
            Task peer = Task.Run(() =>
            {
                using (TcpClient tc = tl.AcceptTcpClient())
                {
                    NetworkStream ns = tc.GetStream();
                    for (int i = 0; i < btSent.Length; )
                        i += ns.Read(btSent, i, btSent.Length - i);
                    ns.Write(new byte[] { 0x01, 0x03, 0x02, 0x00, 0x2A }, 0, 5);
                }
                using (TcpClient tc = tl.AcceptTcpClient())
                    tc.GetStream().Read(new byte[6], 0, 6);
            });

            string strSendHex, strReceiveHex, strError;
            byte[] btReceive;
            Assert.False(new BTCPIPTCPLowLevel().MODBusSendReceive(ipe, new byte[] { 0x01, 0x03, 0x00, 0x10, 0x00, 0x01 }, out strSendHex, 5, out btReceive, out strReceiveHex, out strError));
            Assert.Equal(new byte[] { 0x01, 0x03, 0x00, 0x10, 0x00, 0x01 }, btSent);
            Assert.Equal("010300100001", strSendHex);
            Assert.Equal(new byte[] { 0x01, 0x03, 0x02, 0x00, 0x2A }, btReceive);
            Assert.Equal("010302002A", strReceiveHex);
            Assert.Null(strError);

            Assert.True(new BTCPIPTCPLowLevel().MODBusSendReceive(ipe, new byte[] { 0x01, 0x03, 0x00, 0x10, 0x00, 0x01 }, out strSendHex, 5, out btReceive, out strReceiveHex, out strError));
            Assert.Equal("TCP/IP MODBus Timeout", strError);
            peer.Wait();

            // a ZALRONOR Direct answer whose length line comes in two pieces
            peer = Task.Run(() =>
            {
                using (TcpClient tc = tl.AcceptTcpClient())
                {
                    NetworkStream ns = tc.GetStream();
                    ns.Read(new byte[64], 0, 64);
                    ns.Write(new byte[] { (byte)'1', (byte)'2' }, 0, 2);
                    ns.Flush();
                    System.Threading.Thread.Sleep(300);
                    byte[] bt = System.Text.Encoding.ASCII.GetBytes("\r\nCANIDGetValue");
                    ns.Write(bt, 0, bt.Length);
                }
            });
            string strReceive;
            Assert.False(new BTCPIPTCPLowLevel().ZALRONORDirectSendReceive("IP:127.000.000.001 Port:" + ipe.Port, "CANIDGetValue:ID0x00010101", out strReceive, out strError));
            Assert.Equal("CANIDGetValue", strReceive);
            peer.Wait();
            tl.Stop();
        }
    }
}
