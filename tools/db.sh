#!/usr/bin/env bash
# Starts MariaDB on 127.0.0.1:3306 when it isn't running, and creates the database DB (default
# telbill) from db/schema.sql when it doesn't exist. Account: telbill / telbill (see README).
# Usage: tools/db.sh [DB] [--fresh]   (--fresh drops and recreates DB)
set -e
cd "$(dirname "$0")/.."
DB=${1:-telbill}
if ! mysqladmin ping --silent 2>/dev/null; then
  mkdir -p /run/mysqld && chown mysql:mysql /run/mysqld 2>/dev/null || true
  [ -d /var/lib/mysql/mysql ] || mysql_install_db --user=mysql >/dev/null
  (mysqld_safe --bind-address=127.0.0.1 --port=3306 >/dev/null 2>&1 &)
  for i in $(seq 1 60); do mysqladmin ping --silent 2>/dev/null && break; sleep 1; done
fi
mysql -uroot <<SQL
CREATE USER IF NOT EXISTS 'telbill'@'localhost' IDENTIFIED BY 'telbill';
CREATE USER IF NOT EXISTS 'telbill'@'127.0.0.1' IDENTIFIED BY 'telbill';
GRANT ALL ON *.* TO 'telbill'@'localhost';
GRANT ALL ON *.* TO 'telbill'@'127.0.0.1';
SQL
[ "${2:-}" = "--fresh" ] && mysql -uroot -e "DROP DATABASE IF EXISTS \`$DB\`"
if [ -z "$(mysql -uroot -N -e "SHOW DATABASES LIKE '$DB'")" ]; then
  mysql -uroot -e "CREATE DATABASE \`$DB\` DEFAULT CHARACTER SET utf8mb4"
  mysql -uroot --default-character-set=utf8mb4 "$DB" < db/schema.sql
fi
