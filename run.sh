#!/usr/bin/env bash
# Builds the program, its tests, the serial example and the stand-ins, then runs one of them under Mono:
#   ./run.sh test               all the tests, on an Xvfb display of their own
#   ./run.sh start              the program, on the display found, else on an Xvfb
#   ./run.sh example BLOCK...   the serial example against the gauge stand-in, given its history blocks
set -eu
top=$(cd "$(dirname "$0")" && pwd)
out=$top/build
bin=$top/src/thickness_gauge/bin/Debug/net48
export MONO_IOMAP=all FONTCONFIG_FILE=$top/stubs/fonts.conf PATH=$top/stubs/explorer:$PATH GAUGE=$out/gauge

mkdir -p "$out"
gcc -O2 -o "$out/gauge" "$top/stubs/gauge/gauge.c" -lm
gcc -O2 -shared -fPIC -o "$out/modemlines.so" "$top/stubs/gauge/modemlines.c" -ldl
dotnet build "$top/tests" -nologo -v q
dotnet build "$top/examples" -nologo -v q

display() {
  local n=${DISPLAY:-}; n=${n#*:}; n=${n%%.*}
  [ -n "$n" ] && [ -S "/tmp/.X11-unix/X$n" ] && return
  rm -f "$out/display"
  Xvfb -displayfd 3 -screen 0 1280x1024x24 3>"$out/display" 2>/dev/null &
  trap "kill $!" EXIT
  while [ ! -s "$out/display" ]; do sleep 0.1; done
  export DISPLAY=:$(cat "$out/display")
}

case "${1:-}" in
test)
  display
  cd "$top/tests/bin/Debug/net48"
  LD_PRELOAD=$out/modemlines.so mono "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe" thickness_gauge.Tests.dll
  ;;
start)
  display
  cd "$bin"
  database=$(sed -n 's/.*key="DataSource" value="\([^"]*\)".*/\1/p' thickness_gauge.exe.config)
  [ -e "$database" ] || sqlite3 "$database" < schema.sql
  # Mono reads a user-scoped setting from the user's own user.config only, never from the .exe.config's
  # userSettings: that file is linked to the .exe.config, where DefaultLanguage is switched.
  user=${XDG_DATA_HOME:-$HOME/.local/share}/thickness_gauge/thickness_gauge.exe_Url_$(printf 'file://%s' "$bin/thickness_gauge.exe" | sha1sum | cut -c1-40)
  mkdir -p "$user" && ln -sf "$bin/thickness_gauge.exe.config" "$user/user.config"
  mono thickness_gauge.exe
  ;;
example)
  shift
  rm -f "$out/ttyGauge"
  "$out/gauge" "$out/ttyGauge" "$@" &
  trap "kill $!" EXIT
  while [ ! -e "$out/ttyGauge" ]; do sleep 0.1; done
  LD_PRELOAD=$out/modemlines.so mono "$top/examples/bin/Debug/net48/SerialPortExample.exe" "$out/ttyGauge"
  ;;
*)
  sed -n '3,5s/^# //p' "$0"
  exit 2
  ;;
esac
