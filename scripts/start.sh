#!/usr/bin/env bash
# Starts the add-in in the stand-in Excel host (MariaDB up with the schema, Xvfb when no display is set).
source "$(dirname "$0")/setup.sh" || exit 1
dotnet build example/example.csproj -c Release -v q -nologo || exit 1
exec mono example/bin/Release/net48/example.exe
