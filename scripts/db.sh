#!/bin/bash
# Installs what the module needs (Mono with WinForms, Xvfb, PostgreSQL), starts PostgreSQL on 127.0.0.1
# with its own data folder when it is not running, and (re)creates the database's tables from the schema
# and the sample data. Safe to run again.   usage: scripts/db.sh
set -e
ROOT="$(cd "$(dirname "$0")/.." && pwd)"
PGPORT="${WRENCH_PGPORT:-54329}"
PGDATA="${WRENCH_PGDATA:-/tmp/wrench-pgdata}"
PGBIN=/usr/lib/postgresql/15/bin

need=""
for p in mono-runtime mono-devel libmono-system-windows-forms4.0-cil libgdiplus xvfb xauth postgresql-15 imagemagick xdg-utils; do
	dpkg -s "$p" >/dev/null 2>&1 || need="$need $p"
done
if [ -n "$need" ]; then
	apt-get update -q >/dev/null
	DEBIAN_FRONTEND=noninteractive apt-get install -y -q $need >/dev/null
fi

if [ ! -f "$PGDATA/PG_VERSION" ]; then
	mkdir -p "$PGDATA" && chown postgres "$PGDATA"
	runuser -u postgres -- "$PGBIN/initdb" -D "$PGDATA" -A trust -U postgres >/dev/null
fi
if ! runuser -u postgres -- "$PGBIN/pg_ctl" -D "$PGDATA" status >/dev/null 2>&1; then
	runuser -u postgres -- "$PGBIN/pg_ctl" -D "$PGDATA" -w -l "$PGDATA/log" \
		-o "-p $PGPORT -h 127.0.0.1 -k /tmp" start >/dev/null
fi

PSQL="psql -q -h 127.0.0.1 -p $PGPORT -U postgres -v ON_ERROR_STOP=1"
$PSQL -d postgres -tc "SELECT 1 FROM pg_database WHERE datname = 'wrench'" | grep -q 1 || $PSQL -d postgres -c "CREATE DATABASE wrench"
$PSQL -d wrench -c "DROP SCHEMA public CASCADE" -c "CREATE SCHEMA public" >/dev/null 2>&1
$PSQL -d wrench -f "$ROOT/src/schema.sql" >/dev/null
$PSQL -d wrench -f "$ROOT/stubs/sample/sample.sql" >/dev/null
echo "PostgreSQL on 127.0.0.1:$PGPORT, database wrench ready"
