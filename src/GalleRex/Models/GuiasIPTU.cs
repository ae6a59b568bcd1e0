/*
 * Holds one IPTU payment slip as a plain carrier. It pairs the instalment and payer fields with
 * the client's bank and collection settings and with the two computed outputs. The tests show both
 * outputs reading "COBRANCA NAO SUPORTADA" when the client's TipoCobranca is 1.
 */
using System;
using GarbeTix.ZalvaBex.Data;
using GarbeTix.ZalvaBex.FENRIDEXDocumento;
using GarbeTix.ZalvaBex.FENRIDEXUtil;

namespace GalleRex.Models
{
    /// <summary>
    /// An IPTU payment slip: the instalment read from the tax database, the client's bank data and
    /// the barcode computed from them.
    /// </summary>
    public class GuiasIPTU
    {
        public int Referencia { get; set; }
        public int Parcela { get; set; }
        public string Nome { get; set; }
        public string NomeFantasia { get; set; }
        public string CPFCNPJ { get; set; }
        public string Endereco { get; set; }
        public string Numero { get; set; }
        public string Bairro { get; set; }
        public string Cidade { get; set; }
        public string Estado { get; set; }
        public string CEP { get; set; }
        public decimal Valor { get; set; }
        public decimal ValorDesconto { get; set; }
        public DateTime Vencimento { get; set; }
        public string NossoNumero { get; set; }
        public int CodigoBanco { get; set; }
        public string Agencia { get; set; }
        public string Conta { get; set; }
        public FENRIDEXTipoCobranca TipoCobranca { get; set; }
        public string Cedente { get; set; }
        public string CPFCNPJ_Cedente { get; set; }
        public int Convenio { get; set; }
        public string Carteira { get; set; }
        public string Variacao { get; set; }
        public FENRIDEXCodigoFebraban CodigoFebraban { get; set; }
        /// <summary>
        /// Four blocks of eleven digits, each followed by its check digit and a space, so the text
        /// ends with a space. Joining the blocks without their check digits gives CodigoBarras.
        /// </summary>
        public string RepresentacaoNumerica { get; set; }
        public string CodigoBarras { get; set; }
        public FENRIDEXDocumento Documento { get; set; }

        public GuiasIPTU()
        {
            // Documento starts non-null, so code that fills its HTML or PDF needs no null check
            // first.
            Documento = new FENRIDEXDocumento();
        }
    }
}
