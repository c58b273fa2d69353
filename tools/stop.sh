#!/usr/bin/env bash
# Stops the web program that tools/start.sh started (same TELBILL_PORT, default 8080) and the SMS
# platform stand-in.
# MariaDB keeps running.
cd "$(dirname "$0")/.."
bash tools/host.sh stop "web-${TELBILL_PORT:-8080}"
bash tools/sms.sh stop 8090
