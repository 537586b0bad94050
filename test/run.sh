#!/usr/bin/env bash
# Builds the service, runs it under mono-service with a plain file as the printer, and checks it.
cd "$(dirname "$0")/.." && dotnet build src -o bin >/dev/null || exit 1
dir=$(mktemp -d) passed=0 failed=0
check() { if eval "$2"; then passed=$((passed + 1)); else failed=$((failed + 1)); echo "FAIL: $1"; fi; }
start() {
    cp bin/UsbPrintServerService.exe "$dir/"
    sed -e "s/9100/$1/" -e "s#/dev/usb/lp0#$dir/printer#" src/App.config > "$dir/UsbPrintServerService.exe.config"
    (cd "$dir" && mono-service -l:service.lock UsbPrintServerService.exe) && sleep 2 && pid=$(cat "$dir/service.lock" 2>/dev/null)
}
stop() { kill "$pid"; sleep 1; [[ $(ps -o stat= -p "$pid") != [^Z]* ]]; } # gone, or a zombie

# serve and stop
start 9191
printf 'job1\0\377\n' > /dev/tcp/127.0.0.1/9191
: > /dev/tcp/127.0.0.1/9191
printf 'job2\n' > /dev/tcp/127.0.0.1/9191
sleep 1
check "printer holds both jobs in order" '[ "$(od -c < "$dir/printer")" = "$(printf "job1\0\377\njob2\n" | od -c)" ]'
perl -MSocket -MIO::Socket -e '$s = IO::Socket::INET->new("127.0.0.1:9191"); print $s "x"; sleep 1;
    setsockopt $s, SOL_SOCKET, SO_LINGER, pack "ii", 1, 0' # a client reset in mid-job
printf 'job3' > /dev/tcp/127.0.0.1/9191 && sleep 1
check "a reset job leaves the server serving" '[ "$(tail -c 4 "$dir/printer")" = job3 ]'
check "kill ends the process" stop
check "port closed after stop" '! (: > /dev/tcp/127.0.0.1/9191) 2>/dev/null'

# a bad setting
start x
check "a Port that is not a number fails the start" '! pgrep -f UsbPrintServerService.exe'
echo "$passed passed, $failed failed"
[ "$failed" -eq 0 ]
