/*
 * Runs a SQL command through the ODBC data source name in StringConexao and wraps the resulting
 * rows in a JsonResult. Fill opens and closes the connection itself. Status 201 marks rows found
 * and 204 an empty result. Any exception is caught and returned as JSON with Code 1, the exception
 * message and status 400.
 */
using Microsoft.AspNetCore.Mvc;
using System;
using System.Data;
using System.Data.Odbc;

namespace GarbeTix.ZalvaBex
{
    public static class JNVODBC
    {
        private const string StringConexao = "Dsn=Tributos_Lanronor;";

        public static JsonResult FENRIDEXObterDadosViaSQL(string sComandoSQL)
        {
            try
            {
                //Inicio : Implementação Novembro de 2017 : Forma de consultar direto no banco de dados T-Sistemas
                OdbcDataAdapter daReceber = new OdbcDataAdapter(sComandoSQL, StringConexao);
                DataTable dtReceber = new DataTable();

                daReceber.Fill(dtReceber);
                //Fim : Implementação Novembro de 2017 : Forma de consultar direto no banco de dados T-Sistemas
                JsonResult result = new JsonResult(dtReceber);
                result.ContentType = "application/json; charset=utf-8";

                if (dtReceber.Rows.Count == 0)
                {
                    result.StatusCode = FENRIDEXWebServices.CodigoRetorno.SEM_REGISTROS;
                }
                else
                {
                    result.StatusCode = FENRIDEXWebServices.CodigoRetorno.SUCESSO;
                }

                return result;
            }
            catch (Exception ex)
            {
                // The caller receives the database error text in the response body instead of an
                // exception.
                return new JsonResult(new { Code = 1, Message = "Ocorreu um erro de acesso ao Banco de Dados\n Erro Original: " + ex.Message })
                { StatusCode = FENRIDEXWebServices.CodigoRetorno.INVALIDO, ContentType = "application/json; charset=utf-8" };
            }
        }
    }
}
