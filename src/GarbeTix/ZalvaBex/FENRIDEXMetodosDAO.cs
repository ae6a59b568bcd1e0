using GarbeTix.ZalvaBex.Models;
using Dapper;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Configuration;
using System;
using System.Data;

namespace GarbeTix.ZalvaBex
{
    /// <summary>
    /// Finds the stored SQL command for a method and runs SQL with Dapper against the "ZalvaBex"
    /// database.
    /// </summary>
    public class FENRIDEXMetodosDAO
    {
        private readonly IConfiguration _configuration;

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

        public enum TipoDadosRetorno
        {
            DataTable,
            Json,
            Object
        };

        public FENRIDEXMetodosDAO(IConfiguration configuration)
        {
            _configuration = configuration;
        }

        /// <summary>
        /// The method name is compared upper-cased, so the match ignores case. Only ComandoSQL is
        /// selected, so the other properties keep their defaults. Returns null when no method
        /// matches.
        /// </summary>
        public FENRIDEXMetodos ProcurarMedodo(string nomeMetodo)
        {
            using (var conexao = new SqliteConnection(_configuration.GetConnectionString("ZalvaBex")))
            {
                return conexao.QueryFirstOrDefault<FENRIDEXMetodos>("SELECT COMANDOSQL FROM SERVICOS INNER JOIN METODOS ON SERVICOS.ID = METODOS.IDSERVICO WHERE UPPER(METODO) = @nomeMetodo",
                                                                new { nomeMetodo = nomeMetodo.ToUpper() });
            }
        }

        /// <summary>
        /// Executa Comando SQL e retorna o resultado em DataTable, Object ou JsonResult
        /// </summary>
        /// <param name="comandosql">Comando SQL com SELECT em especial</param>
        /// <param name="tipoDados">Tipo de dados de retorno(DataTable, Object ou JsonResult)</param>
        /// <returns></returns>
        public object ExecutarSQL(string comandosql, TipoDadosRetorno tipoDados)
        {
            using (var conexao = new SqliteConnection(_configuration.GetConnectionString("ZalvaBex")))
            {
                // An enum value outside these three cases falls through to the null return after
                // the connection is disposed.
                switch (tipoDados)
                {
                    //Caso o tipo de retorno seja tipo DataTable
                    case TipoDadosRetorno.DataTable:
                        var queryResultDataTable = new DataTable();
                        queryResultDataTable.Load(conexao.ExecuteReader(comandosql));
                        return queryResultDataTable;

                    //Caso o tipo de retorno seja JsonResult
                    case TipoDadosRetorno.Json:
                        return new JsonResult(conexao.Query<object>(comandosql));

                    //Caso o tipo de retorno seja object
                    case TipoDadosRetorno.Object:
                        // Object mode returns the sequence of Dapper rows as it is.
                        return conexao.Query<object>(comandosql);
                }
            }
            return null;
        }
    }
}
