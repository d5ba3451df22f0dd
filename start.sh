#!/bin/bash
# Starts the game server stand-in and the host together. The host reads the player's commands from
# standard input (tap, type, touch, drag, release, wait, show, quit), so a file of them can be piped in.
set -e
cd "$(dirname "$0")"
dotnet build host/Host.csproj -nologo -v q >&2
dotnet build stubs/GameServer/GameServer.csproj -nologo -v q >&2
export GAME_SERVER_PORT=${GAME_SERVER_PORT:-8780}
export GAME_SAVE_DIR=${GAME_SAVE_DIR:-$PWD/save}
export GAME_SERVER_STORE=${GAME_SERVER_STORE:-$PWD/server-store.json}
dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll >&2 &
server=$!
trap 'kill $server 2>/dev/null' EXIT
for i in $(seq 100); do (echo > /dev/tcp/127.0.0.1/$GAME_SERVER_PORT) 2>/dev/null && break; sleep 0.1; done
export http_proxy=http://127.0.0.1:$GAME_SERVER_PORT
dotnet host/bin/Debug/net10.0/Host.dll
