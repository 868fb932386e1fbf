#!/usr/bin/env bash
# Builds the add-in, the stand-ins and the tests, then either runs the tests (`test`, the default)
# or starts the stand-in Outlook with the add-in on working copies of the sample mailbox and CRM (`start`).
set -euo pipefail
cd "$(dirname "$0")"
dotnet build OutlookAddin2.slnx -nologo -v q -clp:ErrorsOnly
export MONO_IOMAP=all
bin() { echo "stubs/$1/bin/Debug/$2"; }
case "${1:-test}" in
  test)
    # The tests keep their settings, log and registry apart from a started Outlook's.
    export userprofile="$PWD/run/test-profile" XDG_CONFIG_HOME="$PWD/run/test-profile/config"
    mkdir -p "$XDG_CONFIG_HOME"
    xvfb-run -a -s "-screen 0 1280x1024x24" mono tests/bin/Debug/OutlookAddin2.Tests.exe "${@:2}"
    ;;
  start)
    mkdir -p run
    [ -d run/mailbox ] || cp -r stubs/mailbox run/mailbox
    [ -f run/crm/obsato.ini ] || mono "$(bin Obsato obsato.exe)" "/setup:$PWD/run/crm"
    cp "$(bin Obsato obsato.exe)" run/crm/
    mono "$(bin Host OutlookHost.exe)" /register src/bin/Debug/OutlookAddin2.dll
    export userprofile="$PWD/run/profile" http_proxy=http://127.0.0.1:8731
    mono "$(bin UpdateServer UpdateServer.exe)" 8731 stubs/UpdateServer/www &
    trap 'kill $!' EXIT
    mono "$(bin Host OutlookHost.exe)" run/mailbox
    ;;
esac
