#!/usr/bin/env bash
# Builds the program and its tests, then runs every test under Mono (in Xvfb when no display is
# set) with the pty library preloaded; the tests start the device stand-in themselves. Extra
# arguments go to the xunit console runner (e.g. -method "*Start*"). Ends with "N passed, N failed".
set -e
cd "$(dirname "$0")"
dotnet build tests/FENDARIA.Tests.csproj -nologo -v q
gcc -shared -fPIC -o stubs/ptyfix.so stubs/ptyfix.c -ldl

runner=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe
export MONO_IOMAP=all FONTCONFIG_FILE=$PWD/stubs/fonts.conf LD_PRELOAD=$PWD/stubs/ptyfix.so
xvfb=(); [ -n "$DISPLAY" ] || xvfb=(xvfb-run -a -s "-screen 0 1400x900x24")
status=0
"${xvfb[@]}" mono "$runner" tests/bin/Debug/net48/FENDARIA.Tests.dll -parallel none -noshadow -xml tests/bin/results.xml "$@" || status=$?
python3 -c "
import xml.etree.ElementTree as E
a = E.parse('tests/bin/results.xml').getroot().find('assembly')
print(a.get('passed'), 'passed,', int(a.get('failed')) + int(a.get('errors', 0)), 'failed')"
exit $status
