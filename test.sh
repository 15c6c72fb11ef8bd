#!/usr/bin/env bash
# Builds the program and its tests and runs the tests under the 32-bit Mono runtime on Xvfb,
# with stubs/ first on PATH.
set -eu
top=$(cd "$(dirname "$0")" && pwd)
dotnet build "$top/tests/Program.Tests/Program.Tests.csproj" -nologo -v q >&2
export PATH="$top/stubs:$PATH" MONO_CONFIG="$top/.mono32/config" LD_LIBRARY_PATH="$top/.mono32/root/usr/lib"
runner=$(ls "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net48/xunit.console.x86.exe)
xvfb-run -a "$top/.mono32/root/usr/bin/mono-sgen" "$runner" "$top/tests/Program.Tests/bin/Debug/net48/Program.Tests.dll" -noshadow "$@"
