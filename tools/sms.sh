#!/usr/bin/env bash
# Starts the SMS platform stand-in (stubs/SmsPlatform, built by the solution) on 127.0.0.1:PORT
# when nothing answers there yet, with its data file stubs/SmsPlatform/accounts.txt.
# Usage: tools/sms.sh [PORT]   (default: SMS_PORT, else 8090). The web program's MsgURL points at it.
set -e
cd "$(dirname "$0")/.."
PORT=${1:-${SMS_PORT:-8090}}
EXE=stubs/SmsPlatform/bin/Debug/net48/SmsPlatform.exe
[ -f "$EXE" ] || dotnet build stubs/SmsPlatform/SmsPlatform.csproj -nologo -v q
if ! curl -s -o /dev/null "http://127.0.0.1:$PORT/"; then
  mkdir -p run
  nohup mono "$EXE" "$PORT" stubs/SmsPlatform/accounts.txt >"run/sms-$PORT.log" 2>&1 &
  echo $! >"run/sms-$PORT.pid"
  for i in $(seq 1 30); do curl -s -o /dev/null "http://127.0.0.1:$PORT/" && break; sleep 0.5; done
fi
echo "SMS platform stand-in: http://127.0.0.1:$PORT/"
