// Stand-in for the DinkToPdf package, which no registry here serves. It keeps only the members
// that GalleRex calls and converts HTML to PDF by running Debian's wkhtmltopdf program (the engine
// DinkToPdf wraps) with the document's settings, writing the PDF to GlobalSettings.Out.
// Debian's wkhtmltopdf is built on an unpatched Qt, so it ignores the header and footer options.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;

namespace DinkToPdf.Contracts
{
    public interface IConverter
    {
        byte[] Convert(HtmlToPdfDocument document);
    }
}

namespace DinkToPdf
{
    public enum ColorMode { Color }

    public enum Orientation { Portrait }

    public enum PaperKind { A4 }

    public class MarginSettings
    {
        public double? Top { get; set; }
    }

    public class GlobalSettings
    {
        public ColorMode ColorMode { get; set; }
        public Orientation Orientation { get; set; }
        public PaperKind PaperSize { get; set; }
        public MarginSettings Margins { get; set; } = new MarginSettings();
        public string DocumentTitle { get; set; }
        public string Out { get; set; }
    }

    public class WebSettings
    {
        public string DefaultEncoding { get; set; }
        public bool EnableJavascript { get; set; } = true;
        public bool LoadImages { get; set; } = true;
        public string UserStyleSheet { get; set; }
    }

    public class HeaderFooterSettings
    {
        public string FontName { get; set; }
        public int? FontSize { get; set; }
        public string Left { get; set; }
        public string Center { get; set; }
        public string Right { get; set; }
        public bool Line { get; set; }
    }

    public class ObjectSettings
    {
        public bool PagesCount { get; set; }
        public string HtmlContent { get; set; }
        public WebSettings WebSettings { get; } = new WebSettings();
        public HeaderFooterSettings HeaderSettings { get; } = new HeaderFooterSettings();
        public HeaderFooterSettings FooterSettings { get; } = new HeaderFooterSettings();
    }

    public class HtmlToPdfDocument
    {
        public GlobalSettings GlobalSettings { get; set; } = new GlobalSettings();
        public List<ObjectSettings> Objects { get; } = new List<ObjectSettings>();
    }

    /// <summary>
    /// Runs wkhtmltopdf: the global options first, then each object as a page read from a
    /// temporary HTML file with its own options, then the output file.
    /// </summary>
    public class PdfTools
    {
        public byte[] Converter(HtmlToPdfDocument document)
        {
            GlobalSettings global = document.GlobalSettings;
            string saida = global.Out ?? Path.GetTempFileName();
            var argumentos = new List<string> { "-q", "-s", global.PaperSize.ToString(), "-O", global.Orientation.ToString() };
            if (global.Margins.Top != null)
                argumentos.AddRange(new[] { "-T", global.Margins.Top.Value.ToString(CultureInfo.InvariantCulture) + "mm" });
            if (global.DocumentTitle != null)
                argumentos.AddRange(new[] { "--title", global.DocumentTitle });

            var paginas = new List<string>();
            foreach (ObjectSettings objeto in document.Objects)
            {
                string pagina = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".html");
                File.WriteAllText(pagina, objeto.HtmlContent ?? "");
                paginas.Add(pagina);
                argumentos.AddRange(new[] { "page", pagina, objeto.WebSettings.EnableJavascript ? "--enable-javascript" : "--disable-javascript", objeto.WebSettings.LoadImages ? "--images" : "--no-images" });
                if (objeto.WebSettings.DefaultEncoding != null)
                    argumentos.AddRange(new[] { "--encoding", objeto.WebSettings.DefaultEncoding });
                if (objeto.WebSettings.UserStyleSheet != null)
                    argumentos.AddRange(new[] { "--user-style-sheet", objeto.WebSettings.UserStyleSheet });
                AdicionarSecao(argumentos, "header", objeto.HeaderSettings);
                AdicionarSecao(argumentos, "footer", objeto.FooterSettings);
            }
            argumentos.Add(saida);

            var inicio = new ProcessStartInfo("wkhtmltopdf") { RedirectStandardError = true };
            argumentos.ForEach(inicio.ArgumentList.Add);
            try
            {
                using (Process processo = Process.Start(inicio))
                {
                    string erros = processo.StandardError.ReadToEnd();
                    processo.WaitForExit();
                    if (processo.ExitCode != 0)
                        throw new InvalidOperationException("wkhtmltopdf terminou com código " + processo.ExitCode + ": " + erros);
                }
            }
            finally
            {
                paginas.ForEach(File.Delete);
            }
            return File.ReadAllBytes(saida);
        }

        private static void AdicionarSecao(List<string> argumentos, string secao, HeaderFooterSettings opcoes)
        {
            var valores = new[] { ("font-name", opcoes.FontName), ("font-size", opcoes.FontSize?.ToString()), ("left", opcoes.Left), ("center", opcoes.Center), ("right", opcoes.Right) };
            foreach (var (nome, valor) in valores)
                if (valor != null)
                    argumentos.AddRange(new[] { "--" + secao + "-" + nome, valor });
            if (opcoes.Line)
                argumentos.Add("--" + secao + "-line");
        }
    }

    /// <summary>
    /// Serialises conversions, so that one instance can be shared by every request.
    /// </summary>
    public class SynchronizedConverter : Contracts.IConverter
    {
        private readonly PdfTools _tools;

        public SynchronizedConverter(PdfTools tools)
        {
            _tools = tools;
        }

        public byte[] Convert(HtmlToPdfDocument document)
        {
            // A lock on the calling thread serialises the calls here. DinkToPdf's own
            // SynchronizedConverter instead runs every conversion on one dedicated worker thread.
            lock (_tools)
                return _tools.Converter(document);
        }
    }
}
