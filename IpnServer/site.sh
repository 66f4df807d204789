#!/bin/bash
# Starts or stops the IPN server at http://127.0.0.1:8080/default.aspx: nginx in front of
# fastcgi-mono-server4 (port 9000), with the mail server (aiosmtpd, port 2525) and the PayPal
# stand-in (stubs/paypal.py, port 8081), all on 127.0.0.1.
#   site.sh start [SITE_DIR]   builds and serves IpnServer/src, or serves SITE_DIR as it is
#   site.sh stop [SITE_DIR]    stops all that start started
# Process ids, logs and the mail received (maildir run/mail/new) are kept in run/ beside SITE_DIR.
set -e
here="$(cd "$(dirname "$0")" && pwd)"
site="$(cd "${2:-$here/src}" && pwd)"
run="$(dirname "$site")/run"

stop() {
    for pidfile in "$run"/*.pid; do
        [ -f "$pidfile" ] && kill "$(cat "$pidfile")" 2>/dev/null || true
        rm -f "$pidfile"
    done
}

case "$1" in
start)
    [ -n "$2" ] || dotnet build "$here/src/IpnServer.csproj" -nologo -v q
    mkdir -p "$run/mail/new" "$run/mail/cur" "$run/mail/tmp"
    sed -e "s|@SITE@|$site|g" -e "s|@RUN@|$run|g" "$here/nginx.conf" > "$run/nginx.conf"
    /usr/bin/aiosmtpd -n -l 127.0.0.1:2525 -c aiosmtpd.handlers.Mailbox "$run/mail" > "$run/smtp.log" 2>&1 &
    echo $! > "$run/smtp.pid"
    /usr/bin/python3 "$here/../stubs/paypal.py" 8081 > "$run/paypal.log" 2>&1 &
    echo $! > "$run/paypal.pid"
    fastcgi-mono-server4 /applications=/:"$site"/ /socket=tcp:127.0.0.1:9000 > "$run/fastcgi.log" 2>&1 &
    echo $! > "$run/fastcgi.pid"
    nginx -e "$run/nginx-error.log" -c "$run/nginx.conf" > /dev/null 2>&1 &
    echo $! > "$run/nginx.pid"
    for port in 2525 8081 9000 8080; do
        for i in $(seq 100); do
            (echo > /dev/tcp/127.0.0.1/$port) 2>/dev/null && break
            [ $i -lt 100 ] || { echo "port $port did not open" >&2; stop; exit 1; }
            sleep 0.2
        done
    done
    # the first request compiles the page
    curl -sf -o /dev/null http://127.0.0.1:8080/default.aspx || { echo "the page did not load" >&2; stop; exit 1; }
    echo "IPN server at http://127.0.0.1:8080/default.aspx, mail in $run/mail/new"
    ;;
stop)
    stop
    ;;
*)
    echo "usage: $0 start|stop [SITE_DIR]" >&2
    exit 2
    ;;
esac
