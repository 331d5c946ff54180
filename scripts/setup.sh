#!/usr/bin/env bash
# Installs what the program needs here (Mono, Xvfb, MariaDB, socat), starts MariaDB,
# creates the database `epdb` and its account on 127.0.0.1, loads the schema, builds the solution.
set -euo pipefail
cd "$(dirname "$0")/.."

need=()
command -v mono >/dev/null || need+=(mono-devel)
command -v xvfb-run >/dev/null || need+=(xvfb xauth)
command -v mariadbd >/dev/null || need+=(mariadb-server)
command -v socat >/dev/null || need+=(socat)
if [ ${#need[@]} -gt 0 ]; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq "${need[@]}" >/dev/null
fi

# Server settings the program relies on: non-strict sql_mode, utf8mb4, case-sensitive table names.
cat > /etc/mysql/mariadb.conf.d/99-zenrero.cnf <<'CNF'
[mysqld]
bind-address = 127.0.0.1
sql_mode = NO_ENGINE_SUBSTITUTION
character-set-server = utf8mb4
collation-server = utf8mb4_general_ci
lower_case_table_names = 0
CNF
if ! mariadb-admin ping >/dev/null 2>&1; then
    service mariadb start >/dev/null || service mariadb restart >/dev/null
fi
for i in $(seq 1 30); do mariadb-admin ping >/dev/null 2>&1 && break; sleep 1; done

mariadb <<'SQL'
DROP DATABASE IF EXISTS epdb;
CREATE DATABASE epdb CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci;
CREATE USER IF NOT EXISTS 'epdb'@'127.0.0.1' IDENTIFIED BY 'epdb';
CREATE USER IF NOT EXISTS 'epdb'@'localhost' IDENTIFIED BY 'epdb';
GRANT ALL PRIVILEGES ON epdb.* TO 'epdb'@'127.0.0.1';
GRANT ALL PRIVILEGES ON epdb.* TO 'epdb'@'localhost';
FLUSH PRIVILEGES;
SQL
mariadb epdb < ZenreRo/Database/schema.sql

dotnet build ZenreRo.sln -nologo -v q
