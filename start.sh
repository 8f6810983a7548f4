#!/usr/bin/env bash
# Starts the server stand-in and the example together; the example's output shows what the game did,
# and the requests the server answered (read from the server's log, GAME_SERVER_LOG).
set -euo pipefail
cd "$(dirname "$0")"
export GAME_SERVER_PORT="${GAME_SERVER_PORT:-8765}"
export GAME_SERVER_URL="${GAME_SERVER_URL:-http://127.0.0.1:$GAME_SERVER_PORT}"
export GAME_DATA_DIR="${GAME_DATA_DIR:-$PWD/.gamedata}"
dotnet build stubs/GameServer/GameServer.csproj -v q -nologo
dotnet build example/Example.csproj -v q -nologo
export GAME_SERVER_LOG="$(mktemp)"
log="$GAME_SERVER_LOG"
dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll </dev/null >"$log" 2>&1 &
server=$!
trap 'kill $server 2>/dev/null; rm -f "$log"' EXIT
# Wait (at most 10 s) until the server stand-in listens.
for _ in $(seq 100); do
	grep -q "Game server stand-in on" "$log" && break
	sleep 0.1
done
dotnet example/bin/Debug/net10.0/Example.dll
