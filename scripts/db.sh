#!/usr/bin/env bash
# Private MariaDB server for this checkout (loopback only, own data folder under /tmp).
#   scripts/db.sh start    install mariadb-server if missing, start the server, (re)load db/*.sql in name order
#   scripts/db.sh stop     shut it down
#   scripts/db.sh status   exit 0 when it is running
#   scripts/db.sh connstr  print the connection string the tests and the service use
# LANDSURVEY_DB_PORT (default 3307) picks the port; each port has its own data folder.
set -euo pipefail
ROOT="$(cd "$(dirname "$0")/.." && pwd)"
PORT="${LANDSURVEY_DB_PORT:-3307}"
DIR="/tmp/landsurvey-db-$(printf %s "$ROOT" | md5sum | cut -c1-8)-$PORT"
SOCK="$DIR/mysqld.sock"
export PATH="$PATH:/usr/sbin:/sbin"
ME="$(id -un)"

running() { [ -S "$SOCK" ] && mariadb-admin --no-defaults --socket="$SOCK" -u"$ME" ping >/dev/null 2>&1; }
sql() { mariadb --no-defaults --socket="$SOCK" -u"$ME" --default-character-set=utf8mb4 "$@"; }

case "${1:-}" in
start)
  if ! command -v mariadbd >/dev/null && ! command -v mysqld >/dev/null; then
    apt-get update -q && DEBIAN_FRONTEND=noninteractive apt-get install -y -q mariadb-server >/dev/null
  fi
  SERVER="$(command -v mariadbd || command -v mysqld)"
  if ! running; then
    mkdir -p "$DIR"
    if [ ! -d "$DIR/data/mysql" ]; then
      mariadb-install-db --no-defaults --user="$ME" --datadir="$DIR/data" --skip-test-db >"$DIR/install.log" 2>&1
    fi
    setsid "$SERVER" --no-defaults --user="$ME" --datadir="$DIR/data" --socket="$SOCK" --pid-file="$DIR/mysqld.pid" \
      --port="$PORT" --bind-address=127.0.0.1 --skip-name-resolve --log-error="$DIR/error.log" \
      --character-set-server=utf8mb4 --collation-server=utf8mb4_general_ci </dev/null >/dev/null 2>&1 &
    for _ in $(seq 60); do running && break; sleep 1; done
    running || { echo "MariaDB did not start; see $DIR/error.log" >&2; exit 1; }
  fi
  for f in "$ROOT"/db/*.sql; do sql < "$f" || { echo "db.sh: loading $f failed" >&2; exit 1; }; done
  sql -e "CREATE USER IF NOT EXISTS 'landsurvey'@'127.0.0.1' IDENTIFIED BY 'landsurvey';
          GRANT ALL ON dbo.* TO 'landsurvey'@'127.0.0.1'; GRANT ALL ON dbo_lis.* TO 'landsurvey'@'127.0.0.1';"
  echo "MariaDB for LandSurvey running on 127.0.0.1:$PORT"
  ;;
stop)
  if running; then
    mariadb-admin --no-defaults --socket="$SOCK" -u"$ME" shutdown
  fi
  ;;
status)
  running
  ;;
connstr)
  echo "Server=127.0.0.1;Port=$PORT;User ID=landsurvey;Password=landsurvey;Database=dbo;CharSet=utf8mb4"
  ;;
*)
  echo "usage: scripts/db.sh start|stop|status|connstr" >&2; exit 2
  ;;
esac
