/*
 * ProcurarServicos fills only Id and Nome, since its other selected columns have no property here.
 */
namespace GarbeTix.ZalvaBex.Models
{
    public class FENRIDEXServicos
    {
        public int Id { get; set; }
        public string  Nome { get; set; }       

        public FENRIDEXServicos()
        {            
        }
    }
}
