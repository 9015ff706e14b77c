#!/usr/bin/env bash
# Builds All.sln and runs each test project of All.sln in its own Mono process (plug-in discovery and
# servers stay inside one assembly's run); last line: "N passed, N failed".
set -u
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build All.sln -nologo -v q -clp:ErrorsOnly || { echo "build failed"; echo "0 passed, 1 failed"; exit 1; }
pkgs=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: *//')
runner="$pkgs/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
dlls=()
for name in $(grep -oE '"tests\\[^\\"]+\\' All.sln | cut -d'\' -f2 | sort -u); do
  f=$(find "tests/$name/bin" -name "$name.dll" -path '*net48*' 2>/dev/null | head -n 1)
  [ -n "$f" ] && dlls+=("$f")
done
# Web calls to the services' own hosts go to a proxy on this machine that refuses them at once, so no run waits on a
# name lookup that isn't answered; local servers are reached directly.
export http_proxy=http://127.0.0.1:9 https_proxy=http://127.0.0.1:9 no_proxy=localhost,127.0.0.1
out=$(mktemp)
# Each assembly gets its own X server; one whose process ends without its summary line (a crash) counts as one failure.
# An assembly's run is bounded (180 s; a normal run takes under a minute), so a stalled run fails instead of holding CI up.
for f in "${dlls[@]}"; do
  timeout -k 10 180 xvfb-run -a mono "$runner" "$f" -noappdomain -parallel none > "$f.log" 2>&1; rc=$?
  cat "$f.log"
  grep -q "Total:" "$f.log" || echo "$(basename "$f" .dll)  Total: 0, Errors: 1, Failed: 0, Skipped: 0, Time: crashed (exit $rc)"
done 2>&1 | tee "$out"
# one summary line an assembly: "Name  Total: N, Errors: N, Failed: N, Skipped: N, Time: ..."
read -r t e f sk < <(sed -nE 's/.*Total: *([0-9]+), Errors: *([0-9]+), Failed: *([0-9]+), Skipped: *([0-9]+).*/\1 \2 \3 \4/p' "$out" |
  awk '{t+=$1; e+=$2; f+=$3; s+=$4} END {print t+0, e+0, f+0, s+0}')
failed=$((f + e)); passed=$((t - f - sk)); rc=0
[ "$failed" -eq 0 ] || rc=1
rm -f "$out"
echo "$passed passed, $failed failed"
exit $rc
