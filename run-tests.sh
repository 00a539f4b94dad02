#!/usr/bin/env bash
# Builds the solution and runs the xunit tests under Mono and Xvfb, one at a time,
# ending with the plain line "N passed, N failed".
set -uo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all LANG=C.UTF-8 MONO_ENV_OPTIONS=--debug
dotnet build IncomeTaxTools.slnx -v q -nologo || { echo "0 passed, 1 failed"; exit 1; }
XUNIT="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
OUT=$(mktemp -d); trap 'rm -rf "$OUT"' EXIT
stubs/Portal/run-with-portal.sh xvfb-run -a -s "-screen 0 1280x1024x24" mono "$XUNIT" tests/bin/Debug/net48/Tests.dll -nologo -parallel none -xml "$OUT/results.xml" "$@"
rc=$?
if [ -f "$OUT/results.xml" ]; then
  python3 - "$OUT/results.xml" <<'PY'
import sys, xml.etree.ElementTree as ET
p=f=s=0
for a in ET.parse(sys.argv[1]).getroot().iter('assembly'):
    p+=int(a.get('passed',0)); f+=int(a.get('failed',0))+int(a.get('errors',0)); s+=int(a.get('skipped',0))
print(f"{p} passed, {f} failed, {s} skipped")
PY
else
  echo "0 passed, 1 failed"
fi
exit $rc
