#!/usr/bin/env bash
# Runs the web host for one web root: fastcgi-mono-server4 on 127.0.0.1:PORT+10000 behind its own
# nginx on 127.0.0.1:PORT (DESIGN.md "Runtime"). Config, pid and log files go to run/NAME/, so
# several hosts on different ports can run side by side; stop touches only what start started.
# Usage: tools/host.sh start NAME WEBROOT PORT
#        tools/host.sh stop NAME
set -e
cd "$(dirname "$0")/.."
RUN=$(pwd)/run/$2

stop_host() {
  for p in nginx fastcgi; do
    [ -f "$RUN/$p.pid" ] || continue
    pid=$(cat "$RUN/$p.pid")
    kill "$pid" 2>/dev/null || true
    for i in $(seq 1 50); do kill -0 "$pid" 2>/dev/null || break; sleep 0.2; done
    rm -f "$RUN/$p.pid"
  done
}

case "$1" in
stop)
  stop_host
  ;;
start)
  WEBROOT=$(cd "$3" && pwd)
  PORT=$4
  FCGI=$((PORT + 10000))
  stop_host
  for p in $PORT $FCGI; do
    if (echo >"/dev/tcp/127.0.0.1/$p") 2>/dev/null; then echo "port $p is in use" >&2; exit 1; fi
  done
  mkdir -p "$RUN/tmp"
  MONO_IOMAP=all setsid nohup fastcgi-mono-server4 "/applications=/:$WEBROOT" "/socket=tcp:127.0.0.1:$FCGI" \
    "/logfile=$RUN/fastcgi.log" /loglevels=Standard >"$RUN/fastcgi.out" 2>&1 </dev/null &
  echo $! >"$RUN/fastcgi.pid"
  cat >"$RUN/nginx.conf" <<EOF
$( [ "$(id -u)" = 0 ] && echo "user root;" )
worker_processes 1;
pid $RUN/nginx.pid;
error_log $RUN/nginx-error.log;
events { worker_connections 256; }
http {
  access_log $RUN/nginx-access.log;
  client_body_temp_path $RUN/tmp/body;
  fastcgi_temp_path $RUN/tmp/fastcgi;
  proxy_temp_path $RUN/tmp/proxy;
  uwsgi_temp_path $RUN/tmp/uwsgi;
  scgi_temp_path $RUN/tmp/scgi;
  client_max_body_size 20m;
  server {
    listen 127.0.0.1:$PORT;
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_read_timeout 300;
      fastcgi_pass 127.0.0.1:$FCGI;
    }
  }
}
EOF
  nginx -e "$RUN/nginx-error.log" -p "$RUN" -c "$RUN/nginx.conf"
  # The first request starts ASP.NET and compiles the views.
  for i in $(seq 1 120); do
    curl -sf -o /dev/null "http://127.0.0.1:$PORT/" && exit 0
    sleep 1
  done
  echo "the web program did not answer on http://127.0.0.1:$PORT/ (logs in $RUN)" >&2
  exit 1
  ;;
*)
  echo "usage: tools/host.sh start NAME WEBROOT PORT | stop NAME" >&2
  exit 2
  ;;
esac
