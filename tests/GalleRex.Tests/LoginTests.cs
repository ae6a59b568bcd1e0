/*
 * Checks authentication: a token from Login gets past the Bearer policy, and a wrong key is
 * refused with 401. It also checks that FENRIDEXAcessosDAO.VerificarAcesso applies an access
 * rule's active flag, daily time window and last day of use.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using GarbeTix.ZalvaBex;
using GarbeTix.ZalvaBex.Models;
using Xunit;

namespace GalleRex.Tests
{
    public class LoginTests : IClassFixture<Servico>
    {
        private readonly Servico _servico;

        public LoginTests(Servico servico)
        {
            _servico = servico;
        }

        [Fact]
        public async Task TokenDoLoginPassaPelaAutorizacao()
        {
            HttpClient cliente = await _servico.ClienteAutenticado();

            // An empty CpfCnpj gets 400 from the certificate endpoint, which can only happen after
            // the token is accepted. A rejected token would give 401.
            HttpResponseMessage resposta = await cliente.PostAsync("VELMERIX/api/v1/CertidaoNegativaContribuinte", Servico.Json(new { CpfCnpj = "" }));

            Assert.Equal(HttpStatusCode.BadRequest, resposta.StatusCode);
        }

        [Fact]
        public async Task ChaveErradaRecusadaCom401()
        {
            HttpResponseMessage resposta = await _servico.CreateClient().PostAsync("VELMERIX/api/v1/Login", Servico.Json(new { UserID = "banco", AccessKey = "errada" }));

            Assert.Equal(HttpStatusCode.Unauthorized, resposta.StatusCode);
            Assert.False((await Servico.Ler(resposta)).GetProperty("autenticado").GetBoolean());
        }

        [Fact]
        public void VerificarAcessoRecusaInativoForaDoHorarioEExpirado()
        {
            string banco = Servico.CopiarBanco();
            // Rule 10 is inactive. Rule 11 has its window reversed (23:59:59 to 00:00:00). Rule 12
            // expired in 2001, rule 13 expires in 2099, and rule 14 spans the whole day but sits
            // on a 2020 date.
            Servico.Executar(banco,
                "INSERT INTO Acessos (IdObjeto, TipoObjeto, Ativo, DataMaximaUso, HoraInicialAcesso, HoraFinalAcesso, MensagemBloqueio, MensagemBloqueioHorario) VALUES " +
                "(10, 'METODOS', 0, NULL, '2000-01-01 00:00:00', '2099-12-31 23:59:59', 'Bloqueado', ''), " +
                "(11, 'METODOS', 1, NULL, '2000-01-01 23:59:59', '2099-12-31 00:00:00', '', 'Fora do horário. '), " +
                "(12, 'METODOS', 1, '2001-02-03 04:05:06', '2000-01-01 00:00:00', '2099-12-31 23:59:59', '', ''), " +
                "(13, 'METODOS', 1, '2099-01-01 00:00:00', '2000-01-01 00:00:00', '2099-12-31 23:59:59', '', ''), " +
                "(14, 'METODOS', 1, NULL, '2020-01-01 00:00:00', '2020-01-01 23:59:59', '', '')");
            var dao = new FENRIDEXAcessosDAO(Servico.Configuracao(banco));
            Func<int, FENRIDEXAcessos> verificar = id => dao.VerificarAcesso(dao, FENRIDEXAcessos.FENRIDEXAcessoTipoObjeto.Metodos, id);

            Assert.Equal("Bloqueado", verificar(10).Mensagem);
            // The message is MensagemBloqueioHorario followed by the window, built from the time
            // parts of the two columns.
            Assert.Equal("Fora do horário. Serviço operante entre às 23:59:59 e 00:00:00", verificar(11).Mensagem);
            // The last day of use appears as dd/MM/yyyy HH:mm:ss after the fixed expiry text.
            Assert.Equal("Suas Credenciais para esse recurso expiraram. Eram válidas até 03/02/2001 04:05:06", verificar(12).Mensagem);
            Assert.True(verificar(13).Autenticado);
            // Rule 14 passes today although its hour columns carry a 2020 date, so only their time
            // of day counts.
            Assert.True(verificar(14).Autenticado);
            // An Id with no rule at all is not authenticated.
            Assert.False(verificar(99).Autenticado);
        }
    }
}
