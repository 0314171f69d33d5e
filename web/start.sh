#!/usr/bin/env bash
# Builds the program into web/bin, makes web/App_Data/ixlelin.db from db/ixlelin.sql when it is missing, and
# serves http://127.0.0.1:8080/UID02145A.aspx (fastcgi-mono-server4 behind nginx) until it is stopped.
set -euo pipefail
cd "$(dirname "$0")/.."
web="$PWD/web"
dotnet build src/UID02145A.csproj -o "$web/bin"
mkdir -p "$web/App_Data"
[ -f "$web/App_Data/ixlelin.db" ] || sqlite3 "$web/App_Data/ixlelin.db" < db/ixlelin.sql
fastcgi-mono-server4 /applications=/:"$web" /socket=tcp:127.0.0.1:9000 &
trap 'kill $! 2> /dev/null' EXIT
nginx -p "$web" -c "$web/nginx.conf" -g "daemon off;"
