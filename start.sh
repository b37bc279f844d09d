#!/bin/bash
# Starts PostgreSQL (making the database on the first run), builds the site and serves it on 127.0.0.1:${PORT:-8080}.
set -e
cd "$(dirname "$0")"
PORT=${PORT:-8080}
RUN=$PWD/run/$PORT
service postgresql start
if [ -z "$(su postgres -c "psql -tAc \"select 1 from pg_database where datname = 'quasalia'\"")" ]; then
    su postgres -c "psql -c \"create role quasalia login password 'quasalia'\" -c 'create database quasalia owner quasalia'"
    PGPASSWORD=quasalia psql -q -h 127.0.0.1 -U quasalia -f src/QuasaLiaWeb/App_Data/schema.sql
fi
dotnet build src/QuasaLiaWeb -nologo -v q
mkdir -p $RUN/logs
echo "user root; events {} http { server { listen 127.0.0.1:$PORT; client_max_body_size 4m; root $PWD/src/QuasaLiaWeb;
    location / { fastcgi_pass unix:$RUN/fcgi.sock; include /etc/nginx/fastcgi.conf; } } }" > $RUN/nginx.conf
fastcgi-mono-server4 /applications=/:src/QuasaLiaWeb /socket=unix /filename=$RUN/fcgi.sock &
MONO=$!
nginx -p $RUN -c nginx.conf -g 'daemon off;' &
NGINX=$!
trap "kill $MONO $NGINX" INT TERM
wait
