#!/usr/bin/env bash
# Stand-in for the Oracle server: starts MariaDB on 127.0.0.1 with sql_mode=ORACLE if it isn't
# running, makes the database and user named in the given App.config anew (an Oracle user is its
# own schema), and loads src/schema.sql and then any further SQL files given (seed rows).
# Usage: stubs/start-db.sh CONFIG [SQL...]
set -e
here=$(cd "$(dirname "$0")" && pwd)
config=$1
shift
setting() { sed -n "s/.*key=\"$1\" *value=\"\([^\"]*\)\".*/\1/p" "$config"; }
user=$(setting UserName)
password=$(setting DBPassWord)
port=$(setting DataSource | sed -n 's/^[^:\/]*:\([0-9]*\).*/\1/p')

if ! mariadb-admin ping >/dev/null 2>&1; then
  mkdir -p /run/mysqld
  chown mysql:mysql /run/mysqld
  [ -d /var/lib/mysql/mysql ] || mariadb-install-db --user=mysql >/dev/null
  mariadbd --user=mysql --bind-address=127.0.0.1 --port="${port:-3306}" --sql-mode=ORACLE >/tmp/mariadb.log 2>&1 &
  for i in $(seq 60); do mariadb-admin ping >/dev/null 2>&1 && break; sleep 1; done
fi

mariadb -uroot <<SQL
SET GLOBAL sql_mode = 'ORACLE';
DROP DATABASE IF EXISTS \`$user\`;
CREATE DATABASE \`$user\` CHARACTER SET utf8mb4;
CREATE USER IF NOT EXISTS '$user'@'%' IDENTIFIED BY '$password';
GRANT ALL ON \`$user\`.* TO '$user'@'%';
SQL

# PL/SQL blocks end with a line "/": the client takes them with another delimiter
for file in "$here/../src/schema.sql" "$@"; do
  awk '/^CREATE OR REPLACE FUNCTION/ { print "DELIMITER //" } /^\/$/ { print "//"; print "DELIMITER ;"; next } { print }' "$file"
done | mariadb -uroot --default-character-set=utf8mb4 "$user"
