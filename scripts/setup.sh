#!/usr/bin/env bash
# Sourced by test.sh and start.sh: installs the Debian packages that are missing (as root),
# starts MariaDB and loads stubs/schema.sql, and starts Xvfb on :99 when no display is set.
cd "$(dirname "${BASH_SOURCE[0]}")/.." || return 1
pkgs="mono-devel libmono-system-windows-forms4.0-cil libmono-system-web-extensions4.0-cil libmono-microsoft-csharp4.0-cil libgdiplus xvfb x11-utils mariadb-server fonts-wqy-zenhei"
missing=$(for p in $pkgs; do dpkg -s "$p" >/dev/null 2>&1 || echo "$p"; done)
if [ -n "$missing" ]; then
  apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $missing >/dev/null || return 1
fi
if ! mariadb -e 'select 1' >/dev/null 2>&1; then
  service mariadb start >/dev/null 2>&1 || (mkdir -p /run/mysqld && chown mysql /run/mysqld && mysqld_safe --user=mysql >/dev/null 2>&1 &)
  for i in $(seq 60); do mariadb -e 'select 1' >/dev/null 2>&1 && break; sleep 1; done
fi
# The tests start from a fresh database; the start keeps the data of earlier runs.
if [ -n "$DALVINOR_FRESH_DB" ] || ! mariadb -e 'use demo' >/dev/null 2>&1; then
  mariadb < stubs/schema.sql || return 1
fi
if [ -z "$DISPLAY" ]; then
  export DISPLAY=:99
  if ! xdpyinfo >/dev/null 2>&1; then
    rm -f /tmp/.X99-lock /tmp/.X11-unix/X99
    (Xvfb :99 -screen 0 1600x1000x24 >/dev/null 2>&1 &)
    for i in $(seq 20); do xdpyinfo >/dev/null 2>&1 && break; sleep 0.5; done
  fi
fi
