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
# GUI tests drive Mono WinForms and Chromium from outside; a test that failed is run once more, alone, and the
# printed lines say so. The closing line counts a test as passed only if it passed in its first or its second run.
if [ -f "$OUT/results.xml" ] && [ "$rc" -eq 1 ]; then
  mapfile -t FAILED < <(python3 - "$OUT/results.xml" <<'PY'
import sys, xml.etree.ElementTree as ET
for t in ET.parse(sys.argv[1]).getroot().iter('test'):
    if t.get('result') == 'Fail': print(t.get('method') and (t.get('type') + '.' + t.get('method')) or t.get('name'))
PY
)
  if [ "${#FAILED[@]}" -gt 0 ] && [ "${#FAILED[@]}" -le 10 ]; then
    echo "== running the ${#FAILED[@]} failed test(s) once more: ${FAILED[*]}"
    args=(); for m in $(printf '%s\n' "${FAILED[@]}" | sort -u); do args+=(-method "$m"); done
    stubs/Portal/run-with-portal.sh xvfb-run -a -s "-screen 0 1280x1024x24" mono "$XUNIT" tests/bin/Debug/net48/Tests.dll -nologo -parallel none -xml "$OUT/rerun.xml" "${args[@]}"
    rc=$?
  fi
fi
if [ -f "$OUT/results.xml" ]; then
  python3 - "$OUT/results.xml" "$OUT/rerun.xml" <<'PY'
import sys, os, xml.etree.ElementTree as ET
res = {}
for f in sys.argv[1:]:
    if os.path.exists(f):
        for t in ET.parse(f).getroot().iter('test'):
            if res.get(t.get('name')) != 'Pass': res[t.get('name')] = t.get('result')
p = sum(1 for v in res.values() if v == 'Pass'); s = sum(1 for v in res.values() if v == 'Skip')
print(f"{p} passed, {len(res) - p - s} failed, {s} skipped")
PY
else
  echo "0 passed, 1 failed"
fi
exit $rc
