/*
 * Finds IPTU payment slips by property reference or by CPF/CNPJ and renders each one as HTML and
 * PDF. Both search methods follow the same steps. They load client record 1 for the bank and
 * collection details, load the SQL stored under the method's name, and run it over ODBC with an
 * optional installment filter. They then copy the client's banking data onto every slip, compute
 * the FEBRABAN barcode and call GerarDocumentos. That method fills the slip template and converts
 * it to PDF, after which tipoRetorno decides which body is returned. The template is cached in a
 * field shared by every call on the same instance.
 */
using Dapper;
using DinkToPdf.Contracts;
using HtmlAgilityPack;
using GarbeTix.ZalvaBex;
using GarbeTix.ZalvaBex.Models;
using GarbeTix.ZalvaBex.FENRIDEXUtil;
using GarbeTix.ZalvaBex.Data;
using System;
using System.Collections.Generic;
using System.Data.Odbc;
using System.IO;
using GalleRex.Models;
using GarbeTix.ZalvaBex.FENRIDEXDocumento;

using Microsoft.Extensions.Configuration;

namespace GalleRex.GalleRex.Data
{
    public class GuiasIPTUDAO
    {
        private readonly IConfiguration _configuration;
        private readonly IConverter _converter;
        /// <summary>
        /// Slip template cached on the first GerarDocumentos call; the modelo argument of later
        /// calls is not read again.
        /// </summary>
        string ModeloBoleto;

        public GuiasIPTUDAO(IConfiguration configuration, IConverter converter)
        {
            _configuration = configuration;
            _converter = converter;
        }

        /// <summary>
        /// referencia is an int, so only digits reach the command text; a null parcela means every
        /// installment is returned.
        /// </summary>
        public IEnumerable<GuiasIPTU> ProcurarGuiasPorReferencia(int referencia, int? parcela, string tipoRetorno = "pdf")
        {
            // A null tipoRetorno, sent when the request leaves it out, takes the default.
            tipoRetorno = tipoRetorno ?? "pdf";
            FENRIDEXClientesDAO fenriDexClientesDAO = new FENRIDEXClientesDAO(_configuration);
            // Client record 1 is the collecting body: its bank, agency, account, agreement and
            // CNPJ appear on every slip. If it is null, the method returns null.
            var ClienteSistema = fenriDexClientesDAO.ProcurarCliente(1);

            if (ClienteSistema != null)
            {
                FENRIDEXMetodosDAO fenriDexMetodosDAO = new FENRIDEXMetodosDAO(_configuration);
                // A missing method record also returns null, whereas a query with no rows returns
                // an empty collection.
                var metodo = fenriDexMetodosDAO.ProcurarMedodo("ProcurarGuiasPorReferencia");

                if (metodo != null)
                {
                    using (OdbcConnection conn = new OdbcConnection(_configuration.GetConnectionString("ConexaoCliente")))
                    {
                        // The reference is appended to the stored SQL as a number after one space,
                        // so ComandoSQL must end right where the reference value goes.
                        string comando = metodo.ComandoSQL + " " + referencia.ToString();

                        // For reference 123 and parcela 2 the command becomes ComandoSQL followed
                        // by " 123 AND Parcela =  2".
                        if (parcela != null)
                            comando = comando + " AND Parcela =  " + parcela.ToString();

                        // Dapper buffers rows by default, so the loop's edits persist on the
                        // returned slips.
                        IEnumerable<GuiasIPTU> result = conn.Query<GuiasIPTU>(comando);

                        foreach (var boleto in result)
                        {
                            boleto.CodigoBanco = ClienteSistema.CodigoBanco;
                            boleto.Agencia = ClienteSistema.Agencia;
                            boleto.Conta = ClienteSistema.Conta;
                            boleto.TipoCobranca = ClienteSistema.TipoCobranca;
                            boleto.Cedente = ClienteSistema.Nome;
                            boleto.CPFCNPJ_Cedente = ClienteSistema.CNPJ;
                            boleto.Convenio = ClienteSistema.Convenio;
                            boleto.Carteira = ClienteSistema.Carteira;
                            boleto.Variacao = ClienteSistema.Variacao;
                            boleto.Convenio = ClienteSistema.Convenio;
                            // The barcode is built from the slip's value, due date, agreement,
                            // NossoNumero, payer CPF/CNPJ and installment, so Convenio is copied
                            // from the client first. CalcularCodigoBarras is called before the
                            // line and barcode are read from CodigoFebraban.CodigoBarras.
                            boleto.CodigoFebraban = new FENRIDEXCodigoFebraban(boleto.Valor, boleto.Vencimento, boleto.Convenio, boleto.NossoNumero, boleto.CPFCNPJ, boleto.Parcela);
                            boleto.CodigoFebraban.CalcularCodigoBarras();
                            // Only the FEBRABAN collection type gets a real line and
                            // barcode. Every other type prints a fixed "COBRANCA NAO SUPORTADA"
                            // text.
                            boleto.RepresentacaoNumerica = boleto.TipoCobranca != FENRIDEXTipoCobranca.FEBRABAN ? "COBRANCA NAO SUPORTADA" : boleto.CodigoFebraban.CodigoBarras.LinhaDigitavel;
                            boleto.CodigoBarras = boleto.TipoCobranca != FENRIDEXTipoCobranca.FEBRABAN ? "COBRANCA NAO SUPORTADA" : boleto.CodigoFebraban.CodigoBarras.Codigobarras;
                            // Every slip uses the same template path, and GerarDocumentos fills
                            // both HTML and PDF before the branches below drop one.
                            boleto.Documento = GerarDocumentos(boleto, @"Auxiliares/boleto.html");

                            //Quando o retorno é pdf, mando o tipo do documento em HTMl como nulo para não retornar o corpo do html

                            if (tipoRetorno.ToLower() == "html")
                            {
                                boleto.Documento.Tipo = FENRIDEXTipoDocumento.HTML;
                                boleto.Documento.PDF = null;
                            }

                            if (tipoRetorno.ToLower() == "pdf")
                            {
                                boleto.Documento.Tipo = FENRIDEXTipoDocumento.PDF;
                                boleto.Documento.HTML = null;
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
        public GarbeTix.ZalvaBex.FENRIDEXDocumento.FENRIDEXDocumento GerarDocumentos(GuiasIPTU boleto, string modelo)
        {
            if (ModeloBoleto == null)
                ModeloBoleto = File.ReadAllText(modelo);

            // Installment 3 prints as 003 and a Convenio of 25 as 0025. Amounts use N2, which
            // gives two decimals with the current culture's separators: a Valor of 150 with a
            // ValorDesconto of 15 shows 150, 15 and a charged amount of 135. [CPFCNPJ] carries the
            // client's CNPJ unformatted, while the payer's own document goes in [CPFCNPJSACADO].
            var strConteudoBoleto =
            ModeloBoleto
            .Replace("[NOMECEDENTE]", boleto.Cedente)
            .Replace("[LOCALPAGAMENTO]", "Casas Lotéricas, Caixa e Banco do Brasil.")
            .Replace("[DATAVENCIMENTO]", boleto.Vencimento.ToString("dd/MM/yyyy"))
            .Replace("[DATADOCUMENTO]", DateTime.Today.ToString("dd/MM/yyyy"))
            .Replace("[NUMERODOCUMENTO]", boleto.Referencia.ToString())
            .Replace("[PARCELA]", boleto.Parcela.ToString().PadLeft(3, '0'))
            .Replace("[DATAPROCESSAMENTO]", DateTime.Today.ToString("dd/MM/yyyy"))
            .Replace("[VALORDOCUMENTO]", boleto.Valor.ToString("N2"))
            .Replace("[VALORDESCONTO]", boleto.ValorDesconto.ToString("N2"))
            .Replace("[VALORCOBRADO]", (boleto.Valor - boleto.ValorDesconto).ToString("N2"))
            .Replace("[DETALHES]", "Cobrança IPTU")
            .Replace("[CPFCNPJ]", boleto.CPFCNPJ_Cedente.ToString())
            .Replace("[NOMESACADO]", boleto.NomeFantasia.ToString())
            .Replace("[ENDERECO1]", boleto.Endereco + " " + boleto.Numero + " ")
            .Replace("[ENDERECO2]", boleto.Bairro + ", " + boleto.Cidade + "/" + boleto.Estado + " - CEP: " + boleto.CEP)
            .Replace("[LINHADIGITAVEL]", boleto.RepresentacaoNumerica)
            .Replace("[CODIGOCEDENTE]", boleto.Convenio.ToString("0000"))
            .Replace("[NOSSONUMERO]", boleto.NossoNumero.ToString())
            .Replace("[CPFCNPJSACADO]", boleto.CPFCNPJ.ToString())
            .Replace("[CODIGOBARRAS]", boleto.CodigoBarras.ToString());
            
            HtmlDocument doc = new HtmlDocument();

            // ParsedText returns the text given to LoadHtml, so the stored HTML is the filled
            // template as written.
            doc.LoadHtml(strConteudoBoleto);

            boleto.Documento.Tipo = FENRIDEXTipoDocumento.HTML;
            boleto.Documento.HTML = doc.ParsedText;

            var pdf = new JNVHTMLToPDF(_converter);

            // Unlike the certificates, the slip has no authenticator or QR code; the PDF title is
            // a fixed prefix plus the slip's Nome.
            boleto.Documento.PDF = pdf.ConverterHTMLToPDF(doc.ParsedText, "Guia de IPTU - " + boleto.Nome);

            return boleto.Documento;
        }

        /// <summary>
        /// Same flow as ProcurarGuiasPorReferencia, except that the CPF or CNPJ is bound as a
        /// Dapper parameter instead of being appended as text.
        /// </summary>
        public IEnumerable<GuiasIPTU> ProcurarGuiasPorCPFCNPJ(string cPFCNPJ, int? parcela, string tipoRetorno = "pdf")
        {
            // A null tipoRetorno, sent when the request leaves it out, takes the default.
            tipoRetorno = tipoRetorno ?? "pdf";
            FENRIDEXClientesDAO fenriDexClientesDAO = new FENRIDEXClientesDAO(_configuration);
            var ClienteSistema = fenriDexClientesDAO.ProcurarCliente(1);

            if (ClienteSistema != null)
            {
                FENRIDEXMetodosDAO fenriDexMetodosDAO = new FENRIDEXMetodosDAO(_configuration);
                var metodo = fenriDexMetodosDAO.ProcurarMedodo("ProcurarGuiasPorCPFCNPJ");

                if (metodo != null)
                {
                    using (OdbcConnection conn = new OdbcConnection(_configuration.GetConnectionString("ConexaoCliente")))
                    {
                        // Dapper turns ?cPFCNPJ? into an ODBC positional parameter bound from the
                        // cPFCNPJ property; the Parcela filter is appended after it as plain text.
                        string comando = metodo.ComandoSQL + " ?cPFCNPJ?";

                        if (parcela != null)
                            comando = comando + " AND Parcela =  " + parcela.ToString();

                        IEnumerable<GuiasIPTU> result = conn.Query<GuiasIPTU>(comando, new { cPFCNPJ });

                        foreach (var boleto in result)
                        {
                            boleto.CodigoBanco = ClienteSistema.CodigoBanco;
                            boleto.Agencia = ClienteSistema.Agencia;
                            boleto.Conta = ClienteSistema.Conta;
                            boleto.TipoCobranca = ClienteSistema.TipoCobranca;
                            boleto.Cedente = ClienteSistema.Nome;
                            boleto.CPFCNPJ_Cedente = ClienteSistema.CNPJ;
                            boleto.Convenio = ClienteSistema.Convenio;
                            boleto.Carteira = ClienteSistema.Carteira;
                            boleto.Variacao = ClienteSistema.Variacao;
                            boleto.Convenio = ClienteSistema.Convenio;
                            boleto.CodigoFebraban = new FENRIDEXCodigoFebraban(boleto.Valor, boleto.Vencimento, boleto.Convenio, boleto.NossoNumero, boleto.CPFCNPJ, boleto.Parcela);
                            boleto.CodigoFebraban.CalcularCodigoBarras();
                            // Any collection type other than FEBRABAN gets the fixed COBRANCA NAO
                            // SUPORTADA text in place of the line and barcode, even though the
                            // barcode was computed just above.
                            boleto.RepresentacaoNumerica = boleto.TipoCobranca != FENRIDEXTipoCobranca.FEBRABAN ? "COBRANCA NAO SUPORTADA" : boleto.CodigoFebraban.CodigoBarras.LinhaDigitavel;
                            boleto.CodigoBarras = boleto.TipoCobranca != FENRIDEXTipoCobranca.FEBRABAN ? "COBRANCA NAO SUPORTADA" : boleto.CodigoFebraban.CodigoBarras.Codigobarras;
                            boleto.Documento = GerarDocumentos(boleto, @"Auxiliares/boleto.html");

                            //Quando o retorno é pdf, mando o tipo do documento em HTMl como nulo para não retornar o corpo do html

                            if (tipoRetorno.ToLower() == "html")
                            {
                                boleto.Documento.Tipo = FENRIDEXTipoDocumento.HTML;
                                boleto.Documento.PDF = null;
                            }

                            if (tipoRetorno.ToLower() == "pdf")
                            {
                                boleto.Documento.Tipo = FENRIDEXTipoDocumento.PDF;
                                boleto.Documento.HTML = null;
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

    }
}
