/*
 * Exposes three device searches as read-only properties; each read builds a new helper and reruns
 * its network search, so results are never cached and one read can take seconds.
 */
namespace Binder.TCPIP
{
    public class BTCPIP
    {
        public BTCPIP()
        {
            
        }
        public string[] GetXPorts
        {
            get 
            {
                return new XPort.BTCPIPXPort().GetXPorts();
            }
        }
        public string[] GetWutCOMServer
        {
            get
            {
                return new WuT.BTCPIPWuT().GetWutCOMServer();
            }
        }
        public string[] GetZALRONORDirect
        {
            get
            {
                return new ZALRONORDirect.TCPIP.BBCWDirectTCPIP().GetZALRONORDirectDevices();
            }
        }
    }
}
