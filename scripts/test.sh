#!/usr/bin/env bash
# The project's one command: installs what is missing, builds the database and the solution, runs the tests.
set -euo pipefail
cd "$(dirname "$0")/.."
bash scripts/setup.sh
export MONO_IOMAP=all
export PATH="$PWD/stubs/bin:$PATH"
mkdir -p /tmp/zenrero
sh stubs/carousel.sh & CAROUSEL=$!
trap 'kill $CAROUSEL' EXIT
for i in $(seq 1 50); do [ -e /tmp/zenrero-sm902 ] && break; sleep 0.1; done
LD_PRELOAD=/tmp/zenrero-ptymodem.so xvfb-run -a dotnet test ZenreRo.sln --no-build -nologo --logger "console;verbosity=normal"
