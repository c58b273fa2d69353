#!/usr/bin/env bash
# Starts an OpenLDAP directory (Debian slapd) on 127.0.0.1:${TELBILL_LDAP_PORT:-3389} when it isn't
# running, with its own config and data under run/ldap, and loads tests/ldap/directory.ldif
# when the base entry dc=telbill,dc=test is missing. Bind: cn=admin,dc=telbill,dc=test / telbill.
# Entries return distinguishedName in the Active Directory form ("CN=..,OU=..,DC=.."), which
# EmployeeManager.Sync reads: kept as adDistinguishedName (tests/ldap/ad.schema), mapped by rwm.
set -e
cd "$(dirname "$0")/.."
PORT=${TELBILL_LDAP_PORT:-3389}
URI=ldap://127.0.0.1:$PORT/
DIR=$PWD/run/ldap
BASE=dc=telbill,dc=test
if ! ldapsearch -x -H "$URI" -b "" -s base >/dev/null 2>&1; then
  rm -rf "$DIR" && mkdir -p "$DIR/data"
  cat > "$DIR/slapd.conf" <<CONF
include /etc/ldap/schema/core.schema
include /etc/ldap/schema/cosine.schema
include /etc/ldap/schema/inetorgperson.schema
include $PWD/tests/ldap/ad.schema
modulepath /usr/lib/ldap
moduleload back_mdb
moduleload rwm
pidfile $DIR/slapd.pid
database mdb
suffix "$BASE"
rootdn "cn=admin,$BASE"
rootpw telbill
directory $DIR/data
overlay rwm
rwm-map attribute distinguishedName adDistinguishedName
CONF
  slapd -h "$URI" -f "$DIR/slapd.conf"
  for i in $(seq 1 30); do ldapsearch -x -H "$URI" -b "" -s base >/dev/null 2>&1 && break; sleep 1; done
fi
if ! ldapsearch -x -H "$URI" -b "$BASE" -s base >/dev/null 2>&1; then
  ldapadd -x -H "$URI" -D "cn=admin,$BASE" -w telbill -f tests/ldap/directory.ldif >/dev/null
fi
