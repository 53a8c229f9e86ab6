#!/usr/bin/env bash
# Runs a command (the program or the tests) beside the chamber stand-in, in a network of its own:
# two network namespaces joined by a veth pair, gnx-app (10.77.0.1) for the command and
# gnx-chamber (10.77.0.2) for stubs/chamber/chamber.py. The device search broadcasts there and
# never on this machine's own interfaces. The chamber's FTP root is a fresh working copy of
# data/, named to the command in CHAMBER_ROOT. Needs root and iproute2.
# Usage: stubs/chamber/netns-run.sh COMMAND [ARGS ...]
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
ns_app=gnx-app
ns_chamber=gnx-chamber
chamber_pid=
cleanup() {
    [ -z "$chamber_pid" ] || kill "$chamber_pid" 2>/dev/null || true
    ip netns del "$ns_app" 2>/dev/null || true
    ip netns del "$ns_chamber" 2>/dev/null || true
}
trap cleanup EXIT
cleanup

ip netns add "$ns_app"
ip netns add "$ns_chamber"
ip link add gnx-app0 netns "$ns_app" type veth peer name gnx-chamber0 netns "$ns_chamber"
ip -n "$ns_app" addr add 10.77.0.1/24 dev gnx-app0
ip -n "$ns_chamber" addr add 10.77.0.2/24 dev gnx-chamber0
for ns in "$ns_app" "$ns_chamber"; do
    ip -n "$ns" link set lo up
done
ip -n "$ns_app" link set gnx-app0 up
ip -n "$ns_chamber" link set gnx-chamber0 up

export CHAMBER_ROOT
CHAMBER_ROOT=$(mktemp -d /tmp/gnx-chamber.XXXXXX)
cp -r "$here/data/." "$CHAMBER_ROOT"
ip netns exec "$ns_chamber" /usr/bin/python3 "$here/chamber.py" "$CHAMBER_ROOT" > "$CHAMBER_ROOT.log" 2>&1 &
chamber_pid=$!
for _ in $(seq 50); do
    ip netns exec "$ns_app" bash -c 'echo > /dev/tcp/10.77.0.2/21' 2>/dev/null && break
    sleep 0.2
done
ip netns exec "$ns_app" "$@"
