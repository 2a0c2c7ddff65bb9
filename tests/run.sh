#!/bin/bash
# Builds the solution and runs the xunit tests under Mono, with the moto S3 stand-in on a local port.
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build ContractManager.sln -nologo -v q
export MONO_IOMAP=all
export S3_PORT="${S3_PORT:-5055}"
export AWS_ENDPOINT_URL_S3="http://127.0.0.1:$S3_PORT"
export AWS_ACCESS_KEY_ID=test AWS_SECRET_ACCESS_KEY=test
python3 -m moto.server -H 127.0.0.1 -p "$S3_PORT" > /tmp/cm-moto-tests.log 2>&1 &
MOTO=$!
trap 'kill $MOTO 2>/dev/null || true' EXIT
for i in $(seq 50); do curl -s "$AWS_ENDPOINT_URL_S3" >/dev/null && break; sleep 0.2; done
RUNNER="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe"
set +e
mono "$RUNNER" tests/ContractManager.Tests/bin/Debug/net48/ContractManager.Tests.dll -noshadow -xml /tmp/cm-tests.xml "$@"
RC=$?
set -e
python3 - <<'PY'
import xml.etree.ElementTree as ET
a = ET.parse('/tmp/cm-tests.xml').getroot().find('assembly')
print(f"tests: {a.get('passed')} passed, {int(a.get('failed')) + int(a.get('errors') or 0)} failed, {a.get('skipped')} skipped")
PY
exit $RC
