#!/usr/bin/env bash
# Installs PostgreSQL when missing, starts the local cluster, creates the role and database facturas
# when missing, and loads the schema. Runs as root; safe to run again.
set -e
cd "$(dirname "$0")"
if ! command -v pg_ctlcluster >/dev/null; then
   apt-get update
   DEBIAN_FRONTEND=noninteractive apt-get install -y postgresql
fi
read -r version cluster _ status _ < <(pg_lsclusters -h | head -n 1)
[ "$status" = online ] || pg_ctlcluster "$version" "$cluster" start
as_postgres() { runuser -u postgres -- psql -v ON_ERROR_STOP=1 -tAc "$1"; }
[ -n "$(as_postgres "SELECT 1 FROM pg_roles WHERE rolname = 'facturas'")" ] ||
   as_postgres "CREATE ROLE facturas LOGIN PASSWORD 'facturas'"
[ -n "$(as_postgres "SELECT 1 FROM pg_database WHERE datname = 'facturas'")" ] ||
   as_postgres "CREATE DATABASE facturas OWNER facturas"
PGPASSWORD=facturas PGOPTIONS="-c client_min_messages=warning" psql -v ON_ERROR_STOP=1 -q -h localhost -U facturas -d facturas -f schema.sql
