#!/usr/bin/env bash
# The start command: installs what is missing, starts MariaDB when it isn't running (creating the
# database telbill from db/schema.sql the first time), starts the SMS platform stand-in (MsgURL,
# 127.0.0.1:8090), builds the web program and runs it (fastcgi-mono-server4 behind nginx, on
# 127.0.0.1); prints the address. tools/stop.sh stops it.
# Usage: tools/start.sh   (port: TELBILL_PORT, default 8080)
set -e
cd "$(dirname "$0")/.."
PORT=${TELBILL_PORT:-8080}
bash tools/install.sh
bash tools/db.sh telbill
bash tools/sms.sh start 8090
dotnet build ReportWeb_MVC/ReportWeb_MVC.csproj -nologo -v q
bash tools/host.sh start "web-$PORT" ReportWeb_MVC "$PORT"
echo "ReportWeb_MVC: http://127.0.0.1:$PORT/  (sign in: admin / admin)"
