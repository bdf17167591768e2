#!/usr/bin/env bash
# Starts the two stand-ins on this machine (moto's S3 server with the bucket, and the
# photo-service stand-in), then the program pointed at them. Needs an X display (see README).
set -euo pipefail
cd "$(dirname "$0")/.."
S3_PORT=${S3_PORT:-9000}
API_PORT=${API_PORT:-9100}
dotnet build DorleRix.sln >/dev/null
python3 -m moto.server -p "$S3_PORT" >/tmp/dorlerix-s3.log 2>&1 &
mono stubs/DorleRixApi/bin/Debug/net48/DorleRixApi.exe "$API_PORT" &
trap 'kill $(jobs -p) 2>/dev/null' EXIT
until curl -sf -X PUT "http://127.0.0.1:$S3_PORT/dorlerix-bucket" >/dev/null; do sleep 0.5; done
export DORLERIX_API="http://127.0.0.1:$API_PORT" AWS_ENDPOINT_URL_S3="http://127.0.0.1:$S3_PORT"
export AWS_ACCESS_KEY_ID=test AWS_SECRET_ACCESS_KEY=test
mono bin/Debug/net48/DorleRix.exe
