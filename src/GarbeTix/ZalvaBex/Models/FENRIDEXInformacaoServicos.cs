/*
 * One row of InformacaoServicos. Its query selects an empty string as Mensagem, so that field
 * arrives empty.
 */
namespace GarbeTix.ZalvaBex.Models
{
    public class FENRIDEXInformacaoServicos
    {
        public int Id { get; set; }
        public string Nome { get; set; }
        public bool Ativo { get; set; }
        public string Mensagem { get; set; }

        public FENRIDEXInformacaoServicos()
        {
        }
    }
}
