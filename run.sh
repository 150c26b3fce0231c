#!/usr/bin/env bash
# Builds the Beta Runner and its stand-ins (stubs/), starts the stand-in beta server in the
# background, then runs the tests ("./run.sh test") or the program ("./run.sh start") with the
# stand-ins, and stops the server when they end. Everything made at run time goes under run/.
set -euo pipefail
top=$(cd "$(dirname "$0")" && pwd)
run="$top/run"
mkdir -p "$run/files" "$run/lib" "$run/work" "$run/test-home"

dotnet build "$top/src" -nologo -v q
dotnet build "$top/stubs/BetaServer" -nologo -v q -o "$run/server"
for version in 4.4.0.1 4.4.1.2; do
    dotnet build "$top/stubs/Agent" -nologo -v q -p:Version=$version -o "$run/agent-$version"
    cp "$run/agent-$version/Agent.exe" "$run/files/Agent-$version.msi"
done
runner_version=$(sed -n 's:.*<Version>\(.*\)</Version>.*:\1:p' "$top/src/BetaRunner.csproj")
cp "$top/src/bin/Debug/net48/BetaRunner.exe" "$run/files/Runner-$runner_version.msi"
for lib in user32 dnsapi; do
    gcc -shared -fPIC -o "$run/lib/lib$lib.so" "$top/stubs/win32.c"
done

export PATH="$top/stubs/windows:$PATH"
export LD_LIBRARY_PATH="$run/lib${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH}"
# Mono's registry (HKEY_LOCAL_MACHINE) is kept under run/ instead of /etc/mono/registry.
export MONO_REGISTRY_PATH="$run/registry"

(cd "$run" && exec mono "$run/server/BetaServer.exe") &
server=$!
trap 'kill $server' EXIT
for i in $(seq 50); do
    (exec 3<>/dev/tcp/localhost/47610) 2>/dev/null && break
    sleep 0.2
done

case "${1:-}" in
test)
    dotnet build "$top/tests/BetaRunner.Tests" -nologo -v q
    # The tests keep their documents folder (HOME) under run/.
    BETA_SERVER_UPLOADS="$run/uploads" HOME="$run/test-home" xvfb-run -a dotnet test "$top/tests/BetaRunner.Tests" -nologo --no-build
    ;;
start)
    cd "$run/work"
    if [ -n "${DISPLAY:-}" ]; then
        mono "$top/src/bin/Debug/net48/BetaRunner.exe"
    else
        xvfb-run -a mono "$top/src/bin/Debug/net48/BetaRunner.exe"
    fi
    ;;
*)
    echo "usage: $0 test|start" >&2
    exit 2
    ;;
esac
