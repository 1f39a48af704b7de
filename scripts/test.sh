#!/usr/bin/env bash
# Installs what the tests need and this machine lacks (Mono and Xvfb for the net48 program, Azurite for blob storage),
# then builds the solution and runs every test. Usage, from the repository root: bash scripts/test.sh
set -euo pipefail
cd "$(dirname "$0")/.."

missing=()
command -v mono >/dev/null || missing+=(mono-complete)
command -v xvfb-run >/dev/null || missing+=(xvfb xauth)
if [ ${#missing[@]} -gt 0 ]; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq "${missing[@]}" >/dev/null
fi
[ -x .tools/node_modules/.bin/azurite ] || npm install --prefix .tools --no-save --no-audit --no-fund azurite@3.37.0 >/dev/null

dotnet build Connect.sln
dotnet test Connect.sln --no-build
