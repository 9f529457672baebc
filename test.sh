#!/bin/bash
# Builds everything and runs the tests under Mono and Xvfb; ends with "N passed, N failed".
set -o pipefail
cd "$(dirname "$0")"
dotnet build MediaSuite.sln -nologo -v q || exit 1
RUNNER=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
export MONO_IOMAP=all
# A home, temp folder and machine-wide registry of the run's own, fresh each run and removed after.
PRIVATE=$(mktemp -d) && trap 'rm -rf "$PRIVATE"' EXIT
mkdir -p "$PRIVATE/home" "$PRIVATE/tmp" "$PRIVATE/registry"
rm -f bin/test-results.xml
: > bin/test-output.txt     # emptied here, not by the runner's redirection, so that no line of an earlier run is read below
unset XDG_CONFIG_HOME XDG_DATA_HOME XDG_CACHE_HOME
HOME="$PRIVATE/home" TMPDIR="$PRIVATE/tmp" MONO_REGISTRY_PATH="$PRIVATE/registry" timeout -k 10 1200 \
  xvfb-run -a -s "-screen 0 1280x1024x24" mono "$RUNNER" bin/Tests/Tests.dll -noshadow -verbose -xml bin/test-results.xml "$@" \
  >> bin/test-output.txt 2>&1 &
RUN=$!
tail -n +1 -f --pid=$RUN bin/test-output.txt | grep -v "\[STARTING\]\|\[FINISHED\]" &
# The runner once hung after its last test (in the test AppDomain's unload): a minute after "Finished" it is ended.
while kill -0 $RUN 2>/dev/null && ! grep -q "^  Finished:" bin/test-output.txt; do sleep 2; done
for i in $(seq 60); do kill -0 $RUN 2>/dev/null || break; sleep 1; done
kill -0 $RUN 2>/dev/null && echo "The runner did not end a minute after its last test: ended." && kill $RUN
wait $RUN; sleep 1
python3 - <<'PY'
import xml.etree.ElementTree as ET, sys
try:
    a = ET.parse("bin/test-results.xml").getroot().find("assembly")
    total, failed = int(a.get("total")), int(a.get("failed")) + int(a.get("errors", "0"))
    skipped = int(a.get("skipped"))
except Exception:
    out = open("bin/test-output.txt", errors="replace").read()     # no results file: count the runner's own lines
    total, failed, skipped = out.count(" [FINISHED]"), out.count(" [FAIL]"), out.count(" [SKIP]")
    failed += "\n  Finished:" not in out     # ended before its last test: the run fails
if total == 0:
    print("0 passed, 1 failed"); sys.exit(1)
print(f"{total - failed - skipped} passed, {failed} failed" + (f", {skipped} skipped" if skipped else ""))
sys.exit(1 if failed else 0)
PY
