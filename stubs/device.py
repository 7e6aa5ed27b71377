#!/usr/bin/env python3
"""Stand-in for the building controllers on one serial line (no controller is here).

It opens a pseudo-terminal pair, links the program's end as each LINK path (for example COM5 in
the program's working folder, which Mono's SerialPort opens by that name) and plays one or more
controllers on the other end. Each controller has an address, a model ID and a version, and
answers the ASCII protocol from a table of 16-bit words per parameter and position that writes
change. Run with LD_PRELOAD=libptyserial.so in the program (ptyserial.c) so that Mono can open
the pseudo-terminal.

    device.py --link COM5 --controller 0A:4020:1014 --controller 0C:SZ1025B:0310 --word 0A:A:0=81F4
"""
import argparse
import datetime
import os
import signal
import sys
import tty


def checksum(text):
    return "%02X" % (sum(ord(c) for c in text) & 0xFF)


def reply(data):
    return "A" + data + checksum(data) + "\r"


def word(value):
    """A value as a sign-magnitude data word: bit 15 set for positive values."""
    return "%04X" % (value | 0x8000 if value >= 0 else -value)


class Controller:
    # Positions of the clock words in the P parameter: second, minute, hour, weekday, day,
    # month, year.
    CLOCK = ["second", "minute", "hour", "weekday", "day", "month", "year"]

    def __init__(self, address, model, version):
        self.address = address
        self.model = model
        self.version = version
        self.words = {}       # (parameter letter, position) -> 16-bit word
        self.extended = {}    # extended parameter (EP, float) -> 8 hex digits
        self.clock_offset = datetime.timedelta()
        self.weekday = None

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
        """Answers one request (what follows the address, checksum dropped), or None."""
        letter, rest = command[0], command[1:]
        if command == "a0003":
            return reply("V" + self.version + self.model)
        if command.startswith("A0001") and len(command) == 9:
            self.address = int(command[7:9], 16)
            return None
        try:
            if len(rest) == 4:
                return reply(self.read(letter.upper(), int(rest, 16)))
            if len(rest) == 8 and letter.isupper():
                self.write(letter, int(rest[:4], 16), int(rest[4:], 16))
                return "A\r"
            if letter.islower():
                return reply(self.extended.get(letter.upper() + rest, "00000000"))
            if len(rest) > 8:
                self.extended[letter + rest[:-8]] = rest[-8:]
                return "A\r"
        except ValueError:
            return "N07\r"
        return "N01\r"


class Line:
    def __init__(self, controllers):
        self.controllers = controllers

    def frame(self, text):
        """Answers one frame (CR dropped), or None when no controller has its address."""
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
        if kk != "??" and kk != checksum(body):
            return "N02\r"
        return controller.handle(body[2:])


def main():
    parser = argparse.ArgumentParser(description=__doc__.splitlines()[0])
    parser.add_argument("--link", action="append", default=[], help="path to link to the line")
    parser.add_argument("--controller", action="append", default=[],
                        help="ADDRESS(hex):MODEL:VERSION(4 digits)")
    parser.add_argument("--word", action="append", default=[],
                        help="a starting value: ADDRESS(hex):PARAMETER:POSITION=WORD(hex)")
    args = parser.parse_args()
    controllers = []
    for spec in args.controller:
        address, model, version = spec.split(":")
        controllers.append(Controller(int(address, 16), model, version))
    for spec in args.word:
        place, value = spec.split("=")
        address, letter, pos = place.split(":")
        controller = next(c for c in controllers if c.address == int(address, 16))
        controller.write(letter.upper(), 1 << int(pos), int(value, 16))
    line = Line(controllers)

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
            answer = line.frame(text)
            if answer:
                os.write(master, answer.encode("latin-1"))


if __name__ == "__main__":
    main()
