#!/usr/bin/env python3
"""Stand-in for the building controllers on one serial line (no controller is here).

It opens a pseudo-terminal pair, links the program's end as each LINK path (for example COM5 in
the program's working folder, which Mono's SerialPort opens by that name) and plays one or more
controllers on the other end. Each controller has an address, a model ID and a version, and
answers the ASCII protocol from a table of 16-bit words per parameter and position that writes
change. Run with LD_PRELOAD=libptyserial.so in the program (ptyserial.c) so that Mono can open
the pseudo-terminal. A controller also answers the framed (DR2) protocol from its own BACnet-style
objects: its device properties, display texts and files. After the ASCII A0080 command a
controller is in its bootloader, which keeps program memory and EEPROM. The holiday parameter H
also comes as a period (01 to 0C) and a position mask of two digits each, and each period keeps
its own words. A frame that it cannot parse is ignored. With --zigbee it also
plays a ZigBee gateway (short address 0000, or FFFF for the one attached) and two nodes.

    device.py --link COM5 --controller 0A:4020:1014 --controller 0C:SZ1025B:0310 --word 0A:A:0=81F4
"""
import argparse
import base64
import datetime
import os
import signal
import struct
import sys
import tty


def checksum(text):
    return "%02X" % (sum(ord(c) for c in text) & 0xFF)


def reply(data):
    return "A" + data + checksum(data) + "\r"


def crc16(data, crc=0xFFFF):
    """CRC-16/CCITT-FALSE, as the DR2 frames carry it."""
    for byte in data:
        crc ^= byte << 8
        for _ in range(8):
            crc = ((crc << 1) ^ 0x1021 if crc & 0x8000 else crc << 1) & 0xFFFF
    return crc


def user_database(model, data):
    """A user settings file: a 16-byte header (versions, model, write count, length, data CRC,
    header CRC) and the settings."""
    header = struct.pack("<BBHIIH", 1, 1, model << 2, 0, 16 + len(data), crc16(data))
    return bytearray(header + struct.pack("<H", crc16(header)) + data)


def word(value):
    """A value as a sign-magnitude data word: bit 15 set for positive values."""
    return "%04X" % (value | 0x8000 if value >= 0 else -value)


class Controller:
    # Positions of the clock words in the P parameter: second, minute, hour, weekday, day,
    # month, year.
    CLOCK = ["second", "minute", "hour", "weekday", "day", "month", "year"]

    # DR2 objects, properties, tags and errors
    DEVICE, INFO_TEXT, BRANDING_MODE, ABOUT_TEXT = 1, 506, 507, 508
    FIRMWARE_FILE, FILES = 1300, (1300, 1301, 1302, 1304)
    FILE_SIZE, FIRMWARE_REVISION, MODEL_NAME, PRESENT_VALUE = 42, 44, 70, 85
    FIRMWARE_DATE, BOOTLOADER_VERSION = 512, 513
    UNSIGNED, STRING, DATETIME = 2, 7, 13
    UNKNOWN_OBJECT, UNKNOWN_PROPERTY = 50287, 50544
    WARM_START = 1

    def __init__(self, address, model, version, model_name=None):
        self.address = address
        self.model = model
        self.version = version
        self.words = {}       # (parameter letter, position) -> 16-bit word
        self.extended = {}    # extended parameter (EP, float) -> 8 hex digits
        self.clock_offset = datetime.timedelta()
        self.weekday = None
        self.model_name = model_name or model
        self.firmware = "V" + version
        self.firmware_date = datetime.datetime(2019, 1, 1)
        self.texts = {self.INFO_TEXT: "", self.ABOUT_TEXT: ""}
        self.branding_mode = 2
        self.files = {f: bytearray() for f in self.FILES}
        self.bootloader = False
        self.program = bytearray(b"\xff" * 0x10000)
        self.eeprom = bytearray(b"\xff" * 0x10000)
        if model.isdigit():
            self.files[1302] = user_database(int(model), bytes(range(64)))

    def now(self):
        return datetime.datetime.now() + self.clock_offset

    def clock_word(self, pos):
        t = self.now()
        if self.CLOCK[pos] == "weekday":
            value = t.weekday() if self.weekday is None else self.weekday
        elif self.CLOCK[pos] == "year":
            value = t.year % 100
        else:
            value = getattr(t, self.CLOCK[pos])
        return value + 0x8000

    def set_clock(self, pos, value):
        if self.CLOCK[pos] == "weekday":
            self.weekday = value
            return
        field = self.CLOCK[pos]
        if field == "year":
            value += 2000
        t = self.now()
        try:
            t = t.replace(**{field: value})
        except ValueError:
            return False
        self.clock_offset += t - self.now()
        return True

    def read(self, letter, mask):
        positions = [p for p in range(15, -1, -1) if mask & (1 << p)]
        if letter == "P" and mask & 0x7F == mask and mask:
            return "".join("%04X" % self.clock_word(p) for p in positions)
        return "".join("%04X" % self.words.get((letter, p), 0x8000) for p in positions)

    def write(self, letter, mask, value):
        for p in range(16):
            if mask & (1 << p):
                if letter == "P" and p < 7:
                    self.set_clock(p, value & 0x7FFF)
                else:
                    self.words[(letter, p)] = value

    def handle(self, command):
        """Answers one request (what follows the address, checksum dropped), or None. An
        extended character before the parameter letter is part of the parameter's name."""
        extended = command[0] if command[0] in "{|(+)<->" else ""
        letter, rest = command[len(extended)], command[len(extended) + 1:]
        if command == "a0003":
            return reply("V" + self.version + self.model)
        if command.startswith("A0001") and len(command) == 9:
            self.address = int(command[7:9], 16)
            return None
        if command.startswith("A0080"):
            self.bootloader = True
            return "A\r"
        try:
            if letter.upper() == "H" and len(rest) in (4, 8) and 1 <= int(rest[:2], 16) <= 12 and int(rest[2:4], 16):
                # A holiday period: H, the period (01 to 0C) and a position mask, two digits each.
                # Each period keeps its own words, as the parameter H01 to H0C.
                letter, rest = letter + rest[:2], "00" + rest[2:]
            if len(rest) == 4:
                return reply(self.read(extended + letter.upper(), int(rest, 16)))
            if len(rest) == 8 and letter.isupper():
                self.write(extended + letter, int(rest[:4], 16), int(rest[4:], 16))
                return "A\r"
            if letter.islower():
                return reply(self.extended.get(extended + letter.upper() + rest, "00000000"))
            if len(rest) > 8:
                self.extended[extended + letter + rest[:-8]] = rest[-8:]
                return "A\r"
        except ValueError:
            return "N07\r"
        return "N01\r"


    def read_property(self, instance, prop):
        if instance == self.DEVICE:
            if prop == self.MODEL_NAME:
                return self.STRING, self.model_name.encode("latin-1")
            if prop == self.FIRMWARE_REVISION:
                return self.STRING, self.firmware.encode("latin-1")
            if prop == self.BOOTLOADER_VERSION:
                return self.STRING, b"V1.00"
            if prop == self.FIRMWARE_DATE:
                d = self.firmware_date
                return self.DATETIME, struct.pack("<HBBBBBBBB", d.year, d.month, d.day, d.isoweekday(), 0,
                                                  d.hour, d.minute, d.second, 0)
        elif instance in self.texts and prop == self.PRESENT_VALUE:
            return self.STRING, self.texts[instance].encode("latin-1")
        elif instance == self.BRANDING_MODE and prop == self.PRESENT_VALUE:
            return self.UNSIGNED, struct.pack("<I", self.branding_mode)
        elif instance in self.files and prop == self.FILE_SIZE:
            return self.UNSIGNED, struct.pack("<I", len(self.files[instance]))
        else:
            return self.UNKNOWN_OBJECT, None
        return self.UNKNOWN_PROPERTY, None

    def write_property(self, instance, prop, tag, data):
        if instance in self.texts and prop == self.PRESENT_VALUE:
            self.texts[instance] = data.decode("latin-1")
        elif instance == self.BRANDING_MODE and prop == self.PRESENT_VALUE:
            self.branding_mode = struct.unpack("<I", data)[0]
        elif instance in self.files and prop == self.FILE_SIZE and struct.unpack("<I", data)[0] == 0:
            self.files[instance] = bytearray()
        else:
            return self.UNKNOWN_PROPERTY
        return 0

    def reinitialize(self, state):
        """A warm start runs the firmware file written last: its descriptor names the firmware
        revision (bytes 1 to 15) and its time stamp (bytes 36 to 39) the firmware date."""
        image = self.files[self.FIRMWARE_FILE]
        if state == self.WARM_START and len(image) >= 64:
            self.firmware = image[1:16].decode("latin-1").rstrip("\0")
            self.firmware_date = datetime.datetime(1970, 1, 1) + datetime.timedelta(
                seconds=struct.unpack_from("<I", image, 36)[0])
        return 0

    def dr2(self, command, payload):
        """Answers one DR2 request: the response payload."""
        if command == 2:    # ReadProperty
            instance, prop, _ = struct.unpack_from("<III", payload)
            tag, data = self.read_property(instance, prop)
            if data is None:
                return struct.pack("<H", tag)
            return struct.pack("<HBB", 0, tag, 0) + data
        if command == 3:    # WriteProperty
            instance, prop, _, _, tag, length = struct.unpack_from("<IIIBBH", payload)
            return struct.pack("<H", self.write_property(instance, prop, tag, payload[16:16 + length]))
        if command == 4:    # AtomicReadFile
            instance, start, count = struct.unpack_from("<iii", payload)
            if instance not in self.files:
                return struct.pack("<H", self.UNKNOWN_OBJECT)
            data = bytes(self.files[instance][start:start + count])
            eof = start + len(data) >= len(self.files[instance])
            return struct.pack("<HBBI", 0, eof, 0, len(data)) + data
        if command == 5:    # AtomicWriteFile
            instance, start, length = struct.unpack_from("<iii", payload)
            if instance not in self.files:
                return struct.pack("<H", self.UNKNOWN_OBJECT)
            data = self.files[instance]
            data[len(data):start] = bytes(max(0, start - len(data)))
            data[start:start + length] = payload[12:12 + length]
            return struct.pack("<H", 0)
        if command == 6:    # ReinitializeDevice (any password)
            return struct.pack("<H", self.reinitialize(struct.unpack_from("<H", payload)[0]))
        return struct.pack("<H", self.UNKNOWN_OBJECT)


def boot_reply(data=b""):
    """A bootloader reply: 'A', the data in hex and a checksum that makes the byte sum 0."""
    return "A" + (data + bytes([-sum(data) & 0xFF])).hex().upper() + "\r" if data else "A\r"


def bootloader(controller, packet):
    """Answers one bootloader packet: address, command, position, address high and low,
    length, data (all bytes) and a checksum that makes the byte sum 0."""
    if sum(packet) & 0xFF:
        return None
    command, pos, where, length, data = packet[1], packet[2], packet[3] << 8 | packet[4], packet[5], packet[6:-1]
    memory = controller.eeprom if command in (3, 4) else controller.program
    if command in (0, 3):       # read
        return boot_reply(bytes(memory[where:where + length]))
    if command in (1, 4):       # write: a program block is written a quarter (pos) at a time
        start = where + (16 * pos if command == 1 else 0)
        memory[start:start + len(data)] = data
    elif command == 2:          # erase length blocks of 64 bytes
        memory[where:where + 64 * length] = b"\xff" * (64 * length)
    elif command == 5:          # run the user program: no reply
        controller.bootloader = False
        return None
    elif command == 6 and controller.eeprom[0xFFFF] == 0:
        controller.bootloader = False   # reset into the user program, as its EEPROM flag says
    return boot_reply()


def dr2_reply(address, encoded_base64, command, payload):
    """A DR2 response frame: '<' AA '|' z|Z LLLL CCCC PAYLOAD RRRR KK CR."""
    command |= 0x8000
    body = base64.b64encode(payload).decode() if encoded_base64 else payload.hex().upper()
    crc = crc16(payload, crc16(struct.pack("<H", command)))
    text = "%02X|%s%04X%04X%s%04X" % (address, "z" if encoded_base64 else "Z", len(payload), command, body, crc)
    return "<" + text + checksum(text) + "\r"


class ZigbeeNode:
    """A ZigBee node's settings, by command code, as the hex text a get returns."""
    def __init__(self, short, device_type, children, obdavio, ieee):
        self.values = {0x00: children, 0x01: "0105", 0x02: device_type, 0x03: "1234", 0x04: obdavio,
                       0x06: "000A", 0x07: ieee, 0x08: "00000800", 0x0D: "C8" + "0000", 0x16: "000B",
                       0x17: short}

    def handle(self, command):
        """'z' CC gets a setting; 'Z' CC param sets it (0E and 0F reset the network)."""
        code = int(command[1:3], 16)
        if command[0] == "z":
            if code not in self.values:
                return "N01\r"
            payload = self.values[code]
            length = "%02X" % (len(payload) + 4)
            return "A" + length + payload + checksum(length + payload) + "\r"
        if code in (0x0E, 0x0F):
            return "A\r"
        if code in self.values and len(command) > 3:
            self.values[code] = command[3:]
            return "A\r"
        return "N01\r"


def zigbee_network():
    return {0x0000: ZigbeeNode("0000", "0", "1A2B3C4D", "", "0807060504030201"),
            0x1A2B: ZigbeeNode("1A2B", "1", "", "F3", "1817161514131211"),
            0x3C4D: ZigbeeNode("3C4D", "2", "", "F4", "2827262524232221")}


class Line:
    def __init__(self, controllers, zigbee=None):
        self.controllers = controllers
        self.zigbee = zigbee or {}

    def frame(self, text):
        """Answers one frame (CR dropped), or None when no controller has its address."""
        if text.startswith("%") and self.zigbee and len(text) >= 10:
            body, kk = text[1:-2], text[-2:]
            node = self.zigbee.get(0 if body[:4] == "FFFF" else int(body[:4], 16))
            if node is None:
                return None
            return node.handle(body[4:]) if kk == checksum(body) else "N02\r"
        if not text.startswith(">") or len(text) < 5:
            return None
        body, kk = text[1:-2], text[-2:]
        try:
            address = int(body[:2], 16)
        except ValueError:
            return None
        controller = next((c for c in self.controllers if c.address == address), None)
        if controller is None:
            return None
        if controller.bootloader:
            try:
                return bootloader(controller, bytes.fromhex(text[1:]))
            except ValueError:
                return None
        if kk != "??" and kk != checksum(body):
            return "N02\r"
        if body[2:4] in ("|z", "|Z"):
            encoded_base64 = body[3] == "z"
            command, encoded = int(body[8:12], 16), body[12:-4]
            payload = base64.b64decode(encoded) if encoded_base64 else bytes.fromhex(encoded)
            if crc16(payload, crc16(struct.pack("<H", command))) != int(body[-4:], 16):
                return None
            return dr2_reply(address, encoded_base64, command, controller.dr2(command, payload))
        return controller.handle(body[2:])


def main():
    parser = argparse.ArgumentParser(description=__doc__.splitlines()[0])
    parser.add_argument("--link", action="append", default=[], help="path to link to the line")
    parser.add_argument("--controller", action="append", default=[],
                        help="ADDRESS(hex):MODEL:VERSION(4 digits)[:MODEL NAME]")
    parser.add_argument("--word", action="append", default=[],
                        help="a starting value: ADDRESS(hex):PARAMETER:POSITION=WORD(hex)")
    parser.add_argument("--zigbee", action="store_true", help="also play a ZigBee gateway and nodes")
    args = parser.parse_args()
    controllers = []
    for spec in args.controller:
        address, model, version, *name = spec.split(":")
        controllers.append(Controller(int(address, 16), model, version, *name))
    for spec in args.word:
        place, value = spec.split("=")
        address, letter, pos = place.split(":")
        controller = next(c for c in controllers if c.address == int(address, 16))
        controller.write(letter.upper(), 1 << int(pos), int(value, 16))
    line = Line(controllers, zigbee_network() if args.zigbee else None)

    master, slave = os.openpty()
    tty.setraw(slave)
    for link in args.link:
        if os.path.lexists(link):
            os.unlink(link)
        os.symlink(os.ttyname(slave), link)

    def stop(*_):
        for link in args.link:
            if os.path.islink(link):
                os.unlink(link)
        sys.exit(0)
    signal.signal(signal.SIGTERM, stop)
    signal.signal(signal.SIGINT, stop)
    print("ready", os.ttyname(slave), flush=True)

    pending = ""
    while True:
        pending += os.read(master, 4096).decode("latin-1")
        while "\r" in pending:
            text, pending = pending.split("\r", 1)
            try:
                answer = line.frame(text)
            except (IndexError, ValueError, struct.error):
                answer = None   # a controller ignores a frame that it cannot parse
            if answer:
                os.write(master, answer.encode("latin-1"))


if __name__ == "__main__":
    main()
