using GarbeTix.ZalvaBex.FENRIDEXDocumento;

namespace GalleRex.GalleRex.Models
{
    /// <summary>
    /// A taxpayer's clearance certificate: the taxpayer's situation read from the tax database, the
    /// client's data and the document made from them.
    /// </summary>
    public class CertidaoNegativaContribuinte
    {
        public int? NumeroCertidao { get; set; }
        public string CPFCNPJ { get; set; }
        public string Nome { get; set; }
        /// <summary>
        /// Zero makes the certificate NEGATIVA; any other value makes it POSITIVA.
        /// </summary>
        public int Situacao { get; set; }
        public string Aviso { get; set; }
        public string MensagemPositiva { get; set; }
        public string MensagemNegativa { get; set; }
        public string NomeCliente { get; set; }
        public string EstadoCliente { get; set; }
        public string CidadeCliente { get; set; }
        public string SetorTributario { get; set; }
        public FENRIDEXDocumento Documento { get; set; }

        public CertidaoNegativaContribuinte()
        {
            Documento = new FENRIDEXDocumento();
        }
    }
}
