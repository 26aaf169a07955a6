#!/usr/bin/env bash
# The README's test command: starts the SQL Server stand-in on a loopback port with the schema,
# runs the xunit tests under Mono, stops the stand-in. Build first (dotnet build SolvoRo.sln -c Release).
set -uo pipefail
cd "$(dirname "$0")/.."
config=${CONFIGURATION:-Release}
export SOLVORO_SQL_PORT=${SOLVORO_SQL_PORT:-14330}
export MONO_IOMAP=all

dane=$(mktemp -d)
out=$(mktemp)
dotnet "stubs/SqlServer/bin/$config/net10.0/SqlServer.dll" --port "$SOLVORO_SQL_PORT" --data "$dane" \
  --init Komax=db/komax.sql --init Globe=db/globe.sql --init Raporty=db/raporty.sql > "$dane/serwer.log" 2>&1 &
serwer=$!
trap 'kill $serwer 2>/dev/null; wait $serwer 2>/dev/null; rm -rf "$dane" "$out"' EXIT
for _ in $(seq 1 120); do
  grep -q listening "$dane/serwer.log" && break
  kill -0 $serwer 2>/dev/null || { cat "$dane/serwer.log"; exit 1; }
  sleep 0.5
done

runner=$(find "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48" -name xunit.console.exe | head -1)
# Some tests open WinForms windows: without a display they run under xvfb-run.
ekran=(); [ -n "${DISPLAY:-}" ] || ekran=(xvfb-run -a)
"${ekran[@]}" mono "$runner" "tests/SolvoRo.Tests/bin/$config/net48/SolvoRo.Tests.dll" "$@" 2>&1 | tee "$out"
rc=${PIPESTATUS[0]}
# One plain closing line: "N passed, N failed".
awk '/Total:/ { gsub(",", ""); for (i = 1; i <= NF; i++) { if ($i == "Total:") t = $(i+1); if ($i == "Failed:") f = $(i+1); if ($i == "Errors:") e = $(i+1) } }
     END { if (t != "") print (t - f - e) " passed, " (f + e) " failed" }' "$out"
exit $rc
