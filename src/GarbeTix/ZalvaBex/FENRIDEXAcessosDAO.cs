using GarbeTix.ZalvaBex.Models;
using Dapper;
using Microsoft.Data.Sqlite;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using System;

namespace GarbeTix.ZalvaBex
{
    /// <summary>
    /// Reads the access rules in the Acessos table and decides whether a user, service or method
    /// may be used right now.
    /// </summary>
    public class FENRIDEXAcessosDAO
    {
        private readonly IConfiguration _configuration;

        public FENRIDEXAcessosDAO(IConfiguration configuration)
        {
            _configuration = configuration;
        }

        /// <summary>
        /// Função para procura informações de acesso para determinado usuário, serviço ou método. Essas informaçãoes ficam na tabela Acessos 
        /// </summary>
        /// <param name="fenridexAcessosDAO">Variável usada principalmente para injetar o objeto FENRIDEXAcessosDAO</param>
        /// <param name="tipoObjeto">Recurso que se deseja informação de acesso</param>
        /// <param name="idObjeto">ID a ser procurado</param>
        /// <returns>Retorna FENRIDEXAcessos</returns>
        public FENRIDEXAcessos ProcurarAcessos([FromServices]FENRIDEXAcessosDAO fenridexAcessosDAO, FENRIDEXAcessos.FENRIDEXAcessoTipoObjeto tipoObjeto, int idObjeto)
        {
            // Each call opens its own connection from the "ZalvaBex" connection string, and the
            // using block disposes it.
            using (var conexao = new SqliteConnection(_configuration.GetConnectionString("ZalvaBex")))
            {
                // Only the first matching row is used. The enum name is upper-cased and compared
                // with MAIUSCULAS(TipoObjeto), so the stored text must match the enum member name,
                // ignoring case. SQLite's own UPPER folds ASCII letters only; MAIUSCULAS folds the
                // Ç of Serviços too.
                conexao.CreateFunction("MAIUSCULAS", (string texto) => texto?.ToUpper());
                FENRIDEXAcessos fenridexAcesso = conexao
                            .QueryFirstOrDefault<FENRIDEXAcessos>("SELECT Id,TipoObjeto,IdObjeto,Ativo,DataMaximaUso,HoraInicialAcesso," +
                                                              "HoraFinalAcesso,MensagemBloqueio,MensagemBloqueioHorario FROM Acessos " +
                                                              "WHERE idObjeto = " + idObjeto.ToString() + " AND MAIUSCULAS(TipoObjeto) ='" + tipoObjeto.ToString().ToUpper() + "'");

                // When no row matches, the caller gets an object with Autenticado false and a
                // message, not null.
                if (fenridexAcesso == null)
                {
                    fenridexAcesso = new FENRIDEXAcessos();
                    fenridexAcesso.Autenticado = false;
                    fenridexAcesso.Mensagem = "Não foi possivél validar acesso ao recurso!";
                }

                return fenridexAcesso;
            }
        }

        /// <summary>
        /// Versão otimizada para verificação se usuário, serviço ou método tem acesso.
        /// </summary>
        /// <param name="fenridexAcessosDAO"></param>
        /// <param name="tipoObjeto"></param>
        /// <param name="idObjeto"></param>
        /// <returns>Retorna FENRIDEXAcessos com Autenticado = true ou false, e menssagem de porque não está autenticado</returns>
        public FENRIDEXAcessos VerificarAcesso([FromServices]FENRIDEXAcessosDAO fenridexAcessosDAO, FENRIDEXAcessos.FENRIDEXAcessoTipoObjeto tipoObjeto, int idObjeto)
        {
            FENRIDEXAcessos fenridexAcessos = ProcurarAcessos(fenridexAcessosDAO, tipoObjeto, idObjeto);

            if (fenridexAcessos == null)
            {
                fenridexAcessos.Autenticado = false;
                fenridexAcessos.Mensagem = "Não foi encontrado configuração para acesso!";
                return fenridexAcessos;
            }

            // The checks run in this order: active flag, allowed hours, expiry date. The first one
            // that fails sets Mensagem and returns, so only one reason is ever reported.
            if (fenridexAcessos.Ativo == false)
            {
                fenridexAcessos.Autenticado = false;
                fenridexAcessos.Mensagem = fenridexAcessos.MensagemBloqueio ?? fenridexAcessos.Mensagem;
                return fenridexAcessos;
            }

            // Only the time of day of the stored hours counts, as the message shows.
            if (DateTime.Now.TimeOfDay < fenridexAcessos.HoraInicialAcesso.TimeOfDay || DateTime.Now.TimeOfDay > fenridexAcessos.HoraFinalAcesso.TimeOfDay)
            {
                fenridexAcessos.Autenticado = false;
                fenridexAcessos.Mensagem = fenridexAcessos.MensagemBloqueioHorario + "Serviço operante entre às " + fenridexAcessos.HoraInicialAcesso.ToString("HH:mm:ss") + " e " + fenridexAcessos.HoraFinalAcesso.ToString("HH:mm:ss");
                return fenridexAcessos;
            }

            // A null DataMaximaUso means the access never expires.
            if (fenridexAcessos.DataMaximaUso != null && DateTime.Now > fenridexAcessos.DataMaximaUso)
            {
                fenridexAcessos.Autenticado = false;
                fenridexAcessos.Mensagem = "Suas Credenciais para esse recurso expiraram. Eram válidas até " + fenridexAcessos.DataMaximaUso.Value.ToString("dd/MM/yyyy HH:mm:ss");
                return fenridexAcessos;
            }

            // Reached only when every check above has passed.
            fenridexAcessos.Autenticado = true;
            fenridexAcessos.Mensagem = "Acesso Concedido";

            return fenridexAcessos;
        }
    }
}
