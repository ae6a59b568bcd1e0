/*
 * Reads service records through Dapper from the SQLite database named by the "ZalvaBex" connection
 * string. Each method opens its own connection and registers MAIUSCULAS on it before querying. The
 * function exists only on that connection. Names are compared upper-cased on both sides, so
 * lookups ignore letter case.
 */
using Dapper;
using GarbeTix.ZalvaBex.Data;
using GarbeTix.ZalvaBex.Models;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Configuration;
using System;
using System.Collections.Generic;

namespace GarbeTix.ZalvaBex.Data
{
    public class FENRIDEXServicosDAO
    {
        private readonly IConfiguration _configuracao;

        public FENRIDEXServicosDAO(IConfiguration configuracao)
        {
            _configuracao = configuracao;
        }

        public IEnumerable<FENRIDEXInformacaoServicos> InformacaoServicos([FromServices]FENRIDEXServicosDAO fenridexServicosDAO, string nomeServico)
        {
            // Only services joined to an access row whose type upper-cases to SERVIÇOS are listed.
            // A service with several such rows appears once per row, and Mensagem always comes
            // back empty.
            string ComandoSQL = @"SELECT Servicos.Id,Nome,Servicos.Ativo,'' as Mensagem " +
                                 "FROM Servicos " +
                                 " INNER JOIN ACESSOS ON(Servicos.Id = Acessos.IdObjeto AND MAIUSCULAS(Acessos.TipoObjeto) = 'SERVIÇOS')"
                                 ;

            // A null, empty or whitespace name adds no filter, so every joined service is
            // returned.
            if (!string.IsNullOrWhiteSpace(nomeServico))
            {
                ComandoSQL = ComandoSQL + " WHERE MAIUSCULAS(Servicos.Nome) = @nomeServico";
            }

            using (var conexao = new SqliteConnection(_configuracao.GetConnectionString("ZalvaBex")))
            {
                // SQLite's own UPPER folds ASCII letters only; MAIUSCULAS folds accented letters
                // too, as ToUpper does with the name.
                conexao.CreateFunction("MAIUSCULAS", (string texto) => texto?.ToUpper());
                return conexao.Query<FENRIDEXInformacaoServicos>(ComandoSQL, new { nomeServico = nomeServico?.ToUpper() });
            }
        }

        public FENRIDEXServicos ProcurarServicos(string nomeServico)
        {
            using (var conexao = new SqliteConnection(_configuracao.GetConnectionString("ZalvaBex")))
            {
                conexao.CreateFunction("MAIUSCULAS", (string texto) => texto?.ToUpper());
                // Returns null when no name matches. A null nomeServico throws at ToUpper before
                // the query runs.
                return conexao.QueryFirstOrDefault<FENRIDEXServicos>("SELECT Id,Nome,Ativo,DataMaximaUso,MensagemBloqueio,HoraInicialAcesso,HoraFinalAcesso,MensagemBloqueioHorario FROM SERVICOS WHERE MAIUSCULAS(NOME) = @nomeServico",
                                                                new { nomeServico = nomeServico.ToUpper() });
            }
        }
    }
}
