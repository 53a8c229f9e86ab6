#!/usr/bin/python3
"""Stand-in for a climate chamber (a device, not rebuilt): it answers the device search over UDP,
serves its files over FTP (Debian's python3-pyftpdlib) and answers ZALRONOR Direct commands over
TCP, so that the program's own code can run.

Usage: chamber.py ROOT   (ROOT: a working copy of data/, the chamber's FTP root)
- UDP 9001: "GetConfigDirect" is answered with "APTCOM3 <Chambertype> <ChamberName>" from
  Config/System/APTCOM.ini; the ports of the XPort (43282, 30718) and W&T (8513) probes get a
  short answer, so that those searches list the chamber too.
- FTP port 21: user APTCOM with the program's password as it stands in its code; ROOT is the
  chamber's folder. Slots 0 to 7 of Program/User0/ProgramWeek are created where missing.
- TCP 10001 (XPort) and 8000 (W&T): one command a line, "<command>:<CANID>[:<value>]", each answer
  framed as "<length of the payload in bytes>\r\n<payload>". ZALRONORDirectGetCANIDInfo answers the
  CANID's infos from its ini under CANIDH_INI; CANIDGetValue and CANIDWriteValue answer
  "<command>:<CANID>:<value>", the value starting at the ini's StdValue and kept after a write;
  ConfigGetAPTCOMPolling answers Config/System/APTCOM.ini. An unknown CANID is answered with an error.
"""
import configparser
import os
import socket
import socketserver
import sys
import threading

from pyftpdlib.authorizers import DummyAuthorizer
from pyftpdlib.handlers import FTPHandler
from pyftpdlib.servers import FTPServer

FTP_USER = "APTCOM"
FTP_PASSWORD = "<FTP_PASSWORD>"
SLOTS = 8
PROBE_ANSWER = bytes.fromhex("000000f7")
TCP_PORTS = (10001, 8000)
# the keys of a CANID info answer, each with the key of the CANID's ini that it is taken from
INFO_KEYS = (("VarType", "ValueTyp"), ("ConstValue", "ConstValue"), ("LimitLow", "LimitLow"), ("LimitHigh", "LimitHigh"),
             ("ReadWrite", "Access"), ("Doku", "TextEN"), ("Unit", "Unit"))


def config_answer(root):
    ini = configparser.ConfigParser()
    ini.read(os.path.join(root, "Config", "System", "APTCOM.ini"))
    section = ini["APTCOM_CONFIG"]
    return "APTCOM3 {} {}\r\n".format(section.get("Chambertype", ""), section.get("ChamberName", "")).encode()


def answer_udp(root, port):
    sock = socket.socket(socket.AF_INET, socket.SOCK_DGRAM)
    sock.setsockopt(socket.SOL_SOCKET, socket.SO_REUSEADDR, 1)
    sock.bind(("", port))
    while True:
        data, sender = sock.recvfrom(2048)
        if port == 9001:
            if data.strip() == b"GetConfigDirect":
                sock.sendto(config_answer(root), sender)
        else:
            sock.sendto(PROBE_ANSWER, sender)


def canid_section(root, canid):
    """The section of a CANID (an int) in its ini, CANIDH_INI/<group>/<node>/<file>.ini, or None."""
    path = os.path.join(root, "CANIDH_INI", "%08X" % (canid & 0xFFFFF000), "%08X" % (canid & 0xFFFFFF00), "%08X.ini" % (canid & 0xFFFFFFE0))
    ini = configparser.ConfigParser(interpolation=None)
    ini.optionxform = str
    ini.read(path)
    name = "ID0x%08X" % canid
    return ini[name] if ini.has_section(name) else None


def direct_answer(root, values, line):
    """The payload that answers one ZALRONOR Direct command line."""
    parts = line.split(":", 2)
    if parts[0] == "ConfigGetAPTCOMPolling":
        with open(os.path.join(root, "Config", "System", "APTCOM.ini"), newline="") as f:
            return f.read()
    try:
        canid = int(parts[1].replace("ID0x", ""), 16)
    except (IndexError, ValueError):
        return "Error:CANID missing"
    section = canid_section(root, canid)
    if section is None:
        return "Error:Unknown CANID %08X" % canid
    if parts[0] == "ZALRONORDirectGetCANIDInfo":
        return "\r\n".join(["HexAdress=0x%08X" % canid] + [key + "=" + section.get(ini_key, "") for key, ini_key in INFO_KEYS])
    if parts[0] == "CANIDWriteValue" and len(parts) == 3:
        values[canid] = parts[2]
    elif parts[0] != "CANIDGetValue":
        return "Error:Unknown command " + parts[0]
    return "%s:%08X:%s" % (parts[0], canid, values.get(canid, section.get("StdValue", "")))


class DirectHandler(socketserver.StreamRequestHandler):
    def handle(self):
        for line in self.rfile:
            payload = direct_answer(self.server.root, self.server.values, line.decode().strip()).encode()
            self.wfile.write(str(len(payload)).encode() + b"\r\n" + payload)


def main():
    root = os.path.abspath(sys.argv[1])
    for slot in range(SLOTS):
        os.makedirs(os.path.join(root, "Program", "User0", "ProgramWeek", str(slot)), exist_ok=True)
    for port in (9001, 43282, 30718, 8513):
        threading.Thread(target=answer_udp, args=(root, port), daemon=True).start()
    values = {}
    socketserver.ThreadingTCPServer.allow_reuse_address = True
    socketserver.ThreadingTCPServer.daemon_threads = True
    for port in TCP_PORTS:
        server = socketserver.ThreadingTCPServer(("0.0.0.0", port), DirectHandler)
        server.root, server.values = root, values
        threading.Thread(target=server.serve_forever, daemon=True).start()

    authorizer = DummyAuthorizer()
    authorizer.add_user(FTP_USER, FTP_PASSWORD, root, perm="elradfmwMT")
    handler = FTPHandler
    handler.authorizer = authorizer
    FTPServer(("0.0.0.0", 21), handler).serve_forever()


if __name__ == "__main__":
    main()
