#!/usr/bin/env bash
# Installs what the build, the program and the tests need (Debian packages), when missing.
set -e
PKGS="curl mono-complete mariadb-server nginx mono-fastcgi-server4 fonts-arphic-gbsn00lp slapd ldap-utils"
missing=""
for p in $PKGS; do dpkg -s "$p" >/dev/null 2>&1 || missing="$missing $p"; done
if [ -n "$missing" ]; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $missing >/dev/null
fi
