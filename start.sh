#!/bin/sh
# Builds the site and serves src/ on 127.0.0.1 through nginx and fastcgi-mono-server4, stopping
# any copy this script started before; prints the site's address once it answers.
set -e
cd "$(dirname "$0")"
ROOT=$(pwd)
RUN=$ROOT/.run
PORT=${PORT:-8080}
FCGI_PORT=${FCGI_PORT:-9000}
dotnet build src/Site.csproj -nologo -v q >&2
mkdir -p "$RUN"
for pid in "$RUN"/*.pid; do [ -f "$pid" ] && kill "$(cat "$pid")" 2>/dev/null || true; rm -f "$pid"; done
sleep 1
cat > "$RUN/nginx.conf" <<CONF
user root;
daemon on;
pid $RUN/nginx.pid;
error_log $RUN/nginx.log;
events {}
http {
    access_log off;
    server {
        listen 127.0.0.1:$PORT;
        root $ROOT/src;
        location = / { return 302 /Default.aspx; }
        location / {
            fastcgi_pass 127.0.0.1:$FCGI_PORT;
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
        }
    }
}
CONF
nohup fastcgi-mono-server4 /applications=/:"$ROOT/src" /socket=tcp:127.0.0.1:$FCGI_PORT > "$RUN/mono.log" 2>&1 &
echo $! > "$RUN/mono.pid"
nginx -p "$RUN" -c "$RUN/nginx.conf"
for i in $(seq 1 120); do
    curl -s -o /dev/null -f "http://127.0.0.1:$PORT/Default.aspx" && break
    sleep 1
done
echo "http://127.0.0.1:$PORT/"
