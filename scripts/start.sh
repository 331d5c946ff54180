#!/usr/bin/env bash
# Starts the program here (after scripts/setup.sh): builds it if it is not built, puts the stand-ins
# (stubs/) on PATH, starts the SM902 carousel's pseudo-terminal and runs ZenreRo.exe under Mono from
# its output folder (which holds Parameters.JSON), under Xvfb when there is no display.
set -euo pipefail
cd "$(dirname "$0")/.."
[ -f ZenreRo/bin/Debug/net48/ZenreRo.exe ] || dotnet build ZenreRo/ZenreRo.csproj -nologo -v q
export MONO_IOMAP=all
export PATH="$PWD/stubs/bin:$PATH"
mkdir -p /tmp/zenrero
sh stubs/carousel.sh & CAROUSEL=$!
trap 'kill $CAROUSEL' EXIT
for i in $(seq 1 50); do [ -e /tmp/zenrero-sm902 ] && break; sleep 0.1; done
cd ZenreRo/bin/Debug/net48
RUN=""; [ -n "${DISPLAY:-}" ] || RUN="xvfb-run -a"
LD_PRELOAD=/tmp/zenrero-ptymodem.so $RUN mono ZenreRo.exe
