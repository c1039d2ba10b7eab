#!/usr/bin/env bash
# Serves the web services: fastcgi-mono-server4 behind nginx, both in the foreground.
# Usage: ./start.sh [WEBROOT] [PORT]   (defaults: src 8080; FastCGI on $FCGIPORT, default PORT+1000)
set -e
WEBROOT=$(readlink -f "${1:-src}")
PORT=${2:-8080}
FCGIPORT=${FCGIPORT:-$((PORT + 1000))}
TMP=$(mktemp -d)
mkdir -p "$TMP/logs"
cat > "$TMP/nginx.conf" <<CONF
daemon off;
pid $TMP/nginx.pid;
error_log $TMP/logs/error.log;
events {}
http {
    access_log $TMP/logs/access.log;
    client_body_temp_path $TMP/client_body;
    proxy_temp_path $TMP/proxy;
    fastcgi_temp_path $TMP/fastcgi;
    uwsgi_temp_path $TMP/uwsgi;
    scgi_temp_path $TMP/scgi;
    server {
        listen 127.0.0.1:$PORT;
        root $WEBROOT;
        location / {
            fastcgi_pass 127.0.0.1:$FCGIPORT;
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
        }
    }
}
CONF
fastcgi-mono-server4 /applications=/:"$WEBROOT" /socket=tcp:127.0.0.1:$FCGIPORT &
MONO=$!
nginx -c "$TMP/nginx.conf" -p "$TMP" &
NGINX=$!
stop() { kill $MONO $NGINX 2>/dev/null; wait; rm -rf "$TMP"; }
trap 'stop; exit 0' INT TERM
echo "Serving $WEBROOT on http://127.0.0.1:$PORT/"
wait
