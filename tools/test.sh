#!/usr/bin/env bash
# One command from a clean checkout: installs what is needed, builds, starts the services the
# tests use (MariaDB on 127.0.0.1:3306; slapd on 127.0.0.1:3389; the web program on
# 127.0.0.1:TELBILL_TEST_PORT, default 8081, and the SMS platform stand-in on that port + 20000) and runs
# every test, then stops the web host and the stand-in it started.
# TELBILL_TEST_DB names the test database (default telbill_test); it is recreated by the tests.
set -e
cd "$(dirname "$0")/.."
export MONO_IOMAP=all
DB=${TELBILL_TEST_DB:-telbill_test}
PORT=${TELBILL_TEST_PORT:-8081}
SMS_PORT=$((PORT + 20000))
bash tools/install.sh
bash tools/db.sh "$DB"
bash tools/ldap.sh
dotnet build TelBill.slnx -nologo -v q
# The web tests use the program as the start command runs it, on the test database: a copy of the
# web root under run/ whose connection names that database.
RUN=run/test-$PORT
bash tools/host.sh stop "test-$PORT"
rm -rf "$RUN/root" && mkdir -p "$RUN/root"
cp -a ReportWeb_MVC/. "$RUN/root/"
rm -rf "$RUN/root/\\Temp" "$RUN/root/Logs"
sed -i "s/Database=telbill;/Database=$DB;/; s#127.0.0.1:8090/#127.0.0.1:$SMS_PORT/#" "$RUN/root/Web.config"
trap 'bash tools/host.sh stop "test-$PORT"; bash tools/sms.sh stop "$SMS_PORT"' EXIT
bash tools/sms.sh start "$SMS_PORT"
bash tools/host.sh start "test-$PORT" "$RUN/root" "$PORT"
TELBILL_WEB_URL=http://127.0.0.1:$PORT/ dotnet test tests/TelBill.Tests/TelBill.Tests.csproj --no-build -nologo
