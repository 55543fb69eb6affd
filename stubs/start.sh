#!/usr/bin/env bash
# The start: the REST API stand-in on 127.0.0.1, then the app on the phone stand-in (stubs/Host).
# Settings: LC_ALL (the phone's language), CYREDOR_DEVICE_LOCATION (the phone's location), CYREDOR_DATA_DIR (the app's data folder), CYREDOR_API_MAINTENANCE=1.
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build CyreDor.sln -nologo -v q -clp:ErrorsOnly
export CYREDOR_API_URL="${CYREDOR_API_URL:-http://127.0.0.1:5080}"
export CYREDOR_REST_URL="$CYREDOR_API_URL"
dotnet run --no-build --project stubs/RestApi >/dev/null &
api=$!
trap 'kill $api' EXIT
until curl -s -o /dev/null "$CYREDOR_API_URL/regions"; do sleep 0.2; done
dotnet run --no-build --project stubs/Host
