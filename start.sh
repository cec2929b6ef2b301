#!/usr/bin/env bash
# Starts the add-in as Outlook would: builds, starts the ZallaLio server stand-in on 127.0.0.1
# (port ZALLALIO_Port, default 5088) unless it already answers, and runs the Outlook stand-in on
# the store file OUTLOOK_STORE (default .data/OutlookStore.xml). The add-in's files go under
# HOMEPATH (default .data).
set -eu
cd "$(dirname "$0")"
port="${ZALLALIO_Port:-5088}"
data="${HOMEPATH:-$PWD/.data}"
mkdir -p "$data"
dotnet build WelveVex.slnx -v q -nologo
if ! curl -s -o /dev/null "http://127.0.0.1:$port/Services/svcOutlookAddin.asmx"; then
	dotnet stubs/ZallaLioServer/bin/Debug/net10.0/ZallaLioServer.dll --Port "$port" > "$data/server.log" 2>&1 &
	for i in $(seq 1 50); do curl -s -o /dev/null "http://127.0.0.1:$port/Services/svcOutlookAddin.asmx" && break; sleep 0.3; done
fi
MONO_IOMAP=all HOMEDRIVE= HOMEPATH="$data" mono stubs/OutlookHost/bin/Debug/net48/OutlookHost.exe "${OUTLOOK_STORE:-$data/OutlookStore.xml}"
