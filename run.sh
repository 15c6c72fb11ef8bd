#!/usr/bin/env bash
# Builds and starts the program under the 32-bit Mono runtime (install.sh puts it in .mono32/),
# on the user's display, or on Xvfb where there is none. stubs/ comes first on PATH.
set -eu
top=$(cd "$(dirname "$0")" && pwd)
dotnet build "$top/src/Program.csproj" -nologo -v q >&2
export PATH="$top/stubs:$PATH" MONO_CONFIG="$top/.mono32/config" LD_LIBRARY_PATH="$top/.mono32/root/usr/lib"
run="$top/.mono32/root/usr/bin/mono-sgen $top/src/bin/Debug/net48/Program.exe"
if [ -n "${DISPLAY:-}" ]; then exec $run; else exec xvfb-run -a $run; fi
