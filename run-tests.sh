#!/bin/bash
# Installs what is missing (as root), builds everything and runs the tests under Mono and Xvfb.
set -e
cd "$(dirname "$0")"
packages="fonts-dejavu-core mono-runtime mono-devel libmono-system-xml-linq4.0-cil libmono-system-windows-forms4.0-cil libmono-system-drawing4.0-cil libgdiplus xvfb xauth"
if ! dpkg -s $packages >/dev/null 2>&1; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $packages >/dev/null
fi
dotnet build tests/Security.Tests.csproj -nologo -v q
dotnet build example/Example.csproj -nologo -v q
nuget=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
export MONO_IOMAP=all
set +e
xvfb-run -a mono "$nuget/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
  tests/bin/Debug/net48/Security.Tests.dll -noappdomain -xml tests/bin/results.xml
rc=$?
python3 - <<'PY' || true
import xml.etree.ElementTree as E
a = E.parse("tests/bin/results.xml").getroot().find("assembly")
print(f"{a.get('passed')} passed, {a.get('failed')} failed, {a.get('skipped')} skipped")
PY
exit $rc
