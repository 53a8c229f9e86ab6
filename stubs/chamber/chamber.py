#!/usr/bin/python3
"""Stand-in for a climate chamber (a device, not rebuilt): it answers the device search over UDP
and serves its files over FTP (Debian's python3-pyftpdlib), so that the program's own code can run.

Usage: chamber.py ROOT   (ROOT: a working copy of data/, the chamber's FTP root)
- UDP 9001: "GetConfigDirect" is answered with "APTCOM3 <Chambertype> <ChamberName>" from
  Config/System/APTCOM.ini; the ports of the XPort (43282, 30718) and W&T (8513) probes get a
  short answer, so that those searches list the chamber too.
- FTP port 21: user APTCOM with the program's password as it stands in its code; ROOT is the
  chamber's folder. Slots 0 to 7 of Program/User0/ProgramWeek are created where missing.
"""
import configparser
import os
import socket
import sys
import threading

from pyftpdlib.authorizers import DummyAuthorizer
from pyftpdlib.handlers import FTPHandler
from pyftpdlib.servers import FTPServer

FTP_USER = "APTCOM"
FTP_PASSWORD = "<FTP_PASSWORD>"
SLOTS = 8
PROBE_ANSWER = bytes.fromhex("000000f7")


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


def main():
    root = os.path.abspath(sys.argv[1])
    for slot in range(SLOTS):
        os.makedirs(os.path.join(root, "Program", "User0", "ProgramWeek", str(slot)), exist_ok=True)
    for port in (9001, 43282, 30718, 8513):
        threading.Thread(target=answer_udp, args=(root, port), daemon=True).start()

    authorizer = DummyAuthorizer()
    authorizer.add_user(FTP_USER, FTP_PASSWORD, root, perm="elradfmwMT")
    handler = FTPHandler
    handler.authorizer = authorizer
    FTPServer(("0.0.0.0", 21), handler).serve_forever()


if __name__ == "__main__":
    main()
