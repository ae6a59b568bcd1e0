/*
 * Checks two rejection rules of the service's endpoints. It uses a plain WebApplicationFactory, so
 * it runs on the application's own configuration rather than the database copy that Servico
 * provides. xUnit builds the factory once for the class, and both tests share the client made from
 * it.
 */
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc.Testing;
using Xunit;

namespace GalleRex.Tests
{
    public class ServicoTests : IClassFixture<WebApplicationFactory<Program>>
    {
        private readonly HttpClient _cliente;

        public ServicoTests(WebApplicationFactory<Program> fabrica)
        {
            _cliente = fabrica.CreateClient();
        }

        [Fact]
        public async Task GetRecusadoCom400EMensagem()
        {
            HttpResponseMessage resposta = await _cliente.GetAsync("VELMERIX/api/v1/ProcurarGuiasPorReferencia");

            Assert.Equal(HttpStatusCode.BadRequest, resposta.StatusCode);
            JsonElement corpo = JsonDocument.Parse(await resposta.Content.ReadAsStringAsync()).RootElement;
            // Compares the exact text, accents included, so any change in wording or encoding
            // fails the test.
            Assert.Equal("Requisições por GET não são aceitas!", corpo.GetProperty("mensagem").GetString());
        }

        [Fact]
        public async Task PostSemTokenRecusadoCom401()
        {
            // This client never sets an Authorization header, so the request carries no token.
            var corpo = new StringContent("{\"CpfCnpj\":\"12345678909\",\"TipoRetorno\":\"html\"}", Encoding.UTF8, "application/json");

            HttpResponseMessage resposta = await _cliente.PostAsync("VELMERIX/api/v1/CertidaoNegativaContribuinte", corpo);

            Assert.Equal(HttpStatusCode.Unauthorized, resposta.StatusCode);
        }
    }
}
