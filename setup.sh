#!/usr/bin/env bash
# Installs what the build, the game and its tests need on a Debian machine (run as root).
set -euo pipefail
export DEBIAN_FRONTEND=noninteractive
apt-get update -q
apt-get install -y -q xvfb xauth xdotool imagemagick libsdl2-2.0-0 libopenal-dev libgl1-mesa-dri \
    libfreeimage-dev ffmpeg fontconfig fonts-dejavu-core
# MGCB builds audio through programs of these names.
ln -sf "$(command -v ffprobe)" /usr/local/bin/mgcb-ffprobe
ln -sf "$(command -v ffmpeg)" /usr/local/bin/mgcb-ffmpeg
