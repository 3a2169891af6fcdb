#!/bin/sh
# The tests' viewer: records the file it is asked to open
printf "%s\n" "$1" >> /tmp/wrench-viewer.log
