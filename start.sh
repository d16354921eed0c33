#!/usr/bin/env bash
# Builds TurnUp, starts the backend stand-in (stubs/Server) on 127.0.0.1:5080 and runs the Android head
# (`./start.sh ios`: the iOS head) on the device stand-in, reading device commands from standard input.
# `./start.sh < script.txt` runs a script.
set -euo pipefail
cd "$(dirname "$0")"
head=002_TurnUp/src/TurnUp.Droid.csproj
if [ "${1:-}" = ios ]; then head=001_TurnUp/src/TurnUp/iOS/TurnUp.iOS.csproj; fi
dotnet build TurnUp.sln -nologo -v q >&2
port="${TURNUP_PORT:-5080}"
dotnet run --no-build --project stubs/Server -- --urls "http://127.0.0.1:$port" >&2 &
server=$!
trap 'kill $server 2>/dev/null || true' EXIT
for _ in $(seq 1 100); do
  if (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null; then break; fi
  sleep 0.2
done
export TURNUP_API_BASE="${TURNUP_API_BASE:-http://127.0.0.1:$port/}" TURNUP_PLACES_BASE="${TURNUP_PLACES_BASE:-http://127.0.0.1:$port/}"
export TURNUP_DATA="${TURNUP_DATA:-$HOME/.turnup-device}"
dotnet run --no-build --project "$head"
