#!/usr/bin/env bash
# Stops the servers that start.sh FOLDER started.
dir=$(realpath "$1")
dovecot -c "$dir/dovecot.conf" stop 2>/dev/null
kill "$(cat "$dir/smtp.pid")" "$(cat "$dir/dnsmasq.pid")" 2>/dev/null
true
