#!/usr/bin/env bash
# Builds and runs every test: starts the database stand-in and the report stand-in (stubs/),
# runs the tests under Xvfb, then stops the report stand-in by its PID.
set -e
cd "$(dirname "$0")"
export MONO_IOMAP=all
stubs/start-db.sh tests/App.config
dotnet build stubs/QueryReport -v q -nologo
mono stubs/QueryReport/bin/Debug/net48/QueryReport.exe &
report=$!
trap 'kill $report' EXIT
port=$(sed -n 's/.*"Address" value="http:\/\/127\.0\.0\.1:\([0-9]*\).*/\1/p' stubs/QueryReport/App.config)
for i in $(seq 30); do (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null && break; sleep 1; done
xvfb-run -a dotnet test tests
