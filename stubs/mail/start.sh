#!/usr/bin/env bash
# Starts the mail filter's servers on 127.0.0.1, as root, their files in FOLDER (made if missing):
# - POP3: Debian's dovecot-pop3d on port 11110, user knock with password knock, its mailbox
#   FOLDER/home/knock/Maildir; with --sample it is filled with the messages in stubs/mail/sample/.
# - SMTP: python3 -m smtpd DebuggingServer on port 25, the smart host and the MX target; it
#   prints every message it receives, and the commands of each session, to FOLDER/smtp.log.
# - DNS: Debian's dnsmasq on port 53, answering MX queries for new.example with localhost.
# Usage: start.sh FOLDER [--sample]; stop.sh FOLDER stops them.
set -e
mkdir -p "$1"
dir=$(realpath "$1")
here=$(dirname "$(realpath "$0")")
chmod 755 "$dir"
cat > "$dir/dovecot.conf" <<EOF
protocols = pop3
listen = 127.0.0.1
base_dir = $dir/run
state_dir = $dir/state
log_path = $dir/dovecot.log
ssl = no
disable_plaintext_auth = no
default_internal_user = nobody
first_valid_uid = 8
passdb {
  driver = passwd-file
  args = $dir/passwd
}
userdb {
  driver = static
  args = uid=mail gid=mail home=$dir/home/%u
}
mail_location = maildir:~/Maildir
service pop3-login {
  inet_listener pop3 {
    port = 11110
  }
}
EOF
echo "knock:{PLAIN}knock" > "$dir/passwd"
mkdir -p "$dir/home/knock/Maildir/new" "$dir/home/knock/Maildir/cur" "$dir/home/knock/Maildir/tmp"
if [ "${2:-}" = "--sample" ]; then
  for f in "$here"/sample/*.eml; do
    sed 's/$/\r/' "$f" > "$dir/home/knock/Maildir/new/$(basename "$f" .eml).sample"
  done
fi
chown -R mail:mail "$dir/home"
dovecot -c "$dir/dovecot.conf"
python3 -u -m smtpd -n -d -c DebuggingServer 127.0.0.1:25 > "$dir/smtp.log" 2>&1 &
echo $! > "$dir/smtp.pid"
dnsmasq --conf-file=/dev/null --port=53 --listen-address=127.0.0.1 --bind-interfaces --no-resolv --no-hosts \
  --pid-file="$dir/dnsmasq.pid" --log-queries --log-facility="$dir/dns.log" --mx-host=new.example,localhost,10
for port in 11110 25; do
  for i in $(seq 50); do (exec 3<>/dev/tcp/127.0.0.1/$port) 2>/dev/null && break; sleep 0.2; done
done
