using HtmlAgilityPack;
using GarbeTix.ZalvaBex.Common;
using GarbeTix.ZalvaBex.Data;
using GarbeTix.ZalvaBex.FENRIDEXPath;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Configuration;
using System.Drawing.Imaging;

namespace GarbeTix.ZalvaBex.FENRIDEXDocumento
{
    /// <summary>
    /// Output formats a document can be produced in.
    /// </summary>
    public enum FENRIDEXTipoDocumento
    {
        PDF,
        HTML,
        SVG
    }
}
