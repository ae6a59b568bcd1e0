using System;
using GarbeTix.ZalvaBex.FENRIDEXDocumento;

namespace GalleRex.GalleRex.Models
{
    /// <summary>
    /// A property's clearance certificate: the property and its owner's situation read from the
    /// tax database, the client's data and the document made from them.
    /// </summary>
    public class CertidaoNegativaImovel
    {
        public int? NumeroCertidao { get; set; }
        public string Inscricao { get; set; }
        public string Endereco { get; set; }
        public string Numero { get; set; }
        public string Complemento { get; set; }
        public string CPFCNPJ { get; set; }
        public string Nome { get; set; }
        public int Situacao { get; set; }
        public DateTime Validade { get; set; }
        public string Aviso { get; set; }
        public string MensagemPositiva { get; set; }
        public string MensagemNegativa { get; set; }
        public string NomeCliente { get; set; }
        public string EstadoCliente { get; set; }
        public string CidadeCliente { get; set; }
        public string SetorTributario { get; set; }
        public FENRIDEXDocumento Documento { get; set; }

        public CertidaoNegativaImovel()
        {
            Documento = new FENRIDEXDocumento();
        }
    }
}
