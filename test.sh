#!/usr/bin/env bash
# Builds every project and runs all tests. The Debian servers the tests need (MariaDB, the FTP
# server, Firebird) must be running, and moto_server installed: .ci/run installs and starts them.
set -e
cd "$(dirname "$0")"
export MONO_EVENTLOG_TYPE="local:${TMPDIR:-/tmp}/backend-eventlog" MONO_IOMAP=all
export PATH="$PWD/stubs/bin:$PATH"
dotnet build BackEnd.sln -nologo -v q
# DataManager stand-in (local API) for the data services, stopped after the run
dotnet stubs/DataManager/bin/Debug/net10.0/DataManager.dll --urls http://127.0.0.1:51605 >"${TMPDIR:-/tmp}/datamanager.log" 2>&1 & dm_pid=$!
for _ in $(seq 100); do (echo >/dev/tcp/127.0.0.1/51605) 2>/dev/null && break; sleep 0.2; done
# licence and update server stand-ins (stubs/), stopped after the run
python3 stubs/LicenseServer/license_server.py >/dev/null 2>&1 & stub_licence=$!
python3 stubs/UpdateServer/update_server.py >/dev/null 2>&1 & stub_update=$!
# SMTP sink for the backup reports (Debian's python3-aiosmtpd): mail kept in ${TMPDIR:-/tmp}/backend-mail
/usr/bin/python3 -m aiosmtpd -n -l 127.0.0.1:2525 -c aiosmtpd.handlers.Mailbox "${TMPDIR:-/tmp}/backend-mail" >/dev/null 2>&1 & stub_smtp=$!
# folder synchronisation state of the tests: the DataManager stand-in numbers its folders anew
rm -f tests/AlleTia.Tests/bin/Debug/net48/ItemsDirectory.db
# cloud stand-in (Drive, OneDrive, Dropbox, ZalviRixDrive) and moto_server (S3) for the uploaders, stopped after the run
python3 stubs/CloudServer/cloud_server.py >/dev/null 2>&1 & stub_cloud=$!
moto_server -H 127.0.0.1 -p 51621 >/dev/null 2>&1 & stub_s3=$!
for _ in $(seq 100); do (echo >/dev/tcp/127.0.0.1/51621) 2>/dev/null && break; sleep 0.2; done
# task-status receiver stand-in (stubs/StatusReceiver), stopped after the run
python3 stubs/StatusReceiver/status_receiver.py >/dev/null 2>&1 & stub_status=$!
sleep 1
out=$(mktemp)
set +e
# under Xvfb: the dialog tests open windows
xvfb-run -a mono "$HOME/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
  tests/AlleTia.Tests/bin/Debug/net48/AlleTia.Tests.dll -noshadow -xml "$out.xml" | tee "$out"
rc=${PIPESTATUS[0]}
kill "$dm_pid" 2>/dev/null
kill $stub_licence $stub_update $stub_smtp 2>/dev/null
kill $stub_cloud $stub_s3 2>/dev/null
kill $stub_status 2>/dev/null
# net10.0 tests (Backups.Tests: the Firebird provider, against the server .ci/run starts); their
# counts join the closing line
dotnet test tests/Backups.Tests --no-build -nologo | sed -E 's/(Total|Failed|Skipped): +/\1: /g' | tee -a "$out"
rc_net=${PIPESTATUS[0]}; [ "$rc" -eq 0 ] && rc=$rc_net
set -e
total=$(grep -o 'Total: [0-9]*' "$out" | awk '{s+=$2} END {print s+0}')
failed=$(grep -o 'Failed: [0-9]*' "$out" | awk '{s+=$2} END {print s+0}')
errors=$(grep -o 'Errors: [0-9]*' "$out" | awk '{s+=$2} END {print s+0}')
skipped=$(grep -o 'Skipped: [0-9]*' "$out" | awk '{s+=$2} END {print s+0}')
echo "$((total - failed - skipped)) passed, $((failed + errors)) failed, $skipped skipped"
[ "$rc" -eq 0 ] && [ "$total" -gt 0 ]
