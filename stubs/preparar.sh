#!/usr/bin/env bash
# Builds the configuration database src/GalleRex/ZalvaBex.db from its schema and the stand-in rows,
# and the stand-in tax database stubs/tributos.db with its ODBC data source.
set -e
cd "$(dirname "$0")/.."
rm -f src/GalleRex/ZalvaBex.db
cat src/GarbeTix/ZalvaBex/ZalvaBex.sql stubs/ZalvaBex-dados.sql | sqlite3 src/GalleRex/ZalvaBex.db

# The stand-in tax database and the system DSN Tributos_Lanronor that reaches it through ODBC.
rm -f stubs/tributos.db
sqlite3 stubs/tributos.db < stubs/tributos.sql
odbcinst -u -s -l -n Tributos_Lanronor > /dev/null 2>&1 || true
printf '[Tributos_Lanronor]\nDriver=SQLite3\nDatabase=%s\n' "$PWD/stubs/tributos.db" | odbcinst -i -s -l -r
