#!/usr/bin/env bash
# Builds the add-in, the stand-ins and the tests, then runs the tests with xunit.console under mono.
DALVINOR_FRESH_DB=1 source "$(dirname "$0")/setup.sh" || exit 1
dotnet build tests/tests.csproj -c Release -v q -nologo || exit 1
runner=$(find "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3" -path '*net48*' -name xunit.console.exe | head -1)
mono "$runner" tests/bin/Release/net48/tests.dll -noshadow -parallel none | tee /tmp/dalvinor-tests.log
rc=${PIPESTATUS[0]}
sed -n 's/.*Total: \([0-9]*\), Errors: \([0-9]*\), Failed: \([0-9]*\), Skipped: \([0-9]*\).*/\1 \2 \3 \4/p' /tmp/dalvinor-tests.log | tail -1 |
  { read t e f s; echo "tests: $((t - e - f - s)) passed, $((e + f)) failed, $s skipped"; }
exit $rc
