/*
 * Looks up one client by Id through Dapper. It opens and disposes a connection per call, and it
 * returns null when no row has that Id.
 */
using GarbeTix.ZalvaBex.Data;
using Dapper;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Configuration;

namespace GarbeTix.ZalvaBex
{
  public class FENRIDEXClientesDAO
  {
    private readonly IConfiguration _configuration;

    public FENRIDEXClientesDAO(IConfiguration configuration)
    {
      _configuration = configuration;
    }

    public FENRIDEXClientes ProcurarCliente(int Id)
    {
      using (var conexao = new SqliteConnection(_configuration.GetConnectionString("ZalvaBex")))
      {
        // The Id is an int, so its text holds only digits and an optional minus sign.
        string comandoSQL = "SELECT Id,Nome,CNPJ,TipoCobranca,Convenio,CodigoBanco,Carteira,Variacao,Agencia,Conta,Endereco,Numero,Bairro,Cidade,UF,CEP,SetorTributario " +
                            "FROM Clientes Where ID = " + Id.ToString();

        return conexao.QueryFirstOrDefault<FENRIDEXClientes>(comandoSQL);
      }
    }
  }
}
