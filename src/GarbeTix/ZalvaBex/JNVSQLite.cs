/*
 * Runs a SQL string through a System.Data.SQLite adapter and returns the rows as a DataTable or
 * wrapped in a JsonResult. Fill opens and closes the connection, and errors are not caught.
 */
using Microsoft.AspNetCore.Mvc;
using System.Data;
using System.Data.SQLite;

namespace GarbeTix.ZalvaBex
{
    /// <summary>
    /// Both methods use the fixed database file path below, not the configured "ZalvaBex"
    /// connection string.
    /// </summary>
    public static class JNVSQLite
    {
        private const string sStringConexao = "Data Source=C:\\Sistemas FENRIDEX\\GalleRex\\GalleRex\\GalleRex.db; Version = 3;";
        /// <summary>
        /// FENRIDEXWebServices.ObterComandoSQL reads stored commands with this method. No match
        /// gives a DataTable with no rows.
        /// </summary>
        public static DataTable FENRIDEXObterDadosViaSQLDataTable(string sComandoSQL)
        {
            SQLiteDataAdapter daTab = new SQLiteDataAdapter(sComandoSQL, sStringConexao);
            DataTable dtTab = new DataTable();

            daTab.Fill(dtTab);
            return dtTab;
        }

        public static JsonResult FENRIDEXObterDadosViaSQL(string sComandoSQL)
        {
            SQLiteDataAdapter daTab = new SQLiteDataAdapter(sComandoSQL, sStringConexao);
            DataTable dtTab = new DataTable();

            daTab.Fill(dtTab);
            return new JsonResult(dtTab);
        }


    }
}
