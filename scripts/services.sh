#!/usr/bin/env bash
# Starts the services the program and its tests use, on 127.0.0.1: PostgreSQL (Debian's package)
# with the user and password that Ellano.Web.Server/appsettings.json holds, and the MongoDB
# stand-in from stubs/MongoStandIn on 127.0.0.1:27017 (no MongoDB server can be had here).
set -euo pipefail
cd "$(dirname "$0")/.."

if ! command -v pg_ctlcluster >/dev/null 2>&1 || ! ls /usr/lib/postgresql/*/bin/postgres >/dev/null 2>&1; then
  export DEBIAN_FRONTEND=noninteractive
  apt-get update -qq
  apt-get install -y -qq postgresql >/dev/null
fi
version=$(ls /usr/lib/postgresql | sort -n | tail -1)
if ! pg_lsclusters -h | grep -q "^$version main"; then
  pg_createcluster "$version" main >/dev/null
fi
pg_ctlcluster "$version" main start 2>/dev/null || true
for i in $(seq 1 30); do
  pg_isready -h 127.0.0.1 -p 5432 -q && break
  sleep 1
done
su postgres -c "psql -q -c \"ALTER USER postgres PASSWORD 'postgres'\"" >/dev/null

# The MongoDB stand-in: built into its own folder (so later solution builds don't overwrite the
# running copy) and started in the background unless something already answers on its port.
mongo_port=27017
if ! (exec 3<>/dev/tcp/127.0.0.1/$mongo_port) 2>/dev/null; then
  mongo_dir="${TMPDIR:-/tmp}/ellano-mongo-standin"
  dotnet build stubs/MongoStandIn/MongoStandIn.csproj -c Release -o "$mongo_dir" -v q -nologo >/dev/null
  nohup dotnet "$mongo_dir/MongoStandIn.dll" --port $mongo_port >"$mongo_dir/standin.log" 2>&1 &
  for i in $(seq 1 30); do
    (exec 3<>/dev/tcp/127.0.0.1/$mongo_port) 2>/dev/null && break
    sleep 1
  done
  (exec 3<>/dev/tcp/127.0.0.1/$mongo_port) 2>/dev/null || { echo "MongoDB stand-in did not start" >&2; cat "$mongo_dir/standin.log" >&2; exit 1; }
fi
