#!/usr/bin/env bash
# Stand-in for a printer: starts CUPS and adds the cups-pdf printer "PDF" as the default, so that
# printed pages land as PDF files in $HOME/PDF.
set -e
pgrep -x cupsd >/dev/null || /usr/sbin/cupsd
for i in $(seq 1 20); do lpstat -r 2>/dev/null | grep -q "is running" && break; sleep 0.5; done
lpadmin -p PDF -v cups-pdf:/ -E -P /usr/share/ppd/cups-pdf/CUPS-PDF_opt.ppd
lpadmin -d PDF
