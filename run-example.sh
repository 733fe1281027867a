#!/bin/bash
# Builds and starts the example program under Mono and Xvfb.
set -e
cd "$(dirname "$0")"
dotnet build example/Example.csproj -nologo -v q
MONO_IOMAP=all xvfb-run -a mono example/bin/Debug/net48/Example.exe
