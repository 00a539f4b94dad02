#!/usr/bin/env bash
# Runs a command with the portal stand-in up: usage  stubs/Portal/run-with-portal.sh <command...>
# In a private mount and network namespace (unshare; needs root), nothing of the machine's own
# files changes:
#  - /etc/hosts (a private copy bound over it) maps every host the stand-in serves to 127.0.0.1;
#  - a certificate made here for those hosts, its CA added to a private copy of Mono's trust
#    store (cert-sync), and Chromium started through a wrapper that adds --no-sandbox and accepts
#    that certificate's key (--ignore-certificate-errors-spki-list);
#  - the stand-in (ASP.NET Core, stubs/Portal) listens on 80 and 443, and is stopped after.
# PORTAL_RECORD (exported to the command; a temp folder unless set) receives what the programs
# send and the OTP/captcha values the stand-in issues. The exit code is the command's.
set -uo pipefail
HERE="$(cd "$(dirname "$0")" && pwd)"
[ $# -gt 0 ] || { echo "usage: $0 <command...>" >&2; exit 2; }
if [ -n "${PORTAL_UP:-}" ]; then exec "$@"; fi
if [ -z "${PORTAL_NS:-}" ]; then
  PORTAL_NS=1 exec unshare --mount --net --propagation private "$0" "$@"
fi

DLL="$HERE/bin/Debug/net10.0/Portal.dll"
[ -f "$DLL" ] || dotnet build "$HERE/Portal.csproj" -v q -nologo >&2 || exit 1
ip link set lo up
T=$(mktemp -d /tmp/portal.XXXXXX)
cleanup() {
  [ -n "${PORTAL_PID:-}" ] && kill "$PORTAL_PID" 2>/dev/null && wait "$PORTAL_PID" 2>/dev/null
  for m in /usr/lib/chromium/chromium "$T/chromium/chromium" "${MONO_STORE:-}" /etc/hosts; do umount "$m" 2>/dev/null; done
  rm -rf "$T"
}
trap cleanup EXIT
mapfile -t HOSTS < <(dotnet "$DLL" --hosts)

# certificate: a CA of our own, and a server certificate for every host, signed by it
san=$(printf 'DNS:%s,' "${HOSTS[@]}"); san=${san%,}
openssl req -x509 -newkey rsa:2048 -nodes -days 30 -subj "/CN=Portal stand-in CA $(basename "$T")" \
  -keyout "$T/ca.key" -out "$T/ca.pem" -addext "basicConstraints=critical,CA:TRUE" \
  -addext "keyUsage=critical,keyCertSign,cRLSign" 2>/dev/null
openssl req -newkey rsa:2048 -nodes -subj "/CN=${HOSTS[0]}" -keyout "$T/server.key" -out "$T/server.csr" 2>/dev/null
printf 'subjectAltName=%s\nbasicConstraints=CA:FALSE\nextendedKeyUsage=serverAuth\n' "$san" > "$T/ext"
openssl x509 -req -in "$T/server.csr" -CA "$T/ca.pem" -CAkey "$T/ca.key" -CAcreateserial -days 30 \
  -extfile "$T/ext" -out "$T/server.pem" 2>/dev/null || { echo "openssl failed" >&2; exit 1; }

# host names
{ cat /etc/hosts; for h in "${HOSTS[@]}"; do echo "127.0.0.1 $h"; done; } > "$T/hosts"
mount --bind "$T/hosts" /etc/hosts

# Mono: a private copy of the machine trust store with the CA added
MONO_STORE=$(readlink -f /usr/share/.mono)      # Debian: a link to /etc/mono/certstore
if [ -d "$MONO_STORE" ]; then
  mkdir "$T/mono" && cp -a "$MONO_STORE/." "$T/mono/"
  mount --bind "$T/mono" "$MONO_STORE"
  cat /etc/ssl/certs/ca-certificates.crt "$T/ca.pem" > "$T/bundle.pem" 2>/dev/null || cp "$T/ca.pem" "$T/bundle.pem"
  cert-sync --quiet "$T/bundle.pem" >/dev/null
fi

# Chromium: chromedriver starts /usr/lib/chromium/chromium; bind a wrapper over it that starts the
# real binary (bound into a folder that links Chromium's resources) with the extra flags.
CHR=/usr/lib/chromium/chromium
if [ -f "$CHR" ]; then
  mkdir "$T/chromium"
  for f in /usr/lib/chromium/*; do [ "$f" = "$CHR" ] || ln -s "$f" "$T/chromium/"; done
  : > "$T/chromium/chromium"; mount --bind "$CHR" "$T/chromium/chromium"
  spki=$(openssl x509 -pubkey -noout -in "$T/server.pem" | openssl pkey -pubin -outform der | openssl dgst -sha256 -binary | base64)
  printf '#!/bin/sh\nexec "%s" --no-sandbox --ignore-certificate-errors-spki-list=%s "$@"\n' "$T/chromium/chromium" "$spki" > "$T/chromium-wrapper"
  chmod +x "$T/chromium-wrapper"
  mount --bind "$T/chromium-wrapper" "$CHR"
fi

export PORTAL_RECORD="${PORTAL_RECORD:-$T/record}"
mkdir -p "$PORTAL_RECORD"
ready=$(grep -c READY "$PORTAL_RECORD/requests.log" 2>/dev/null); ready=${ready:-0}   # a kept record folder has earlier runs
PORTAL_CERT="$T/server.pem" PORTAL_KEY="$T/server.key" dotnet "$DLL" > "$T/portal.log" 2>&1 &
PORTAL_PID=$!
for i in $(seq 1 150); do
  [ "$(grep -c READY "$PORTAL_RECORD/requests.log" 2>/dev/null)" -gt "$ready" ] 2>/dev/null && break
  kill -0 "$PORTAL_PID" 2>/dev/null || { cat "$T/portal.log" >&2; echo "portal stand-in did not start" >&2; exit 1; }
  sleep 0.2
done
export PORTAL_UP=1
"$@"
rc=$?
exit $rc
