#!/usr/bin/env bash
# bash run.sh test:  builds the program, its tests and the stand-ins, starts them and runs every test.
# bash run.sh start: builds the same, starts the stand-ins and then the program.
set -euo pipefail
cd "$(dirname "$0")"

missing=""
for need in mono:mono-complete xvfb-run:xvfb xauth:xauth gcc:gcc; do
	command -v "${need%%:*}" > /dev/null || missing="$missing ${need#*:}"
done
if [ -n "$missing" ]; then
	apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $missing > /dev/null
fi

run="$PWD/.run"
spool="$run/spool"
if [ "${1:-}" = test ]; then
	rm -rf "$run/test"
	spool="$run/test/spool"
fi
mkdir -p "$run/lib"
dotnet build tests -c Release -nologo -v q
dotnet build stubs/PopularWebService -c Release -nologo -v q -o "$run/web"
gcc -shared -fPIC -o "$run/lib/libwinspool.drv.so" stubs/winspool/winspool.c
export LD_LIBRARY_PATH="$run/lib" WINSPOOL_DIR="$spool"
for queue in "SAMSUNG SRP-770 POP" "ZEBRA BARCODE POP" "HONEYWELL BARCODE POP"; do
	mkdir -p "$WINSPOOL_DIR/$queue"
done

dotnet "$run/web/PopularWebService.dll" --urls http://127.0.0.1:8731 > "$run/web.log" 2>&1 &
web=$!
trap 'kill $web' EXIT
for i in $(seq 60); do
	(exec 3<> /dev/tcp/127.0.0.1/8731) 2> /dev/null && break
	sleep 0.5
done

case "${1:-}" in
test)
	runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
	mkdir -p "$run/test/home"
	HOME="$run/test/home" timeout 900 xvfb-run -a mono "$runner" tests/bin/Release/net48/BarcodePrinting.Tests.dll -parallel none | tee "$run/test/tests.log" || status=$?
	sed -n 's/.*Total: \([0-9]*\), Errors: \([0-9]*\), Failed: \([0-9]*\), Skipped: \([0-9]*\).*/\1 \2 \3 \4/p' "$run/test/tests.log" |
		while read total errors failed skipped; do
			echo "$((total - errors - failed - skipped)) passed, $((errors + failed)) failed, $skipped skipped"
		done
	exit "${status:-0}"
	;;
start)
	if [ -n "${DISPLAY:-}" ]; then
		mono src/bin/Release/net48/BarcodePrinting.exe
	else
		xvfb-run -a mono src/bin/Release/net48/BarcodePrinting.exe
	fi
	;;
*)
	echo "usage: bash run.sh test|start" >&2
	exit 2
	;;
esac
