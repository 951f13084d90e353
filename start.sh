#!/usr/bin/env bash
# Builds the plug-in and starts it in the host's start program; under Xvfb when there is no display.
set -euo pipefail
cd "$(dirname "$0")"
export PATH="$PWD/stubs:$PATH" ALSA_CONFIG_PATH="$PWD/stubs/asound.conf"
[ -f example/bin/Release/net48/CashHost.exe ] || dotnet build CashPlugIn.slnx -c Release -nologo -v q
if [ -n "${DISPLAY:-}" ]; then
    exec mono example/bin/Release/net48/CashHost.exe
else
    exec xvfb-run -a -s "-screen 0 1280x800x24" mono example/bin/Release/net48/CashHost.exe
fi
