/*
 * ProcurarMedodo selects only COMANDOSQL, so the rows it returns have null Id, IdServico and
 * Metodo.
 */
namespace GarbeTix.ZalvaBex.Models
{
    public class FENRIDEXMetodos
    {
        public int? Id { get; set; }
        public int? IdServico { get; set; }
        public string Metodo { get; set; }
        public string ComandoSQL { get; set; }

        public FENRIDEXMetodos()
        {
        }
    }
}
