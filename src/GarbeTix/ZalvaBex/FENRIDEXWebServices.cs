using System;
using System.Data;

namespace GarbeTix.ZalvaBex
{
    public static class FENRIDEXWebServices
    {
        /// <summary>
        /// Looks up the SQL stored for a service and method pair by exact name.
        /// </summary>
        public static string ObterComandoSQL(string sServico, string sMetodo)
        {
            // Single quotes are doubled so that names containing ' stay inside the SQL literals. A
            // null name becomes an empty literal.
            DataTable dtMetodos = JNVSQLite.FENRIDEXObterDadosViaSQLDataTable("SELECT COMANDOSQL FROM SERVICOS INNER JOIN METODOS ON SERVICOS.ID = METODOS.IDSERVICO " +
                                                                 "WHERE SERVICOS.NOME = '" + sServico?.Replace("'", "''") + "' AND METODOS.METODO = '" + sMetodo?.Replace("'", "''") + "'");
            if (dtMetodos.Rows.Count > 0)
            {
                // Only the first row is used. Returns null when no row matches.
                return dtMetodos.Rows[0]["ComandoSQL"].ToString();
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Códigos de retorno para indicar status de executação
        /// </summary>
        public static class CodigoRetorno
        {
            public const int OK = 200; // OK
            public const int SUCESSO = 201; // OK - new content creatded
            public const int SEM_REGISTROS = 204; // OK - mas sem conteúdo de retorno
            public const int INVALIDO = 400; // bad request
            public const int NAO_AUTENTICADO = 401; // not authenticated
            public const int SEM_PERMISSAO = 403; // not authorised
            public const int URI_INVALIDA = 404; // resource not found
        }
    }
}
