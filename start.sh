#!/bin/sh
# Starts the portal: fastcgi-mono-server4 on 127.0.0.1:PORT+1 behind nginx on 127.0.0.1:PORT, serving WEBROOT.
# Usage: sh start.sh [PORT] [WEBROOT]  (defaults: 8080, Web/src). Stop: sh start.sh stop [PORT]
set -e
here=$(cd "$(dirname "$0")" && pwd)
if [ "$1" = stop ]; then
  run=/tmp/timetrack-${2:-8080}
  nginx -c "$run/nginx.conf" -s stop; kill "$(cat "$run/mono.pid")"; exit 0
fi
port=${1:-8080}
root=$(cd "${2:-$here/Web/src}" && pwd)
run=/tmp/timetrack-$port
mkdir -p "$run" "$root/App_Data" "$root/Downloads/Excel"
[ -f "$root/App_Data/portal.db" ] || sqlite3 "$root/App_Data/portal.db" < "$here/Data/schema.sql"
MONO_IOMAP=all nohup fastcgi-mono-server4 /applications=/:"$root" /socket=tcp:127.0.0.1:$((port + 1)) > "$run/mono.log" 2>&1 &
echo $! > "$run/mono.pid"
cat > "$run/nginx.conf" <<CONF
pid $run/nginx.pid;
error_log $run/nginx.log;
events {}
http {
  include /etc/nginx/mime.types;
  access_log off;
  server {
    listen 127.0.0.1:$port;
    root $root;
    location = / { return 302 /Login.aspx; }
    location /Downloads/ { }
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_param PATH_INFO "";
      fastcgi_pass 127.0.0.1:$((port + 1));
    }
  }
}
CONF
nginx -c "$run/nginx.conf"
echo "Serving $root on http://127.0.0.1:$port/"
