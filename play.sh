#!/usr/bin/env bash
# The start: builds the game, starts the score server stand-in on 127.0.0.1 (SCORE_PORT, 8642 unless set), runs the
# example with http_proxy pointed at it, reading commands from standard input, and stops the server when the game ends.
set -e
cd "$(dirname "$0")"
for project in example/example.csproj stubs/scoreserver/scoreserver.csproj; do
  out=$(dotnet build -v q --nologo "$project" 2>&1) || { echo "$out" >&2; exit 1; }
done
port=${SCORE_PORT:-8642}
scores=${SCORES:-$HOME/.config/CubeShooter/scores.txt}
mkdir -p "$(dirname "$scores")"
dotnet stubs/scoreserver/bin/Debug/net10.0/scoreserver.dll "$port" "$scores" &
server=$!
trap 'kill $server' EXIT
until (: >"/dev/tcp/127.0.0.1/$port") 2>/dev/null; do sleep 0.1; done
http_proxy=http://127.0.0.1:$port dotnet example/bin/Debug/net10.0/example.dll
