/*
 * Declares two charge kinds, FEBRABAN and REGISTRADA, with default values 0 and 1.
 */
using System.Net.Http;

namespace GarbeTix.ZalvaBex.Data
{
    public enum FENRIDEXTipoCobranca
    {
        FEBRABAN,
        REGISTRADA
    }
}
