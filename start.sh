#!/usr/bin/env bash
# Starts the program as a user runs it here: builds it, starts the device stand-in (stubs/device.py)
# on a pseudo-terminal linked to $PORT with the devices of $DEVICES, then the program under Mono
# with the pty library preloaded. Without a display it starts Xvfb on :99 (screenshots:
# DISPLAY=:99 import -window root shot.png).
set -e
cd "$(dirname "$0")"
DEVICES=${DEVICES:-stubs/devices.json}
PORT=${PORT:-/dev/ttyUSB0}

dotnet build src/FENDARIA.csproj -nologo -v q
gcc -shared -fPIC -o stubs/ptyfix.so stubs/ptyfix.c -ldl

python3 stubs/device.py --devices "$DEVICES" --port "$PORT" &
pids=$!
trap 'kill $pids 2>/dev/null' EXIT
if [ -z "$DISPLAY" ]; then
  Xvfb :99 -screen 0 1400x900x24 -nolisten tcp &
  pids="$pids $!"
  export DISPLAY=:99
fi
sleep 1

export MONO_IOMAP=all FONTCONFIG_FILE=$PWD/stubs/fonts.conf LD_PRELOAD=$PWD/stubs/ptyfix.so
cd src/bin/Debug/net48
mono FENDARIA.exe
