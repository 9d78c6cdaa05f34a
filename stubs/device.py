#!/usr/bin/env python3
"""Stand-in for the RS-485 line: the grounding-resistance devices and the 4G module.

There are no devices on these machines, so this opens a pseudo-terminal, links it to a port
name that Mono's SerialPort lists (default /dev/ttyUSB0) and answers on it as the devices do:
Modbus RTU read (0x03) and write-one (0x06, echoed) for the addresses in the device file, and
the 4G module's text lines. Every answer is computed from the state loaded from the file and
changed by the writes; an unknown address stays silent, a register outside 0x01-0x0C gets a
Modbus exception reply.

    python3 stubs/device.py --devices stubs/devices.json [--port /dev/ttyUSB0]
"""
import argparse, json, os, signal, sys, time, tty

REGISTERS = range(0x01, 0x0D)


def crc16(data):
    crc = 0xFFFF
    for b in data:
        crc ^= b
        for _ in range(8):
            crc = (crc >> 1) ^ 0xA001 if crc & 1 else crc >> 1
    return bytes([crc & 0xFF, crc >> 8])


class Device:
    """One measuring point, held as its register values."""

    def __init__(self, spec):
        temp = round(spec.get("temp", 25.0) * 10)
        self.reg = {
            0x01: round(spec.get("r", 0) * 100),
            0x03: spec.get("r_alarm", 0),
            0x04: 0,
            0x05: spec.get("mode", 0),
            0x06: round(spec.get("line_r", 0) * 10),
            0x07: round(spec.get("i", 0) * 10),
            0x08: 1 if spec.get("unit", "mA") == "A" else 0,
            0x09: spec.get("i_alarm", 0),
            0x0A: 0,
            0x0B: 0,
            0x0C: 1000 - temp if temp < 0 else temp,
        }
        self.check_passes = {0x0A: spec.get("check_5_1", True), 0x0B: spec.get("check_36", True)}
        self.garbled = spec.get("garbled", False)
        self.delay = spec.get("delay", 0)  # seconds before the device answers

    def write(self, reg, value):
        # Writing 1 to a self-check register runs the check; reading it then gives 1 (pass) or 0.
        if reg in self.check_passes:
            value = 1 if value == 1 and self.check_passes[reg] else 0
        self.reg[reg] = value


class Line:
    def __init__(self, config):
        self.devices = {int(a): Device(s) for a, s in config.get("devices", {}).items()}
        self.module = config.get("module")  # None: no 4G module on the line, text stays unanswered
        self.buf = b""

    def frame(self, addr, body, garbled=False):
        out = bytes([addr]) + body
        crc = crc16(out)
        return out + (bytes([crc[0] ^ 0xFF, crc[1]]) if garbled else crc)

    def modbus(self, req):
        addr, func = req[0], req[1]
        reg, value = (req[2] << 8) | req[3], (req[4] << 8) | req[5]
        dev = self.devices.get(addr)
        if dev is None:
            return b""
        time.sleep(dev.delay)
        if func == 0x03:
            if reg not in REGISTERS or value < 1 or reg + value - 1 not in REGISTERS:
                return self.frame(addr, bytes([0x83, 0x02]))
            data = b""
            for r in range(reg, reg + value):
                v = addr if r == 0x02 else dev.reg[r]
                data += bytes([v >> 8, v & 0xFF])
            return self.frame(addr, bytes([0x03, len(data)]) + data, dev.garbled)
        if func == 0x06:
            if reg not in REGISTERS:
                return self.frame(addr, bytes([0x86, 0x02]))
            if reg == 0x02:
                # The address register moves the device; the echo still comes from the old address.
                del self.devices[addr]
                self.devices[value] = dev
            else:
                dev.write(reg, value)
            return req
        return self.frame(addr, bytes([func | 0x80, 0x01]))

    def text(self, line):
        m = self.module
        if m is None:
            return b""
        if line == "get dst=?":
            return f'dst="86-99",{m["host"]},{m["port"]},{m["interval"]}\r\n'.encode()
        if line == "get user=":
            return f'user="{m["user"]}","{m["password"]}"\r\n'.encode()
        if line.startswith("dst=86-99,"):
            parts = line.split(",")
            if len(parts) != 4:
                return b"ERROR\r\n"
            m["host"], m["port"], m["interval"] = parts[1], parts[2], parts[3]
            return b"OK!\r\n"
        if line.startswith("set User="):
            parts = line.split('"')
            if len(parts) != 7:
                return b"ERROR\r\n"
            m["user"], m["password"] = parts[1], parts[5]
            return b"OK!\r\n"
        return b"ERROR\r\n"

    def feed(self, data):
        """Takes bytes from the program, returns the answers to every complete request."""
        self.buf += data
        out = b""
        while self.buf:
            if self.buf[:4] in (b"get ", b"dst=", b"set "):
                end = self.buf.find(b"\r\n")
                if end < 0:
                    break
                out += self.text(self.buf[:end].decode("utf-8", "replace"))
                self.buf = self.buf[end + 2:]
            elif len(self.buf) < 8:
                break
            elif crc16(self.buf[:6]) == self.buf[6:8]:
                out += self.modbus(self.buf[:8])
                self.buf = self.buf[8:]
            else:
                self.buf = self.buf[1:]  # out of step: drop a byte and look again
        return out


def main():
    ap = argparse.ArgumentParser(description=__doc__.splitlines()[0])
    ap.add_argument("--devices", required=True, help="JSON file: devices by address, and module")
    ap.add_argument("--port", default="/dev/ttyUSB0", help="port name linked to the pseudo-terminal")
    args = ap.parse_args()
    with open(args.devices, encoding="utf-8") as f:
        line = Line(json.load(f))

    master, slave = os.openpty()
    tty.setraw(slave)
    if os.path.lexists(args.port):
        os.remove(args.port)
    os.symlink(os.ttyname(slave), args.port)
    signal.signal(signal.SIGTERM, lambda *a: sys.exit(0))
    print(f"device stand-in on {args.port} -> {os.ttyname(slave)}, addresses {sorted(line.devices)}", flush=True)
    try:
        while True:
            answer = line.feed(os.read(master, 4096))
            if answer:
                time.sleep(len(answer) * 10 / 9600)  # the time the answer takes on a 9600-baud line
                os.write(master, answer)
    finally:
        os.remove(args.port)


if __name__ == "__main__":
    main()
