#!/usr/bin/env bash
# Builds the add-in, the stand-ins and the tests, then either runs the tests (`test`, the default)
# or starts the stand-in Outlook with the add-in on working copies of the sample mailbox and CRM (`start`).
set -euo pipefail
cd "$(dirname "$0")"
dotnet build OutlookAddin2.slnx -nologo -v q -clp:ErrorsOnly
export MONO_IOMAP=all
bin() { echo "stubs/$1/bin/Debug/$2"; }
# The update server's stand-in speaks HTTPS with a certificate for www.updates.example made here once,
# which Mono is told to trust: it goes into the user's trust folder (under XDG_CONFIG_HOME), named by
# its subject's hash as Mono's TLS looks for it there.
certificate() {
  mkdir -p run
  [ -f run/update-server.pfx ] || { openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj /CN=www.updates.example \
      -addext subjectAltName=DNS:www.updates.example -addext basicConstraints=critical,CA:FALSE \
      -keyout run/update-server.key -out run/update-server.crt 2>/dev/null &&
    openssl pkcs12 -export -passout pass: -keypbe PBE-SHA1-3DES -certpbe PBE-SHA1-3DES -macalg sha1 \
      -inkey run/update-server.key -in run/update-server.crt -out run/update-server.pfx; }
  local trust="${XDG_CONFIG_HOME:-$HOME/.config}/.mono/new-certs/Trust"
  mkdir -p "$trust"
  cp run/update-server.crt "$trust/$(openssl x509 -hash -noout -in run/update-server.crt).0"
  export UPDATE_SERVER_PFX="$PWD/run/update-server.pfx"
}
case "${1:-test}" in
  test)
    # The tests keep their settings, log and registry apart from a started Outlook's.
    export userprofile="$PWD/run/test-profile" XDG_CONFIG_HOME="$PWD/run/test-profile/config"
    mkdir -p "$XDG_CONFIG_HOME"
    certificate
    xvfb-run -a -s "-screen 0 1280x1024x24" mono tests/bin/Debug/OutlookAddin2.Tests.exe "${@:2}"
    ;;
  start)
    mkdir -p run
    [ -d run/mailbox ] || cp -r stubs/mailbox run/mailbox
    [ -f run/crm/obsato.ini ] || mono "$(bin Obsato obsato.exe)" "/setup:$PWD/run/crm"
    cp "$(bin Obsato obsato.exe)" run/crm/
    mono "$(bin Host OutlookHost.exe)" /register src/bin/Debug/OutlookAddin2.dll
    certificate
    export userprofile="$PWD/run/profile" http_proxy=http://127.0.0.1:8731
    mono "$(bin UpdateServer UpdateServer.exe)" 8731 stubs/UpdateServer/www "$UPDATE_SERVER_PFX" &
    trap 'kill $!' EXIT
    mono "$(bin Host OutlookHost.exe)" run/mailbox
    ;;
esac
