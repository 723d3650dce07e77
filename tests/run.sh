#!/usr/bin/env bash
# Builds the program, the stand-ins and the tests, then runs the tests under Mono and Xvfb.
set -eu
cd "$(dirname "$0")/.."
dotnet build tests/MPMM.Tests.csproj -nologo -v q -clp:ErrorsOnly
# The runner is copied beside MPMM.exe so that Application.ExecutablePath, which the program reads
# to find its template database, stylesheets and data source files, points there.
out_dir=tests/bin/Debug/net48
cp "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net48/* "$out_dir"/
out=$(mktemp)
# A new HOME for each run: Mono's file dialogs remember their last folder there, and a folder that
# has since gone makes them refuse to save.
home=$(mktemp -d)
set +e
HOME="$home" timeout 1200 xvfb-run -a mono "$out_dir/xunit.console.exe" "$out_dir/MPMM.Tests.dll" -noappdomain 2>&1 | tee "$out"
rc=${PIPESTATUS[0]}
set -e
grep -o 'Total: [0-9]*, Errors: [0-9]*, Failed: [0-9]*' "$out" | tail -1 | awk -F'[:,] *' '{print $2-$4-$6 " passed, " $4+$6 " failed"}'
rm -rf "$out" "$home"
exit "$rc"
