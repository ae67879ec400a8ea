#!/usr/bin/env bash
# Installs what is missing (Debian's Mono and Xvfb), builds all four projects and runs the xunit tests
# under Mono and Xvfb. Writes the runner's result to tests/results.xml.
set -uo pipefail
cd "$(dirname "$0")/.."
export MONO_IOMAP=all
need=""
command -v mono >/dev/null 2>&1 || need="$need mono-devel"
command -v xvfb-run >/dev/null 2>&1 || need="$need xvfb"
command -v xauth >/dev/null 2>&1 || need="$need xauth"
if [ -n "$need" ]; then
	apt-get update && DEBIAN_FRONTEND=noninteractive apt-get install -y $need || exit 1
fi
dotnet build example/Example.csproj -nologo -v q || exit 1
dotnet build tests/Tests.csproj -nologo -v q || exit 1
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
rm -f tests/results.xml
xvfb-run -a mono "$runner" tests/bin/Debug/net48/InstantShare.Tests.dll -parallel none -xml tests/results.xml
