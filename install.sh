#!/usr/bin/env bash
# Installs what the program and its tests need: the .NET SDK's build, Debian's Mono class libraries,
# Xvfb, and a 32-bit Mono runtime beside them in .mono32/ (the program only runs as a 32-bit process).
# Safe to run twice.
set -eu
cd "$(dirname "$0")"
case "$(dpkg --print-architecture)" in
  amd64) a32=i386 ;;
  arm64) a32=armhf ;;
  *) a32=$(dpkg --print-architecture) ;;
esac
dir=$PWD/.mono32
if [ ! -x "$dir/root/usr/bin/mono-sgen" ] || ! command -v xvfb-run >/dev/null; then
  dpkg --add-architecture "$a32"
  apt-get update
  apt-get install -y --no-install-recommends mono-devel libmono-system-windows-forms4.0-cil \
    libmono-system-xml-linq4.0-cil libgdiplus xvfb xauth fonts-dejavu-core \
    libc6:$a32 libgssapi-krb5-2:$a32 zlib1g:$a32 libcairo2:$a32 libexif12:$a32 libfontconfig1:$a32 \
    libgif7:$a32 libglib2.0-0:$a32 libharfbuzz0b:$a32 libjpeg62-turbo:$a32 libpango-1.0-0:$a32 \
    libpangocairo-1.0-0:$a32 libpng16-16:$a32 libtiff6:$a32 libx11-6:$a32
  rm -rf "$dir" && mkdir -p "$dir" && cd "$dir"
  apt-get download mono-runtime-sgen:$a32 mono-runtime-common:$a32 libgdiplus:$a32
  for f in *.deb; do dpkg-deb -x "$f" root; done
  cd - >/dev/null
fi
sed "s#\$mono_libdir#$dir/root/usr/lib#g" /etc/mono/config > "$dir/config"
