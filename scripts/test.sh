#!/bin/bash
# Builds everything and runs all tests on a clean checkout: installs what is missing, starts PostgreSQL,
# builds with the .NET SDK, runs the xunit tests on Mono under Xvfb.   usage: scripts/test.sh
set -e
ROOT="$(cd "$(dirname "$0")/.." && pwd)"
cd "$ROOT"
bash scripts/db.sh
dotnet build start/Start.csproj -v q -nologo
dotnet build tests/Tests.csproj -v q -nologo
RUNNER="$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
set +e
# a home of their own: no dialog settings left from earlier runs (Mono keeps the file dialog's last folder there)
export HOME="$(mktemp -d)"
xvfb-run -a -s "-screen 0 1280x1024x24" mono "$RUNNER" tests/bin/Debug/net48/Tests.dll -noshadow -xml /tmp/wrench-tests.xml
RC=$?
set -e
python3 - <<'PY'
import xml.etree.ElementTree as ET
a = ET.parse('/tmp/wrench-tests.xml').getroot().find('assembly')
print("tests: %s passed, %s failed" % (a.get('passed'), int(a.get('failed')) + int(a.get('errors'))))
PY
exit $RC
