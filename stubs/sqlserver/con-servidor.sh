#!/bin/sh
# Sustituto de SQL Server: lo arranca si no escucha ya en 127.0.0.1:1433 (con la base
# stubs/sqlserver/Northwind.db, que crea desde Northwind.sql si falta), pone NTLM_USER_FILE
# para Integrated Security y ejecuta la orden dada.
dir=$(cd "$(dirname "$0")" && pwd)
export NTLM_USER_FILE="$dir/ntlm_usuarios"
escucha() { python3 -c 'import socket; socket.create_connection(("127.0.0.1", 1433), 1)' 2>/dev/null; }
if ! escucha; then
    nohup python3 "$dir/servidor.py" >"$dir/servidor.log" 2>&1 &
    for i in 1 2 3 4 5 6 7 8 9 10; do escucha && break; sleep 0.5; done
fi
exec "$@"
