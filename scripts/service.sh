#!/usr/bin/env bash
# Starts the server side on this machine (README: "Start the server side"):
# the private MariaDB with db/ loaded, then LandSurveyService under Mono in the foreground.
# `scripts/service.sh install` only installs Mono when it is missing.
set -euo pipefail
cd "$(dirname "$0")/.."
if ! command -v mono >/dev/null; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y --no-install-recommends mono-devel libmono-system-servicemodel4.0a-cil
fi
[ "${1:-}" = "install" ] && exit 0
exe=004_LandSurveyService/bin/Release/net48/LandSurveyService.exe
[ -f "$exe" ] || dotnet build 004_LandSurveyService/LandSurveyService.csproj -c Release
bash scripts/db.sh start
exec mono "$exe"
