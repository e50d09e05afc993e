#!/usr/bin/env bash
# Starts the stand-in tours server on this machine and the program pointed at it through the host
# mapping; the program reads its commands from standard input.
set -euo pipefail
cd "$(dirname "$0")"
port=${TOURS_PORT:-5080}
dotnet build example/Example.csproj -v q -nologo > /dev/null
dotnet build stubs/Server/ToursServer.csproj -v q -nologo > /dev/null
log=$(mktemp)
dotnet stubs/Server/bin/Debug/net10.0/ToursServer.dll "$port" > "$log" 2>&1 &
server=$!
trap 'kill $server 2> /dev/null' EXIT
until grep -q listening "$log"; do sleep 0.2; done
export UNITY_HOST_MAP="tours-ru.example=http://127.0.0.1:$port;tours-com.example=http://127.0.0.1:$port"
dotnet example/bin/Debug/net10.0/Example.dll
