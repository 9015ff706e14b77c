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
  total=$(grep -E '^\s+GRAND TOTAL:|^\s+\S+\s+Total:' "$out" | tail -n 1)
  t=$(echo "$total" | sed -nE 's/.*Total: *([0-9]+).*/\1/p'); t=${t:-0}
  e=$(echo "$total" | sed -nE 's/.*Errors: *([0-9]+).*/\1/p'); e=${e:-0}
  failed=$(echo "$total" | sed -nE 's/.*Failed: *([0-9]+).*/\1/p'); failed=${failed:-0}
  s=$(echo "$total" | sed -nE 's/.*Skipped: *([0-9]+).*/\1/p'); s=${s:-0}
  failed=$((failed + e)); passed=$((t - failed - s + e))
  [ "$failed" -eq 0 ] || rc=1
  rm -f "$out"
fi
echo "$passed passed, $failed failed"
exit $rc
