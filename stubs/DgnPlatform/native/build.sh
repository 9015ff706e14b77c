#!/bin/sh
# Builds the stand-in native libraries next to the given output folder (default: the DgnPlatform stand-in's bin).
OUT=${1:-$(dirname "$0")/../bin/Debug/net48}
mkdir -p "$OUT"
for lib in DgnPlatformNET MstnPlatformDotNetNative; do
    cc -shared -fPIC -O1 -o "$OUT/lib$lib.so" "$(dirname "$0")/$lib.c" || exit 1
done
