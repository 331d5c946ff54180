#!/bin/sh
# Stand-in for the SM902 Pater Noster / carousel storage cabinets, which the program drives over a
# serial port (Tools.PaterNoster.Drive, ports from EPDB_ini.json "Hardware"). It makes a
# pseudo-terminal with socat whose program end is the stable path $ZENRERO_SM902_PORT
# (default /tmp/zenrero-sm902: name it as SM902PTdrivePort / SM902CAdrivePort) and appends every
# byte written to it to $ZENRERO_SM902_BYTES (default /tmp/zenrero-sm902.bytes). It answers nothing.
# Mono's SerialPort can open the pseudo-terminal only with the modem-line stand-in ptymodem.c
# loaded: this script builds it as /tmp/zenrero-ptymodem.so; start the program with
# LD_PRELOAD=/tmp/zenrero-ptymodem.so. Runs until stopped (kill its process id).
PORT="${ZENRERO_SM902_PORT:-/tmp/zenrero-sm902}"
BYTES="${ZENRERO_SM902_BYTES:-/tmp/zenrero-sm902.bytes}"
cc -shared -fPIC -o /tmp/zenrero-ptymodem.so "$(dirname "$0")/ptymodem.c" -ldl || exit 1
CHILD=""
trap '[ -n "$CHILD" ] && kill "$CHILD" 2>/dev/null; rm -f "$PORT"; exit 0' INT TERM
# socat keeps the pseudo-terminal across the program's open/close of the port; it is made again
# should socat end.
while :; do
    socat -u "pty,raw,echo=0,link=$PORT" "open:$BYTES,creat,append" &
    CHILD=$!
    wait "$CHILD"
done
