#!/usr/bin/env bash
# Builds the whole solution and runs the tests (README: "Build and test").
set -euo pipefail
cd "$(dirname "$0")/.."
# The tests' private MariaDB (scripts/db.sh): started and loaded here, stopped at the end unless it already ran
if ! bash scripts/db.sh status; then trap 'bash scripts/db.sh stop' EXIT; fi
bash scripts/db.sh start
export LANDSURVEY_DB="$(bash scripts/db.sh connstr)"
dotnet build LandSurvey.sln -c Release
bash scripts/service.sh install
dotnet test tests/LandSurvey.Tests/LandSurvey.Tests.csproj -c Release --no-build
