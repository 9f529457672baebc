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
unset XDG_CONFIG_HOME XDG_DATA_HOME XDG_CACHE_HOME
HOME="$PRIVATE/home" TMPDIR="$PRIVATE/tmp" MONO_REGISTRY_PATH="$PRIVATE/registry" timeout -k 10 1200 \
  xvfb-run -a -s "-screen 0 1280x1024x24" mono "$RUNNER" bin/Tests/Tests.dll -noshadow -xml bin/test-results.xml "$@" | tee bin/test-output.txt
python3 - <<'PY'
import xml.etree.ElementTree as ET, sys
try:
    a = ET.parse("bin/test-results.xml").getroot().find("assembly")
    total, failed = int(a.get("total")), int(a.get("failed")) + int(a.get("errors", "0"))
    skipped = int(a.get("skipped"))
except Exception as e:
    print("0 passed, 1 failed"); sys.exit(1)
print(f"{total - failed - skipped} passed, {failed} failed" + (f", {skipped} skipped" if skipped else ""))
sys.exit(1 if failed or total == 0 else 0)
PY
