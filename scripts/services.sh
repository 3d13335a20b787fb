#!/usr/bin/env bash
# Starts the services the program and its tests use, on 127.0.0.1: PostgreSQL (Debian's package)
# with the user and password that Ellano.Web.Server/appsettings.json holds, the MongoDB
# stand-in from stubs/MongoStandIn on 127.0.0.1:27017 (no MongoDB server can be had here), an SMTP
# receiver (Debian's python3-aiosmtpd) on 127.0.0.1:2525 and the SMS gateway stand-in from
# stubs/SmsStandIn on 127.0.0.1:5090, as DefaultEmailSettings and SettingProviders:defaultsms name them.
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

answers() { (exec 3<>/dev/tcp/127.0.0.1/$1) 2>/dev/null; }
wait_for() {
  for i in $(seq 1 30); do answers "$1" && return; sleep 1; done
  echo "$2 did not start" >&2; cat "$3" >&2; exit 1
}

# The SMTP receiver: aiosmtpd's Mailbox handler keeps each mail as a file of the Maildir
# ${TMPDIR:-/tmp}/ellano-mail (in new/).
smtp_port=2525
if ! answers $smtp_port; then
  if ! /usr/bin/python3 -c 'import aiosmtpd' 2>/dev/null; then
    export DEBIAN_FRONTEND=noninteractive
    apt-get update -qq
    apt-get install -y -qq python3-aiosmtpd >/dev/null
  fi
  mail_log="${TMPDIR:-/tmp}/ellano-mail.log"
  nohup /usr/bin/python3 -m aiosmtpd -n -l 127.0.0.1:$smtp_port -c aiosmtpd.handlers.Mailbox "${TMPDIR:-/tmp}/ellano-mail" >"$mail_log" 2>&1 &
  wait_for $smtp_port "SMTP receiver" "$mail_log"
fi

# The SMS gateway stand-in: each message as a JSON line in ${TMPDIR:-/tmp}/ellano-sms/sms.jsonl.
sms_port=5090
if ! answers $sms_port; then
  sms_dir="${TMPDIR:-/tmp}/ellano-sms-standin"
  dotnet build stubs/SmsStandIn/SmsStandIn.csproj -c Release -o "$sms_dir" -v q -nologo >/dev/null
  nohup dotnet "$sms_dir/SmsStandIn.dll" --port $sms_port >"$sms_dir/standin.log" 2>&1 &
  wait_for $sms_port "SMS stand-in" "$sms_dir/standin.log"
fi
