#!/usr/bin/env bash
# Installs Mono (with WinForms), Xvfb and xcalc when missing, builds everything and runs the tests.
set -euo pipefail
cd "$(dirname "$0")"
if ! command -v mono >/dev/null || ! command -v xvfb-run >/dev/null || [ ! -f /usr/lib/mono/4.5/System.Windows.Forms.dll ] || ! command -v xcalc >/dev/null; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mono-complete xvfb xauth fonts-wqy-microhei x11-apps >/dev/null
fi
dotnet build CashPlugIn.slnx -c Release -nologo -v q
export ALSA_CONFIG_PATH="$PWD/stubs/asound.conf"
runner=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe)
xvfb-run -a -s "-screen 0 1280x800x24" mono "$runner" tests/bin/Release/net48/CashPlugIn.Tests.dll -parallel none
