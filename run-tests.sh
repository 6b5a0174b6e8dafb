#!/usr/bin/env bash
# Builds everything and runs the tests under Mono, in a virtual display.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build tests/CalritoEDIC.Tests/CalritoEDIC.Tests.csproj -c Debug -nologo -v q
packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
export MONO_REGISTRY_PATH="$PWD/stubs/registry"
xvfb-run -a mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
  tests/CalritoEDIC.Tests/bin/Debug/net48/CalritoEDIC.Tests.dll "$@"
