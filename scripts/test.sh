#!/usr/bin/env bash
# The project's one command: installs what is missing, builds the database and the solution, runs the tests.
set -euo pipefail
cd "$(dirname "$0")/.."
bash scripts/setup.sh
export MONO_IOMAP=all
export PATH="$PWD/stubs/bin:$PATH"
xvfb-run -a dotnet test ZenreRo.sln --no-build -nologo
