/*
 * Builds property certificates for a property reference and renders each one as HTML and PDF.
 * EmitirCertidaoNegativaImovel loads client record 1 and the SQL stored for
 * EmitirCertidaoNegativaImovel, then runs that SQL over ODBC with the reference as a Dapper
 * parameter. It hands each row, filled with client data, to GerarDocumentos. That method fills the
 * HTML template, stamps a random authenticator and QR code, and converts the result to PDF;
 * tipoRetorno then decides which body is kept. Rows without a CPF or CNPJ are still issued, but
 * they are turned into a refusal before rendering.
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
    public class CertidaoNegativaImovelDAO
    {
        private readonly IConfiguration _configuration;
        private readonly IConverter _converter;
        /// <summary>
        /// Template text read on the first GerarDocumentos call and reused by every later call on
        /// this instance, whichever modelo they name.
        /// </summary>
        string ModeloCertidao;

        public CertidaoNegativaImovelDAO(IConfiguration configuration, IConverter converter)
        {
            _configuration = configuration;
            _converter = converter;
        }

        public IEnumerable<CertidaoNegativaImovel> EmitirCertidaoNegativaImovel(string referencia, string tipoRetorno = "pdf")
        {
            // A null tipoRetorno, sent when the request leaves it out, takes the default.
            tipoRetorno = tipoRetorno ?? "pdf";
            FENRIDEXClientesDAO fenriDexClientesDAO = new FENRIDEXClientesDAO(_configuration);
            // If client record 1 or the stored method is missing, the method returns null rather
            // than an empty collection.
            var ClienteSistema = fenriDexClientesDAO.ProcurarCliente(1);

            if (ClienteSistema != null)
            {
                FENRIDEXMetodosDAO fenriDexMetodosDAO = new FENRIDEXMetodosDAO(_configuration);
                var metodo = fenriDexMetodosDAO.ProcurarMedodo("EmitirCertidaoNegativaImovel");

                if (metodo != null)
                {
                    using (OdbcConnection conn = new OdbcConnection(_configuration.GetConnectionString("ConexaoCliente")))
                    {
                        // The ?referencia? marker is Dapper's pseudo-positional syntax: it becomes
                        // an ODBC ? placeholder bound from the referencia property.
                        string comando = metodo.ComandoSQL + "?referencia?";
                        IEnumerable<CertidaoNegativaImovel> result = conn.Query<CertidaoNegativaImovel>(comando, new { referencia });

                        // Query buffers rows by default, so the assignments in this loop persist
                        // in the returned collection.
                        foreach (var certidao in result)
                        {
                            certidao.NomeCliente = ClienteSistema.Nome;
                            certidao.EstadoCliente = ClienteSistema.UF;
                            certidao.CidadeCliente = ClienteSistema.Cidade;
                            certidao.SetorTributario = ClienteSistema.SetorTributario;

                            // A blank CPFCNPJ forces Situacao to 99, so GerarDocumentos prints
                            // POSITIVA and uses MensagemPositiva. That message now says no
                            // certificate can be issued without a registered CPF/CNPJ.
                            if (string.IsNullOrWhiteSpace(certidao.CPFCNPJ))
                            {
                                certidao.Situacao = 99;
                                certidao.Aviso = "Contribuinte não possui CPF/CNPJ cadastrado.";
                                certidao.MensagemPositiva = "Não é possivel emitir Certidão Negativa pois o Contribuinte não possui CPF/CNPJ Cadastrado. Procure a Prefeitura para regularização.";
                            }


                            // The template path is fixed here, and because the template is cached
                            // it is read only for the first row.
                            certidao.Documento = GerarDocumentos(certidao, @"Auxiliares/CertidaoNegativaImovel.html");

                            // A tipoRetorno other than "html" or "pdf" leaves both bodies set.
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
        public GarbeTix.ZalvaBex.FENRIDEXDocumento.FENRIDEXDocumento GerarDocumentos(CertidaoNegativaImovel certidao, string modelo)
        {
            if (ModeloCertidao == null)
                ModeloCertidao = File.ReadAllText(modelo);
                   
            // Unlike the taxpayer certificate, validity comes from the row's own Validade field,
            // and [EXERCICIO] is the current year as four digits. A NumeroCertidao whose text is
            // blank prints as S/N, while 7 prints as 000007. Situacao 0 gives NEGATIVA, and any
            // other value, including the 99 set for a missing CPF/CNPJ, gives POSITIVA.
            var strConteudoCertidao =
            ModeloCertidao
            .Replace("[DATAHORAEMISSAO]", DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss"))
            .Replace("[TIPOCERTIDAO]", (certidao.Situacao != 0) ? "POSITIVA" : "NEGATIVA")
            .Replace("[CLIENTE]", certidao.NomeCliente)
            .Replace("[SETORTRIBUTARIO]", string.IsNullOrWhiteSpace(certidao.SetorTributario) ? "TRIBUTOS" : certidao.SetorTributario)
            .Replace("[VALIDADE]", certidao.Validade.ToString("dd/MM/yyyy"))
            .Replace("[NUMEROCERTIDAO]", string.IsNullOrWhiteSpace(certidao.NumeroCertidao.ToString()) ? "S/N" : certidao.NumeroCertidao.ToString().PadLeft(6, '0'))
            .Replace("[EXERCICIO]", DateTime.Today.ToString("yyyy"));

            // The placeholder text fills the document only; the returned object keeps its blank
            // CPFCNPJ.
            if (string.IsNullOrWhiteSpace(certidao.CPFCNPJ))
            {
                strConteudoCertidao = strConteudoCertidao.Replace("[CPFCNPJ]", "NÂO CADASTRADO");
            }
            else
                strConteudoCertidao = strConteudoCertidao.Replace("[CPFCNPJ]", (certidao.CPFCNPJ.Length >= 14) ? Convert.ToUInt64(certidao.CPFCNPJ).ToString(@"00\.000\.000\/0000\-00") : Convert.ToUInt64(certidao.CPFCNPJ).ToString(@"000\.000\.000\-00"));

            // The labels depend on the length of CPFCNPJ; a blank one gets CPF and Contribuinte.
            strConteudoCertidao =
            strConteudoCertidao
            .Replace("[LABELCPFCNPJ]", (certidao.CPFCNPJ?.Length >= 14) ? "CNPJ" : "CPF")
            .Replace("[LABELNOMERAZAO]", (certidao.CPFCNPJ?.Length >= 14) ? "Razão Social" : "Contribuinte")
            .Replace("[NOMERAZAO]", certidao.Nome.ToString())
            .Replace("[INSCRICAO]", certidao.Inscricao.ToString())
            .Replace("[ENDERECO]", certidao.Endereco.ToString())
            .Replace("[NUMERO]", certidao.Numero.ToString())
            .Replace("[COMPLEMENTO]", certidao.Complemento.ToString())
            .Replace("[AVISO]", (certidao.Aviso.ToString()))
            .Replace("[MENSAGEM]", (certidao.Situacao != 0) ? certidao.MensagemPositiva : certidao.MensagemNegativa);

            // A fresh uppercase GUID authenticates each document; it is printed as text and
            // encoded as an SVG QR code below.
            string Autenticador = Guid.NewGuid().ToString().ToUpper();

            strConteudoCertidao = strConteudoCertidao.Replace("[AUTENTICADOR]", Autenticador);
            // The sequence placeholder is always filled with 000001.
            strConteudoCertidao = strConteudoCertidao.Replace("[SEQUENCIA]", 1.ToString().PadLeft(6, '0'));
            strConteudoCertidao = strConteudoCertidao.Replace("[CIDADE]", certidao.CidadeCliente.ToString());
            strConteudoCertidao = strConteudoCertidao.Replace("[ESTADO]", certidao.EstadoCliente.ToString());
            strConteudoCertidao = strConteudoCertidao.Replace("[DATAEMISSAO]", DateTime.Now.ToLongDateString());
            strConteudoCertidao = strConteudoCertidao.Replace("[SETORTRIBUTARIO]", string.IsNullOrWhiteSpace(certidao.SetorTributario) ? "TRIBUTOS" : certidao.SetorTributario);

            var qrCodeData = new QRCodeData(Autenticador);
            var qrCode = new SvgQRCode(qrCodeData);
            var codigoQRCode = qrCode.Create(128);
            strConteudoCertidao = strConteudoCertidao.Replace("[QRCODE]", codigoQRCode);

            HtmlDocument doc = new HtmlDocument();

            // ParsedText returns the text given to LoadHtml, so the stored HTML is the filled
            // template unchanged.
            doc.LoadHtml(strConteudoCertidao);

            certidao.Documento.Tipo = FENRIDEXTipoDocumento.HTML;
            certidao.Documento.HTML = doc.ParsedText;

            var pdf = new JNVHTMLToPDF(_converter);

            // The PDF gets a fixed title prefix plus the owner's Nome and is stored alongside the
            // HTML; the caller later nulls whichever body was not requested.
            certidao.Documento.PDF = pdf.ConverterHTMLToPDF(doc.ParsedText, "Certidão Negativa de Imóvel - " + certidao.Nome);

            return certidao.Documento;
        }
    }
}
