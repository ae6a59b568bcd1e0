// Stand-in for the QRCodeCore package, which no registry here serves. It keeps only the members
// that GalleRex calls and hands the work on to the QRCoder package.
using QRCoder;

namespace QRCodeCore
{
    /// <summary>
    /// The text to encode in a QR code.
    /// </summary>
    public class QRCodeData
    {
        public string Texto { get; }

        public QRCodeData(string texto)
        {
            Texto = texto;
        }
    }

    public class SvgQRCode
    {
        private readonly QRCodeData _dados;

        public SvgQRCode(QRCodeData dados)
        {
            _dados = dados;
        }

        /// <summary>
        /// Returns the SVG markup of the QR code, tamanho pixels wide and high.
        /// </summary>
        public string Create(int tamanho)
        {
            using (var gerador = new QRCodeGenerator())
            using (QRCoder.QRCodeData dados = gerador.CreateQrCode(_dados.Texto, QRCodeGenerator.ECCLevel.M))
                return new QRCoder.SvgQRCode(dados).GetGraphic(new System.Drawing.Size(tamanho, tamanho));
        }
    }
}
