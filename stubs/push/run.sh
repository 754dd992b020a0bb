#!/usr/bin/env bash
# Starts the push server stand-in on 127.0.0.1:8889 and Push beside it, Push's PushServer setting
# pointed at the stand-in in a copy of its build output. Ctrl+C stops both.
set -e
cd "$(dirname "$0")/../.."
dotnet build Push/Push.csproj -nologo -v q
run=$(mktemp -d)
cp Push/bin/Debug/net48/* "$run"/
sed -i 's#value="http://[^"]*"#value="http://127.0.0.1:8889"#' "$run/Push.exe.config"
python3 stubs/push/server.py 8889 &
server=$!
trap 'kill $server' EXIT
mono "$run/Push.exe"
