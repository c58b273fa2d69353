#!/usr/bin/env bash
# One command from a clean checkout: installs what is needed, builds, starts the services the
# tests use (MariaDB on 127.0.0.1:3306, slapd on 127.0.0.1:3389) and runs every test.
# TELBILL_TEST_DB names the test database (default telbill_test); it is recreated by the tests.
set -e
cd "$(dirname "$0")/.."
export MONO_IOMAP=all
bash tools/install.sh
bash tools/db.sh "${TELBILL_TEST_DB:-telbill_test}"
bash tools/ldap.sh
dotnet build TelBill.slnx -nologo -v q
dotnet test tests/TelBill.Tests/TelBill.Tests.csproj --no-build -nologo
