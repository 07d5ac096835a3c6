#!/usr/bin/env bash
# Runs each job through the built program, mailing to aiosmtpd on loopback.
set -u
cd "$(dirname "$0")/.."
dotnet build -nologo -v q || exit 1
t=$(mktemp -d)
port=$(python3 -c 'import socket; s = socket.socket(); s.bind(("", 0)); print(s.getsockname()[1])')
PYTHONUNBUFFERED=1 /usr/bin/python3 -m aiosmtpd -n -l 127.0.0.1:$port > $t/mail &
trap "kill $!; rm -r $t" EXIT
until (: < /dev/tcp/127.0.0.1/$port) 2>/dev/null; do sleep 0.2; done
export SMTP_HOST=127.0.0.1 SMTP_PORT=$port
passed=0 failed=0

run() { out=$(dotnet bin/Debug/net10.0/TaskProcessor.dll -task "$1" 2>&1); rc=$?; }
# check NAME EXIT LINE...: passes when rc is EXIT and out holds each LINE
check() {
  local ok=$((rc == $2)) line
  for line in "${@:3}"; do grep -qxF -- "$line" <<< "$out" || ok=0; done
  [ $ok = 1 ] && passed=$((passed + 1)) || { failed=$((failed + 1)); echo "FAILED: $1 (exit $rc): $out"; }
}
# The README's example task, its file name in upper case
sed -n '/^<Task/,/^<.Task>/p' README.md > $t/Export.XML
run $t/Export.XML
check "xml file" 0 "ID: 8f3c2a1e-4b5d-4c6e-9f70-1a2b3c4d5e6f" \
  "Type: LORVIVIO.TechArt.Automation.CommandTask" "Description: Say hello" "Trigger Description: Manual" \
  hello "Task process success."
sed s/echo/false/ $t/Export.XML > $t/fail.xml
run $t/fail.xml
check "failing command" 1 "Task process failed."
run "$(base64 -w0 $t/Export.XML)"
check "base64 text" 0 "Processing task encoded data" hello
for text in not-a-task "$(echo '<x/>' | base64)"; do
  run "$text"
  check "no task: $text" 1 "Error: Failed to decode the task"
done
out=$(sed -n '/MESSAGE FOLLOWS/,$p' $t/mail | sort | uniq -c | sed 's/^ *//') rc=0
check "error mails" 0 "2 From: studio.builder@studio.example" \
  "2 To: tools.lead@studio.example, techart.support@studio.example" \
  "2 Subject: Task Processor Exception - Failed to decode the task" \
  "2    at LORVIVIO.TechArt.Tools.TaskProcessor.Application.ConsoleMai="
echo "$passed passed, $failed failed"
[ $failed = 0 ]
