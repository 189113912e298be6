#!/bin/bash
# Installs what the project needs (skipped when done), builds Game.exe and the stand-ins under
# stubs/, and runs them under a 32-bit Mono.
#   ./run.sh test    install if needed, build, run all tests
#   ./run.sh start   build if needed, start Game.exe (standard input passed through)
set -e
cd "$(dirname "$0")"
ROOT=$PWD
MONO32=$ROOT/.mono32
OUT=$ROOT/bin
# On arm64 the 32-bit side is armhf (untested); elsewhere i386.
if [ "$(uname -m)" = aarch64 ]; then ARCH32=armhf; CC32="arm-linux-gnueabihf-gcc"; GCC32=gcc-arm-linux-gnueabihf
else ARCH32=i386; CC32="gcc -m32"; GCC32=gcc-multilib; fi
PKGS="mono-devel $GCC32 libc6:$ARCH32 libgssapi-krb5-2:$ARCH32 zlib1g:$ARCH32"

install() {
    if ! dpkg -s $PKGS >/dev/null 2>&1; then
        dpkg --add-architecture $ARCH32
        apt-get update
        DEBIAN_FRONTEND=noninteractive apt-get install -y --no-install-recommends $PKGS
    fi
    if [ ! -x "$MONO32/usr/bin/mono-sgen" ]; then
        # mono-runtime:ARCH32 won't install beside the native Mono, so its two parts are unpacked here.
        rm -rf "$MONO32" && mkdir -p "$MONO32/deb"
        (cd "$MONO32/deb" && apt-get download mono-runtime-sgen:$ARCH32 mono-runtime-common:$ARCH32)
        for deb in "$MONO32"/deb/*.deb; do dpkg -x "$deb" "$MONO32"; done
    fi
    sed "s|\$mono_libdir/|$MONO32/usr/lib/|g" "$MONO32/etc/mono/config" > "$MONO32/config"
}

build() {
    dotnet build tests/Game.Tests.csproj -nologo -v q
    for c in stubs/*.c; do
        [ -e "$c" ] || continue
        $CC32 -shared -fPIC -O1 -o "$OUT/lib$(basename "$c" .c).so" "$c"
    done
}

mono32() { MONO_CONFIG=$MONO32/config "$MONO32/usr/bin/mono-sgen" "$@"; }

case "$1" in
    test)
        install
        build
        mono32 "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.x86.exe" "$OUT/Game.Tests.dll" -noshadow -parallel none </dev/null
        ;;
    start)
        [ -x "$MONO32/usr/bin/mono-sgen" ] || install
        [ -f "$OUT/Game.exe" ] && [ -f "$OUT/libuser32.so" ] || build >&2
        mono32 "$OUT/Game.exe"
        ;;
    *)
        echo "usage: $0 test|start" >&2
        exit 2
        ;;
esac
