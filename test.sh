#!/usr/bin/env bash
# Builds everything and runs the tests under Mono; ends with the line "N passed, N failed".
set -o pipefail
cd "$(dirname "$0")"
dotnet build VictimServices.slnx -nologo -v q -clp:ErrorsOnly || exit 1
# MariaDB serves the MySQL backup test (its dump tool is run for real): started here when installed.
if command -v mariadb-admin >/dev/null; then
  mariadb-admin ping >/dev/null 2>&1 || service mariadb start >/dev/null
  mariadb -e "CREATE DATABASE IF NOT EXISTS cases; CREATE TABLE IF NOT EXISTS cases.clients (id INT PRIMARY KEY, name VARCHAR(40));
    CREATE USER IF NOT EXISTS 'backup'@'localhost' IDENTIFIED BY 'backup-test'; GRANT ALL ON cases.* TO 'backup'@'localhost';"
fi
runner=$(ls "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
export MONO_IOMAP=all
out=$(mktemp)
xvfb-run -a mono "$runner" tests/bin/Debug/Tests.dll -noshadow -noappdomain -parallel none 2>&1 | tee "$out"
summary=$(grep -E "Total: [0-9]+" "$out" | tail -1)
total=$(sed -E 's/.*Total: ([0-9]+).*/\1/' <<<"$summary")
errors=$(sed -E 's/.*Errors: ([0-9]+).*/\1/' <<<"$summary")
failed=$(sed -E 's/.*Failed: ([0-9]+).*/\1/' <<<"$summary")
skipped=$(sed -E 's/.*Skipped: ([0-9]+).*/\1/' <<<"$summary")
[ -n "$total" ] || { echo "0 passed, 1 failed"; exit 1; }
failed=$((failed + errors))
passed=$((total - failed - skipped))
line="$passed passed, $failed failed"
[ "$skipped" -gt 0 ] && line="$line, $skipped skipped"
echo "$line"
[ "$failed" -eq 0 ]
