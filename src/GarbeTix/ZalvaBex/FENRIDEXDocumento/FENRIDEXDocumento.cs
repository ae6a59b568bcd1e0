/*
 * Carries a generated document with its type, its HTML source and its PDF bytes.
 */
namespace GarbeTix.ZalvaBex.FENRIDEXDocumento
{
    public class FENRIDEXDocumento
    {
        public FENRIDEXTipoDocumento Tipo { get; set; }
        public string HTML { get; set; }
        public byte[] PDF { get; set; }

        public FENRIDEXDocumento()
        {
        }

        public FENRIDEXDocumento(FENRIDEXTipoDocumento tipo)
        {
            Tipo = tipo;
        }
    }
}
