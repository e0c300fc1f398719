#!/usr/bin/env bash
# Builds the whole solution and runs the tests (README: "Build and test").
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build LandSurvey.sln -c Release
dotnet test tests/LandSurvey.Tests/LandSurvey.Tests.csproj -c Release --no-build
