#!/bin/sh
# Builds PDTicker2, the stub server and the tests, then runs the tests under Xvfb.
set -e
cd "$(dirname "$0")"
xbuild /nologo /verbosity:quiet /p:Configuration=Release PDTicker2.Tests.csproj
MONO_IOMAP=all xvfb-run -a -s "-screen 0 1280x1024x24" \
	nunit-console -nologo bin/Release/PDTicker2.Tests.dll -xml=bin/Release/TestResult.xml "$@"
