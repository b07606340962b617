#!/bin/bash
# The start command (README): builds, starts the game server stand-in and the player stand-in together.
# The player reads its commands on stdin; the server stops when the player ends.
cd "$(dirname "$0")/.."
dotnet build stubs/Player/Player.csproj -v q -nologo >/dev/null || dotnet build stubs/Player/Player.csproj -v q -nologo
dotnet build stubs/GameServer/GameServer.csproj -v q -nologo >/dev/null || exit 1
export GAMESERVER_PORT=${GAMESERVER_PORT:-8642}
export SOLTANIA_SERVER=${SOLTANIA_SERVER:-http://127.0.0.1:$GAMESERVER_PORT/public/}
export PUSH_SERVER_URL=${PUSH_SERVER_URL:-http://127.0.0.1:$GAMESERVER_PORT/push}
mono stubs/GameServer/bin/Debug/net48/GameServer.exe > "${GAMESERVER_LOG:-/tmp/soltania-gameserver.log}" 2>&1 &
server=$!
trap 'kill $server 2>/dev/null' EXIT
sleep 1
mono stubs/Player/bin/Debug/net48/Player.exe
