#!/usr/bin/env bash
# Starts the server stand-in and the example together; the example's output shows what the game did.
set -euo pipefail
cd "$(dirname "$0")"
export GAME_SERVER_PORT="${GAME_SERVER_PORT:-8765}"
export GAME_SERVER_URL="${GAME_SERVER_URL:-http://127.0.0.1:$GAME_SERVER_PORT}"
export GAME_DATA_DIR="${GAME_DATA_DIR:-$PWD/.gamedata}"
dotnet build stubs/GameServer/GameServer.csproj -v q -nologo
dotnet build example/Example.csproj -v q -nologo
dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll &
server=$!
trap 'kill $server 2>/dev/null' EXIT
sleep 1
dotnet example/bin/Debug/net10.0/Example.dll
