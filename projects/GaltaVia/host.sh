#!/bin/sh
# Starts (or stops) the GaltaVia web app here: a copy of this web root in $GALTAVIA_SITE (default
# /tmp/galtavia; the app writes its settings into its Web.config and its users into App_Data), Mono's
# mono-fastcgi-server4 on 127.0.0.1:9090 and nginx on 127.0.0.1:8090 in front of it. The same server
# serves a copy of examples/UtilityWebExample (built by its csproj) beside the app at /UtilityWebExample/,
# so that nginx serves the files of both.
# The SQL Server stand-in must listen on 127.0.0.1:14330 (Web.config, AX9SQLConnect).
# Usage: projects/GaltaVia/host.sh start | stop
set -e
SRC=$(cd "$(dirname "$0")" && pwd)
SITE=${GALTAVIA_SITE:-/tmp/galtavia}
EXAMPLE=$(cd "$SRC/../../examples/UtilityWebExample" && pwd)
case "$1" in
start)
  mkdir -p "$SITE" /tmp/GaltaVia/Import
  (cd "$SRC" && tar cf - --exclude=./obj --exclude=./App_Data/GaltaVia.sqlite .) | (cd "$SITE" && tar xf -)
  mkdir -p "$SITE/UtilityWebExample"
  (cd "$EXAMPLE" && tar cf - --exclude=./obj .) | (cd "$SITE/UtilityWebExample" && tar xf -)
  [ -f "$SITE/App_Data/GaltaVia.sqlite" ] || sqlite3 "$SITE/App_Data/GaltaVia.sqlite" < "$SITE/App_Data/Membership.sql"
  cd "$SITE"
  fastcgi-mono-server4 --applications=/:"$SITE",/UtilityWebExample:"$SITE/UtilityWebExample" --socket=tcp:127.0.0.1:9090 --printlog > "$SITE/fastcgi.log" 2>&1 &
  echo $! > "$SITE/fastcgi.pid"
  nginx -p "$SITE" -c nginx.conf
  cd "$SRC"
  for i in $(seq 60); do curl -sf -o /dev/null http://127.0.0.1:8090/Default.aspx && exit 0; sleep 1; done
  echo "GaltaVia did not answer on 127.0.0.1:8090" >&2; exit 1 ;;
stop)
  [ -f /tmp/galtavia-nginx.pid ] && kill "$(cat /tmp/galtavia-nginx.pid)" || true
  [ -f "$SITE/fastcgi.pid" ] && kill "$(cat "$SITE/fastcgi.pid")" || true ;;
*) echo "usage: $0 start|stop" >&2; exit 2 ;;
esac
