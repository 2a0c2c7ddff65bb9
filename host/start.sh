#!/bin/bash
# Starts ContractManager on http://127.0.0.1:8080/ and stops it all on Ctrl-C:
# builds the Api when it has not been built, creates the SQLite database (App_Data/ContractManager.db)
# from the schema and seed scripts when it is missing, starts the moto S3 stand-in with the bucket,
# fastcgi-mono-server4 with the application, and nginx in front (host/nginx.conf).
#   host/start.sh               runs in the foreground until Ctrl-C
#   host/start.sh --background  returns once the site answers; host/start.sh --stop stops it
# Pid, log and temp files go to host/run/.
set -euo pipefail
HOST_DIR="$(cd "$(dirname "$0")" && pwd)"
ROOT="$(dirname "$HOST_DIR")"
API="$ROOT/ContractManager.Api"
DATABASE="$ROOT/ContractManager.Entities/Database"
RUN="$HOST_DIR/run"
PORT=8080        # public side, as in nginx.conf
FASTCGI_PORT=9080 # as in nginx.conf
S3_PORT="${S3_PORT:-5056}"

stop() {
    for name in nginx fastcgi moto; do
        if [ -f "$RUN/$name.pid" ]; then
            kill "$(cat "$RUN/$name.pid")" 2>/dev/null || true
        fi
    done
    # nginx removes its own pid file.
    rm -f "$RUN/fastcgi.pid" "$RUN/moto.pid"
}

if [ "${1:-}" = "--stop" ]; then
    stop
    exit 0
fi

mkdir -p "$RUN/logs" "$RUN/tmp"

if [ ! -f "$API/bin/ContractManager.Api.dll" ]; then
    dotnet build "$API/ContractManager.Api.csproj" -nologo -v q
fi

if [ ! -f "$API/App_Data/ContractManager.db" ]; then
    mkdir -p "$API/App_Data"
    cat "$DATABASE/schema.sql" "$DATABASE/seed.sql" | sqlite3 "$API/App_Data/ContractManager.db"
fi

trap stop EXIT
trap 'exit 0' INT TERM

python3 -m moto.server -H 127.0.0.1 -p "$S3_PORT" > "$RUN/logs/moto.log" 2>&1 &
echo $! > "$RUN/moto.pid"
until curl -s -o /dev/null "http://127.0.0.1:$S3_PORT/"; do sleep 0.2; done
BUCKET="$(sed -n 's/.*key="AWS.Bucket.name" value="\([^"]*\)".*/\1/p' "$API/Web.config")"
curl -s -o /dev/null -X PUT "http://127.0.0.1:$S3_PORT/$BUCKET"

export AWS_ENDPOINT_URL_S3="http://127.0.0.1:$S3_PORT"
export MONO_IOMAP=all
fastcgi-mono-server4 /applications=/:"$API/" /socket=tcp:127.0.0.1:$FASTCGI_PORT > "$RUN/logs/fastcgi.log" 2>&1 &
echo $! > "$RUN/fastcgi.pid"

# nginx writes its own pid file (run/nginx.pid).
nginx -p "$RUN/" -c "$HOST_DIR/nginx.conf" -e logs/error.log > "$RUN/logs/nginx.log" 2>&1 &

# The first request starts the application.
for i in $(seq 120); do
    code="$(curl -s -o /dev/null -w '%{http_code}' "http://127.0.0.1:$PORT/swagger/docs/v1" || true)"
    [ "$code" = "200" ] && break
    sleep 1
done
echo "ContractManager: http://127.0.0.1:$PORT/ (swagger/docs/v1 answered $code; logs in $RUN/logs)"

if [ "${1:-}" = "--background" ]; then
    trap - EXIT
    exit 0
fi
wait
