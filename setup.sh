#!/bin/sh
# Installs what is missing from Debian's packages, starts MariaDB when it is not running, gives
# root@localhost the password whose Crypto4 text is in TalroLio/BelroVioConfig.xml, and loads
# the database talrolio. Safe to run again.
set -e
cd "$(dirname "$0")"
SUDO=; [ "$(id -u)" = 0 ] || SUDO=sudo
PACKAGES="mono-complete mariadb-server xvfb xauth gcc"
if ! dpkg -s $PACKAGES >/dev/null 2>&1; then
	$SUDO apt-get update -q
	DEBIAN_FRONTEND=noninteractive $SUDO apt-get install -y -q $PACKAGES
fi
$SUDO mysqladmin ping >/dev/null 2>&1 || $SUDO service mariadb start
$SUDO mysql -e "ALTER USER root@localhost IDENTIFIED VIA unix_socket OR mysql_native_password USING PASSWORD('talrolio');
	CREATE DATABASE IF NOT EXISTS talrolio;"
cat TalroLio/schema.sql stubs/provider.sql | $SUDO mysql talrolio
