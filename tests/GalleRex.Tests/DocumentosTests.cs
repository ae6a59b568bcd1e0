/*
 * Drives document issuing end to end through the HTTP API with an authenticated client. It covers
 * IPTU slips by reference and by CPF/CNPJ, the taxpayer, property and activity-closure
 * certificates in HTML or PDF, and a client whose collection type has no barcode. Emitir posts the
 * body, requires 201 Created and parses the JSON. Two tests run without the host: one checks that
 * JNVHTMLToPDF removes its temporary output when the converter throws, the other checks
 * FENRIDEXCodigoFebraban's check digits and barcode layout.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using DinkToPdf;
using DinkToPdf.Contracts;
using GarbeTix.ZalvaBex.FENRIDEXUtil;
using Xunit;

namespace GalleRex.Tests
{
    public class DocumentosTests : IClassFixture<Servico>
    {
        private readonly Servico _servico;

        public DocumentosTests(Servico servico)
        {
            _servico = servico;
        }

        private static async Task<JsonElement> Emitir(HttpClient cliente, string metodo, object corpo)
        {
            HttpResponseMessage resposta = await cliente.PostAsync("VELMERIX/api/v1/" + metodo, Servico.Json(corpo));
            Assert.Equal(HttpStatusCode.Created, resposta.StatusCode);
            return await Servico.Ler(resposta);
        }

        [Fact]
        public async Task GuiasPorReferenciaTrazemLinhaDigitavelECodigoDeBarras()
        {
            JsonElement guias = await Emitir(await _servico.ClienteAutenticado(), "ProcurarGuiasPorReferencia", new { referencia = "1001", parcela = 1, tiporetorno = "html" });

            JsonElement guia = Assert.Single(guias.EnumerateArray());
            // The 44-digit barcode is the four 11-digit blocks of the numeric line below, joined
            // without their check digits.
            Assert.Equal("81690000001507512342027011000001001000000011", guia.GetProperty("codigoBarras").GetString());
            // Each block is followed by its check digit and a space, trailing one included. For
            // 81690000001 the digit is 8, which RegrasDoCodigoDeBarras also asserts.
            Assert.Equal("81690000001-8 50751234202-7 70110000010-1 01000000011-6 ", guia.GetProperty("representacaoNumerica").GetString());
            Assert.Contains("81690000001-8 50751234202-7", guia.GetProperty("documento").GetProperty("html").GetString());
        }

        [Fact]
        public async Task GuiasPorCpfCnpjTrazemUmaParcelaDeCadaImovelEmPdf()
        {
            // One instalment per property of the payer, so two properties give two slips. Asking
            // for pdf leaves html null and fills pdf, which JSON carries as base64 starting with
            // the %PDF signature.
            JsonElement guias = await Emitir(await _servico.ClienteAutenticado(), "ProcurarGuiasPorCPFCNPJ", new { cpfcnpj = "12345678909", parcela = 1, tiporetorno = "pdf" });

            Assert.Equal(2, guias.GetArrayLength());
            JsonElement documento = guias[1].GetProperty("documento");
            Assert.Equal(JsonValueKind.Null, documento.GetProperty("html").ValueKind);
            Assert.StartsWith("%PDF", Encoding.ASCII.GetString(documento.GetProperty("pdf").GetBytesFromBase64(), 0, 4));
        }

        [Fact]
        public async Task CertidaoDoContribuinteComDebitosEPositiva()
        {
            HttpClient cliente = await _servico.ClienteAutenticado();
            // This taxpayer has debts, so the text reads POSITIVA and holds the formatted CNPJ and
            // an inline SVG. Leaving TipoRetorno out yields a null html, so the default is not
            // html.
            JsonElement certidoes = await Emitir(cliente, "CertidaoNegativaContribuinte", new { CpfCnpj = "11222333000181", TipoRetorno = "html" });
            JsonElement semTipoRetorno = await Emitir(cliente, "CertidaoNegativaContribuinte", new { CpfCnpj = "11222333000181" });

            string html = certidoes[0].GetProperty("documento").GetProperty("html").GetString();
            Assert.Contains("CERTIDÃO POSITIVA", html);
            Assert.Contains("CNPJ: 11.222.333/0001-81", html);
            Assert.Contains("Razão Social: Comércio Lanronor Ltda", html);
            Assert.Contains("<svg", html);
            Assert.Equal(JsonValueKind.Null, semTipoRetorno[0].GetProperty("documento").GetProperty("html").ValueKind);
        }

        [Fact]
        public async Task CertidaoDeImovelSemCpfCnpjTemSituacao99()
        {
            // Reference 1003 has no CPF/CNPJ on record. Situacao comes back as 99, and the assert
            // matches "NÂO CADASTRADO" exactly as written, circumflex included. A non-zero
            // situation still gives POSITIVA.
            JsonElement certidoes = await Emitir(await _servico.ClienteAutenticado(), "CertidaoNegativaImovel", new { Referencia = "1003", TipoRetorno = "html" });

            Assert.Equal(99, certidoes[0].GetProperty("situacao").GetInt32());
            Assert.Contains("NÂO CADASTRADO", certidoes[0].GetProperty("documento").GetProperty("html").GetString());
            Assert.Contains("CERTIDÃO POSITIVA", certidoes[0].GetProperty("documento").GetProperty("html").GetString());
        }

        [Fact]
        public async Task CertidaoDeBaixaDeAtividadeEmPdf()
        {
            // The activity-closure certificate goes through the taxpayer flow with its own
            // template, so it returns the same model carrying the taxpayer's name.
            JsonElement certidoes = await Emitir(await _servico.ClienteAutenticado(), "CertidaoBaixaAtividade", new { CpfCnpj = "11222333000181", TipoRetorno = "pdf" });

            JsonElement certidao = Assert.Single(certidoes.EnumerateArray());
            Assert.Equal("Comércio Lanronor Ltda", certidao.GetProperty("nome").GetString());
            Assert.StartsWith("%PDF", Encoding.ASCII.GetString(certidao.GetProperty("documento").GetProperty("pdf").GetBytesFromBase64(), 0, 4));
        }

        [Fact]
        public async Task ClienteComCobrancaRegistradaNaoTemCodigoDeBarras()
        {
            // A separate Servico with its own BancoConfiguracao database, disposed at the end. The
            // UPDATE therefore stays out of the fixture the other tests share.
            using (var servico = new Servico())
            {
                Servico.Executar(servico.BancoConfiguracao, "UPDATE Clientes SET TipoCobranca = 1");

                JsonElement guias = await Emitir(await servico.ClienteAutenticado(), "ProcurarGuiasPorReferencia", new { referencia = "1002", tiporetorno = "html" });

                Assert.Equal("COBRANCA NAO SUPORTADA", guias[0].GetProperty("codigoBarras").GetString());
                Assert.Equal("COBRANCA NAO SUPORTADA", guias[0].GetProperty("representacaoNumerica").GetString());
            }
        }

        /// <summary>
        /// Records the output path it was given, then fails, so the test can check that file
        /// afterwards.
        /// </summary>
        private class ConversorQueFalha : IConverter
        {
            public string Saida;

            public byte[] Convert(HtmlToPdfDocument documento)
            {
                Saida = documento.GlobalSettings.Out;
                throw new InvalidOperationException();
            }
        }

        [Fact]
        public void ConversaoQueFalhaApagaOArquivoTemporario()
        {
            var conversor = new ConversorQueFalha();

            // JNVHTMLToPDF sets GlobalSettings.Out to a temporary file before converting. The
            // converter's exception must reach the caller, and the file must be gone afterwards.
            Assert.Throws<InvalidOperationException>(() => new JNVHTMLToPDF(conversor).ConverterHTMLToPDF("<p>Certidão</p>"));
            Assert.False(File.Exists(conversor.Saida));
        }

        [Fact]
        public void RegrasDoCodigoDeBarras()
        {
            // With the usual modulo-10 weights 2 and 1 from the right, 81690000001 sums to 22 once
            // products above 9 have their digits added, and 10 − 2 gives 8. A sum of 0 gives 0,
            // not 10.
            Assert.Equal(8, FENRIDEXCodigoFebraban.DigitoModulo10("81690000001"));
            Assert.Equal(0, FENRIDEXCodigoFebraban.DigitoModulo10("0"));
            // The second argument is the modulus. A 12-digit input throws a plain Exception, which
            // Assert.Throws matches only by exact type.
            Assert.Equal(5, FENRIDEXCodigoFebraban.DigitoModulo("123", 11));
            Assert.Equal(0, FENRIDEXCodigoFebraban.DigitoModulo("0006", 11));
            Assert.Throws<Exception>(() => FENRIDEXCodigoFebraban.DigitoModulo("123456789012", 11));

            var febraban = new FENRIDEXCodigoFebraban(12.34m, new DateTime(2027, 3, 5), 77, "42", "12345678909", 12);
            febraban.CalcularCodigoBarras();
            string codigo = febraban.CodigoBarras.Codigobarras;
            Assert.Equal(44, codigo.Length);
            // Layout traced from the constructor: 816, the general check digit, 12.34 as 11 digits
            // of cents, 77 padded to 4, the due date as yyyyMMdd, "42" padded to 8, five zeros, 12
            // padded to 3, then 1. That gives 3+1+11+4+8+8+5+3+1 = 44 digits.
            Assert.Equal("816" + febraban.CodigoBarras.DVGeral + "00000001234" + "0077" + "20270305" + "00000042" + "00000" + "012" + "1", codigo);
        }
    }
}
