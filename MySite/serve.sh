#!/bin/bash
# Serves the built site (dotnet build MySite) on 127.0.0.1:PORT until stopped:
# nginx in front, fastcgi-mono-server4 running ASP.NET behind it.
set -e
port=${1:?usage: serve.sh PORT}
site=$(cd "$(dirname "$0")" && pwd)
db=$site/App_Data/Telvevan.mdb
[ -f "$db" ] || sqlite3 "$db" < "$site/App_Data/Telvevan.sql"
tmp=$(mktemp -d)
cat > "$tmp/nginx.conf" <<CONF
daemon off;
user root;
pid $tmp/nginx.pid;
error_log $tmp/error.log;
events {}
http {
    access_log off;
    client_body_temp_path $tmp;
    fastcgi_temp_path $tmp;
    server {
        listen 127.0.0.1:$port;
        root $site;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_param PATH_INFO "";
            fastcgi_pass unix:$tmp/fastcgi.sock;
        }
    }
}
CONF
fastcgi-mono-server4 /applications=/:"$site"/ /socket=unix:"$tmp/fastcgi.sock" &
nginx -c "$tmp/nginx.conf" &
trap 'kill $(jobs -p) 2>/dev/null; wait; rm -rf "$tmp"' EXIT
trap exit INT TERM
wait -n
