#!/usr/bin/env bash
# Stops the web program that tools/start.sh started (same TELBILL_PORT, default 8080).
# MariaDB keeps running.
cd "$(dirname "$0")/.."
bash tools/host.sh stop "web-${TELBILL_PORT:-8080}"
