/*
 * Holds what FENRIDEXCodigoFebraban.CalcularCodigoBarras produces: the 44-digit code, its four
 * 11-digit blocks each with a modulo-10 check digit, the general check digit, and the typed line
 * that joins them.
 */
namespace GarbeTix.ZalvaBex.FENRIDEXUtil
{
    public class FENRIDEXCodigoBarras
    {
        public Data.FENRIDEXTipoCobranca Tipo { get; set; }
        public string Bloco1 { get; set; }
        public string DV1 { get; set; }
        public string Bloco2 { get; set; }
        public string DV2 { get; set; }
        public string Bloco3 { get; set; }
        public string DV3 { get; set; }
        public string Bloco4 { get; set; }
        public string DV4 { get; set; }
        public string DVGeral { get; set; }
        public string LinhaDigitavel { get; set; }
        public string Codigobarras { get; set; }
        public byte[] ImgCodigoBarras { get; set; }

        public FENRIDEXCodigoBarras()
        {
        }
    }            
}
