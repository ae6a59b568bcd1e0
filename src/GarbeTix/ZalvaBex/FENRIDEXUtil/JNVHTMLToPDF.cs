/*
 * Turns an HTML string into PDF bytes with DinkToPdf. The converter writes the PDF to a temporary
 * file named in GlobalSettings.Out, and the bytes are read back before the file is deleted. Page
 * settings are fixed: portrait A4 in colour with a top margin of 10. The header carries page
 * numbering and the generation time, and the footer carries fixed text. The stylesheet is
 * assets/styles.css under the current directory.
 */
using DinkToPdf;
using System.IO;

namespace GarbeTix.ZalvaBex.FENRIDEXUtil
{
    public class JNVHTMLToPDF
    {
        private readonly DinkToPdf.Contracts.IConverter _converter;

        public JNVHTMLToPDF(DinkToPdf.Contracts.IConverter converter)
        {
            _converter = converter;
        }

        /// <summary>
        /// titulo only chooses between two fixed document titles. Blank or whitespace selects the
        /// default, and anything else selects the IPTU title; its own text is not used.
        /// </summary>
        public byte[] ConverterHTMLToPDF(string conteudoHTML, string titulo = "")
        {
            byte[] arquivo;

            // GetTempFileName creates an empty file and returns its path, and the converter writes
            // the PDF into that path.
            string outputFile = Path.GetTempFileName();

            // Configurações de página.
            var sGlobalSettings = new GlobalSettings
            {
                ColorMode = ColorMode.Color,
                Orientation = Orientation.Portrait,
                PaperSize = PaperKind.A4,
                Margins = new MarginSettings { Top = 10 },
                DocumentTitle = (string.IsNullOrWhiteSpace(titulo) ? "Gerado por GalleRex" : "Guias para Pagamento de IPTU"),
                Out = outputFile
            };

            // Configurações do conteúdo, cabeçalho e rodapé.
            var sConfigPagina = new ObjectSettings
            {
                PagesCount = true,
                HtmlContent = conteudoHTML,
                WebSettings = {
                                DefaultEncoding = "utf-8",
                                EnableJavascript = true,
                                LoadImages = true,
                                UserStyleSheet = Path.Combine(Directory.GetCurrentDirectory(), "assets", "styles.css")
                                },
                HeaderSettings = {
                                    FontName = "Arial",
                                    FontSize = 6,
                                    Right = "Página [page] de [toPage]",
                                    Left = "Gerado em " + System.DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss"),
                                    Center = "Guia para Pagamento de IPTU",
                                    Line = true
                                 },
                FooterSettings = {
                                    FontName = "Arial",
                                    FontSize = 6,
                                    Line = true,
                                    Right = "Powered by GarbeTix",
                                    Left = "Gerado por GalleRex"
                                 }
            };

            var documentoToPDF = new HtmlToPdfDocument()
            {
                GlobalSettings = sGlobalSettings,
                Objects = { sConfigPagina }
            };

            try
            {
                // The result is read from the Out file, not taken from Convert's return value.
                _converter.Convert(documentoToPDF);

                arquivo = File.ReadAllBytes(outputFile);
            }
            finally
            {
                // The temporary file goes whether Convert succeeds or throws.
                File.Delete(outputFile);
            }
            // A failure in Convert or ReadAllBytes reaches the caller, because arquivo is assigned
            // only on success.
            return arquivo;
        }
    }    
}
