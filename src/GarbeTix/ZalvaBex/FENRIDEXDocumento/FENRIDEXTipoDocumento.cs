/*
 * Lists three document kinds, PDF, HTML and SVG, with default underlying values 0, 1 and 2.
 */
using HtmlAgilityPack;
using GarbeTix.ZalvaBex.Data;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Configuration;

namespace GarbeTix.ZalvaBex.FENRIDEXDocumento
{
    public enum FENRIDEXTipoDocumento
    {
        PDF,
        HTML,
        SVG
    }
}
