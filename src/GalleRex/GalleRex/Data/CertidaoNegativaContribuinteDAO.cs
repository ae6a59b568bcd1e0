/*
 * Builds taxpayer certificates from a database query and renders each one as HTML and PDF.
 * EmitirCertidaoNegativaContribuinte loads client record 1 and the SQL stored under the method
 * name, then runs that SQL over ODBC with the CPF or CNPJ as a parameter. It copies client data
 * onto every row and calls GerarDocumentos, which fills the bracketed placeholders in an HTML
 * template, adds a random authenticator with its QR code and converts the result to PDF. The
 * caller's tipoRetorno then decides which body is kept. The template text is cached in a field
 * shared by all calls on the same instance.
 */
using Dapper;
using DinkToPdf.Contracts;
using HtmlAgilityPack;
using GarbeTix.ZalvaBex;
using GarbeTix.ZalvaBex.Models;
using GarbeTix.ZalvaBex.FENRIDEXUtil;
using System;
using System.Collections.Generic;
using System.Data.Odbc;
using System.IO;
using GarbeTix.ZalvaBex.FENRIDEXDocumento;
using GalleRex.GalleRex.Models;
using QRCodeCore;
using Microsoft.Extensions.Configuration;

namespace GalleRex.GalleRex.Data
{
    public class CertidaoNegativaContribuinteDAO
    {
        private readonly IConfiguration _configuration;
        private readonly IConverter _converter;
        /// <summary>
        /// Template text cached on the first GerarDocumentos call; later calls reuse it whatever
        /// modelo they pass.
        /// </summary>
        string ModeloCertidao;
        /// <summary>
        /// Prefix for the PDF title, to which the taxpayer's Nome is appended; being protected, a
        /// subclass can change it.
        /// </summary>
        protected string TituloCertidao = "Certidão Negativa de Contribuinte - ";

        public CertidaoNegativaContribuinteDAO(IConfiguration configuration, IConverter converter)
        {
            _configuration = configuration;
            _converter = converter;
        }

        /// <summary>
        /// nomeMetodo and modelo let CertidaoAtividadeDAO issue its certificate through the same
        /// flow.
        /// </summary>
        public IEnumerable<CertidaoNegativaContribuinte> EmitirCertidaoNegativaContribuinte(string cpfcnpj, string tipoRetorno = "pdf",
            string nomeMetodo = "EmitirCertidaoNegativaContribuinte", string modelo = "Auxiliares/CertidaoNegativaContribuinte.html")
        {
            // A null tipoRetorno, sent when the request leaves it out, takes the default.
            tipoRetorno = tipoRetorno ?? "pdf";
            FENRIDEXClientesDAO fenriDexClientesDAO = new FENRIDEXClientesDAO(_configuration);
            // Client record 1 supplies the issuer's name, state, city and tax sector printed on
            // every certificate; without it the method returns null.
            var ClienteSistema = fenriDexClientesDAO.ProcurarCliente(1);

            if (ClienteSistema != null)
            {
                FENRIDEXMetodosDAO fenriDexMetodosDAO = new FENRIDEXMetodosDAO(_configuration);
                // The stored method record holds the SQL text; a missing record also makes the
                // method return null.
                var metodo = fenriDexMetodosDAO.ProcurarMedodo(nomeMetodo);

                if (metodo != null)
                {
                    using (OdbcConnection conn = new OdbcConnection(_configuration.GetConnectionString("ConexaoCliente")))
                    {
                        // Dapper rewrites the ?cpfcnpj? marker into an ODBC positional parameter
                        // bound from the anonymous object's cpfcnpj property, so the stored SQL
                        // must end where that value belongs.
                        string comando = metodo.ComandoSQL + "?cpfcnpj?";
                        // Dapper buffers rows by default, so the changes made in the loop below
                        // stay on the objects that are returned after the connection closes.
                        IEnumerable<CertidaoNegativaContribuinte> result = conn.Query<CertidaoNegativaContribuinte>(comando, new { cpfcnpj });

                        foreach (var certidao in result)
                        {
                            certidao.NomeCliente = ClienteSistema.Nome;
                            certidao.EstadoCliente = ClienteSistema.UF;
                            certidao.CidadeCliente = ClienteSistema.Cidade;
                            certidao.SetorTributario = ClienteSistema.SetorTributario;

                            // Each certificate gets its own document with both HTML and PDF filled
                            // in; the branches below then drop the one that was not asked for.
                            certidao.Documento = GerarDocumentos(certidao, modelo);

                            // A tipoRetorno other than "html" or "pdf" matches neither branch and
                            // returns both bodies.
                            if (tipoRetorno.ToLower() == "html")
                            {
                                certidao.Documento.Tipo = FENRIDEXTipoDocumento.HTML;
                                certidao.Documento.PDF = null;
                            }

                            if (tipoRetorno.ToLower() == "pdf")
                            {
                                certidao.Documento.Tipo = FENRIDEXTipoDocumento.PDF;
                                certidao.Documento.HTML = null;
                            }
                        }
                        return result;
                    }
                }
                else
                    return null;
            }
            else
                return null;
        }
        public GarbeTix.ZalvaBex.FENRIDEXDocumento.FENRIDEXDocumento GerarDocumentos(CertidaoNegativaContribuinte certidao, string modelo)
        {

            // A relative modelo path resolves against the process's current directory.
            if (ModeloCertidao == null)
                ModeloCertidao = File.ReadAllText(modelo);

            // Certificate number 42 becomes 000042. A CPFCNPJ of 14 or more characters gets the
            // CNPJ label and mask, so 11222333000181 prints as 11.222.333/0001-81. A shorter value
            // such as 01234567890 parses to 1234567890, and the CPF mask's zeros restore it as
            // 012.345.678-90. Convert.ToUInt64 throws on any non-digit character, so CPFCNPJ must
            // hold digits only. The printed validity date is 120 days after today.
            var strConteudoCertidao =
            ModeloCertidao
            .Replace("[DATAHORAEMISSAO]", DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss"))
            .Replace("[TIPOCERTIDAO]", (certidao.Situacao != 0) ? "POSITIVA" : "NEGATIVA")
            .Replace("[CLIENTE]", certidao.NomeCliente)
            .Replace("[SETORTRIBUTARIO]", string.IsNullOrWhiteSpace(certidao.SetorTributario) ? "TRIBUTOS" : certidao.SetorTributario)
            .Replace("[VALIDADE]", (DateTime.Today.AddDays(120)).ToString("dd/MM/yyyy"))
            .Replace("[NUMEROCERTIDAO]", string.IsNullOrWhiteSpace(certidao.NumeroCertidao.ToString()) ? "S/N" : certidao.NumeroCertidao.ToString().PadLeft(6, '0'))
            .Replace("[LABELCPFCNPJ]", (certidao.CPFCNPJ.Length >= 14) ? "CNPJ" : "CPF")
            .Replace("[CPFCNPJ]", (certidao.CPFCNPJ.Length >= 14) ? Convert.ToUInt64(certidao.CPFCNPJ).ToString(@"00\.000\.000\/0000\-00") : Convert.ToUInt64(certidao.CPFCNPJ).ToString(@"000\.000\.000\-00"))
            .Replace("[LABELNOMERAZAO]", (certidao.CPFCNPJ.Length >= 14) ? "Razão Social" : "Contribuinte")
            .Replace("[NOMERAZAO]", certidao.Nome.ToString())
            .Replace("[AVISO]", (certidao.Aviso.ToString()))
            .Replace("[MENSAGEM]", (certidao.Situacao != 0) ? certidao.MensagemPositiva : certidao.MensagemNegativa);

            // A new uppercase GUID per document, printed as text and encoded in the QR code, so
            // each issuance carries a different authenticator.
            string Autenticador = Guid.NewGuid().ToString().ToUpper();

            strConteudoCertidao = strConteudoCertidao.Replace("[AUTENTICADOR]", Autenticador);
            strConteudoCertidao = strConteudoCertidao.Replace("[SEQUENCIA]", 1.ToString().PadLeft(6, '0'));
            strConteudoCertidao = strConteudoCertidao.Replace("[CIDADE]", certidao.CidadeCliente.ToString());
            strConteudoCertidao = strConteudoCertidao.Replace("[ESTADO]", certidao.EstadoCliente.ToString());
            strConteudoCertidao = strConteudoCertidao.Replace("[DATAEMISSAO]", DateTime.Now.ToLongDateString());

            var qrCodeData = new QRCodeData(Autenticador);
            var qrCode = new SvgQRCode(qrCodeData);
            var codigoQRCode = qrCode.Create(128);
            strConteudoCertidao = strConteudoCertidao.Replace("[QRCODE]", codigoQRCode);

            HtmlDocument doc = new HtmlDocument();

            // ParsedText returns the text given to LoadHtml, so the HTML stored and converted is
            // the filled template as written.
            doc.LoadHtml(strConteudoCertidao);

            certidao.Documento.Tipo = FENRIDEXTipoDocumento.HTML;
            certidao.Documento.HTML = doc.ParsedText;

            var pdf = new JNVHTMLToPDF(_converter);

            certidao.Documento.PDF = pdf.ConverterHTMLToPDF(doc.ParsedText, TituloCertidao + certidao.Nome);

            return certidao.Documento;
        }
    }
}
