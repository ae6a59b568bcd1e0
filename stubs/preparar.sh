#!/usr/bin/env bash
# Builds the configuration database src/GalleRex/ZalvaBex.db from its schema and the stand-in rows.
set -e
cd "$(dirname "$0")/.."
rm -f src/GalleRex/ZalvaBex.db
cat src/GarbeTix/ZalvaBex/ZalvaBex.sql stubs/ZalvaBex-dados.sql | sqlite3 src/GalleRex/ZalvaBex.db
