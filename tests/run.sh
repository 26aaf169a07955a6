#!/usr/bin/env bash
# The README's test command: runs the xunit tests under Mono (build first with dotnet build).
set -uo pipefail
cd "$(dirname "$0")/.."
config=${CONFIGURATION:-Release}
runner=$(find "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48" -name xunit.console.exe | head -1)
out=$(mktemp)
mono "$runner" "tests/SolvoRo.Tests/bin/$config/net48/SolvoRo.Tests.dll" "$@" 2>&1 | tee "$out"
rc=${PIPESTATUS[0]}
# One plain closing line: "N passed, N failed".
awk '/Total:/ { gsub(",", ""); for (i = 1; i <= NF; i++) { if ($i == "Total:") t = $(i+1); if ($i == "Failed:") f = $(i+1); if ($i == "Errors:") e = $(i+1) } }
     END { if (t != "") print (t - f - e) " passed, " (f + e) " failed" }' "$out"
rm -f "$out"
exit $rc
