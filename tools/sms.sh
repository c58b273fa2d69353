#!/usr/bin/env bash
# The SMS platform stand-in (stubs/SmsPlatform) on 127.0.0.1:PORT, with its data file
# stubs/SmsPlatform/accounts.txt; the web program's MsgURL points at it.
# Usage: tools/sms.sh start [PORT]   (starts it when nothing answers on PORT; default 8090)
#        tools/sms.sh stop [PORT]    (stops the one that start started)
set -e
cd "$(dirname "$0")/.."
PORT=${2:-8090}
PID=run/sms-$PORT.pid
EXE=stubs/SmsPlatform/bin/Debug/net48/SmsPlatform.exe
case "$1" in
start)
  [ -f "$EXE" ] || dotnet build stubs/SmsPlatform/SmsPlatform.csproj -nologo -v q
  if ! curl -s -o /dev/null "http://127.0.0.1:$PORT/"; then
    mkdir -p run
    setsid nohup mono "$EXE" "$PORT" stubs/SmsPlatform/accounts.txt >"run/sms-$PORT.log" 2>&1 </dev/null &
    echo $! >"$PID"
    for i in $(seq 1 30); do curl -s -o /dev/null "http://127.0.0.1:$PORT/" && break; sleep 0.5; done
  fi
  echo "SMS platform stand-in: http://127.0.0.1:$PORT/"
  ;;
stop)
  [ -f "$PID" ] && kill "$(cat "$PID")" 2>/dev/null || true
  rm -f "$PID"
  ;;
*)
  echo "usage: tools/sms.sh start|stop [PORT]" >&2
  exit 2
  ;;
esac
