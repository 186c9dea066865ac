#!/usr/bin/env bash
# Stand-in for SQL Server: starts PostgreSQL 15 on 127.0.0.1 on a port of its own, with its data
# under /tmp, unless it already answers there; makes the database with the text-to-uuid cast and the schema
# (a new database whenever schema.sql changes); exports its connection string as TIMETRACK_DB; then
# runs the command it is given. PostgreSQL refuses root, so as root it runs as the user postgres.
set -euo pipefail
root="$(cd "$(dirname "$0")/.." && pwd)"
bin=/usr/lib/postgresql/15/bin
data=/tmp/timetrack-pg
port=54329
schema="$root/DataLayer/schema.sql"
db="timetrack_$(cksum < "$schema" | cut -d ' ' -f 1)"
as_postgres() { if [ "$(id -u)" = 0 ]; then runuser -u postgres -- "$@"; else "$@"; fi; }

if [ ! -x "$bin/initdb" ]; then
  apt-get update -q && DEBIAN_FRONTEND=noninteractive apt-get install -y -q postgresql-15 >/dev/null
fi
if ! "$bin/pg_isready" -q -h 127.0.0.1 -p "$port"; then
  # Nothing answers on the port: whatever /tmp still holds of an earlier server is stale.
  rm -rf "$data"
  mkdir -p "$data"
  [ "$(id -u)" = 0 ] && chown postgres "$data"
  as_postgres "$bin/initdb" -D "$data" -U postgres -A trust >/dev/null
  as_postgres "$bin/pg_ctl" -D "$data" -l "$data/server.log" -w \
    -o "-p $port -k $data -c listen_addresses=127.0.0.1" start >/dev/null || { cat "$data/server.log"; exit 1; }
fi
psql=(psql -h 127.0.0.1 -p "$port" -U postgres -v ON_ERROR_STOP=1 -q)
if [ -z "$("${psql[@]}" -d postgres -tAc "SELECT 1 FROM pg_database WHERE datname = '$db'")" ]; then
  "${psql[@]}" -d postgres -c "CREATE DATABASE $db"
  "${psql[@]}" -d "$db" -c "CREATE CAST (text AS uuid) WITH INOUT AS IMPLICIT;" -f "$schema"
fi
export TIMETRACK_DB="Host=127.0.0.1;Port=$port;Username=postgres;Database=$db"
"$@"
