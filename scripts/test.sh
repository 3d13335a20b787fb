#!/usr/bin/env bash
# Builds the solution and runs every test, after starting the services the tests use.
set -euo pipefail
cd "$(dirname "$0")/.."
bash scripts/services.sh
dotnet test Ellano.sln --logger "console;verbosity=normal" 2>&1 | tee /tmp/ellano-test.log
