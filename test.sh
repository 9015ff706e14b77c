#!/usr/bin/env bash
# Builds All.sln and runs every test assembly under Mono; last line: "N passed, N failed".
set -u
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build All.sln -nologo -v q -clp:ErrorsOnly || { echo "build failed"; echo "0 passed, 1 failed"; exit 1; }
pkgs=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: *//')
runner="$pkgs/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
dlls=()
for d in tests/*/; do
  name=$(basename "$d")
  f=$(find "$d/bin" -name "$name.dll" -path '*net48*' 2>/dev/null | head -n 1)
  [ -n "$f" ] && dlls+=("$f")
done
passed=0; failed=0; rc=0
if [ ${#dlls[@]} -gt 0 ]; then
  out=$(mktemp)
  xvfb-run -a mono "$runner" "${dlls[@]}" -noappdomain -parallel none 2>&1 | tee "$out"
  [ "${PIPESTATUS[0]}" -eq 0 ] || rc=1
  # one summary line an assembly: "Name  Total: N, Errors: N, Failed: N, Skipped: N, Time: ..."
  read -r t e f sk < <(sed -nE 's/.*Total: *([0-9]+), Errors: *([0-9]+), Failed: *([0-9]+), Skipped: *([0-9]+).*/\1 \2 \3 \4/p' "$out" |
    awk '{t+=$1; e+=$2; f+=$3; s+=$4} END {print t+0, e+0, f+0, s+0}')
  failed=$((f + e)); passed=$((t - f - sk))
  [ "$failed" -eq 0 ] || rc=1
  rm -f "$out"
fi
echo "$passed passed, $failed failed"
exit $rc
