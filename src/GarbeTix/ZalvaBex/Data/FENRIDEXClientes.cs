/*
 * Plain holder for one row of the Clientes table. FENRIDEXClientesDAO.ProcurarCliente selects
 * columns with these exact names, and Dapper fills the matching properties, so renaming a property
 * or a column breaks that mapping without an error.
 */
namespace GarbeTix.ZalvaBex.Data
{
  public class FENRIDEXClientes
  {
    public int Id { get; set; }
    public string Nome { get; set; }
    public string CNPJ { get; set; }
    public FENRIDEXTipoCobranca TipoCobranca { get; set; }
    public int Convenio { get; set; }
    public int CodigoBanco { get; set; }
    public string Agencia { get; set; }
    public string Conta { get; set; }
    public string Carteira { get; set; }
    public string Variacao { get; set; }
    public string Endereco { get; set; }
    public string Numero { get; set; }
    public string Bairro { get; set; }
    public string Cidade { get; set; }
    public string UF { get; set; }
    public string CEP { get; set; }
    public string SetorTributario { get; set; }

    public FENRIDEXClientes()
    {
    }
  }  
}
