/*
 * Exercises the shared library's data layer against copies of the SQLite test database. It covers
 * service lookup by name, both over HTTP and directly through FENRIDEXServicosDAO, and the three
 * result shapes of FENRIDEXMetodosDAO.ExecutarSQL. It also covers the SQL text stored for a
 * web-service method, the status codes of JNVODBC.FENRIDEXObterDadosViaSQL, and null or error
 * results for unknown input. Tests that change data do so on their own copy, keeping the fixture's
 * database as seeded.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using GarbeTix.ZalvaBex;
using GarbeTix.ZalvaBex.Data;
using Microsoft.AspNetCore.Mvc;
using Xunit;

namespace GalleRex.Tests
{
    public class BibliotecaTests : IClassFixture<Servico>
    {
        private readonly Servico _servico;

        /// <summary>
        /// xUnit builds a new instance for each test, so the copy to the fixed path is redone
        /// before every test.
        /// </summary>
        public BibliotecaTests(Servico servico)
        {
            _servico = servico;
            // JNVSQLite reads this fixed path, which on Linux names a file in the working directory.
            Servico.CopiarBanco("C:\\Sistemas FENRIDEX\\GalleRex\\GalleRex\\GalleRex.db");
        }

        [Fact]
        public async Task InformacaoServicosListaONomeadoOuTodos()
        {
            HttpClient cliente = _servico.CreateClient();

            // Lower-case "iptu" still finds IPTU, and an empty name lists every service.
            JsonElement nomeado = await Servico.Ler(await cliente.PostAsync("VELMERIX/api/v1/InformacaoServicos", Servico.Json("iptu")));
            JsonElement todos = await Servico.Ler(await cliente.PostAsync("VELMERIX/api/v1/InformacaoServicos", Servico.Json("")));

            Assert.Equal("IPTU", Assert.Single(nomeado.EnumerateArray()).GetProperty("nome").GetString());
            // The seeded database has exactly two services, IPTU before CERTIDOES by Id. The
            // counts and row indexes in this class rely on that.
            Assert.Equal(new[] { "IPTU", "CERTIDOES" }, todos.EnumerateArray().Select(s => s.GetProperty("nome").GetString()));
        }

        [Fact]
        public void ProcurarServicosIgnoraMaiusculas()
        {
            var dao = new FENRIDEXServicosDAO(Servico.Configuracao(_servico.BancoConfiguracao));

            Assert.Equal(2, dao.ProcurarServicos("Certidoes").Id);
        }

        [Fact]
        public void NomesComAcentoIgnoramMaiusculas()
        {
            string banco = Servico.CopiarBanco();
            // Service 2 gets an accented mixed-case name and access type. The asserts expect
            // lookups in other casings, including the non-ASCII Õ, to still find it.
            Servico.Executar(banco, "UPDATE Servicos SET Nome = 'Certidões' WHERE Id = 2; UPDATE Acessos SET TipoObjeto = 'Serviços' WHERE IdObjeto = 2 AND TipoObjeto = 'SERVIÇOS'");
            var dao = new FENRIDEXServicosDAO(Servico.Configuracao(banco));

            Assert.Equal(2, dao.ProcurarServicos("certidões").Id);
            Assert.Equal(2, Assert.Single(dao.InformacaoServicos(dao, "CERTIDÕES")).Id);
        }

        [Fact]
        public void ExecutarSQLDevolveTabelaJsonOuLinhas()
        {
            var dao = new FENRIDEXMetodosDAO(Servico.Configuracao(_servico.BancoConfiguracao));
            const string sql = "SELECT Id, Nome FROM Servicos ORDER BY Id";

            // The same query comes back in three shapes chosen by TipoDadosRetorno: a DataTable, a
            // JsonResult whose Value enumerates the rows, or an enumerable of row objects. With
            // ORDER BY Id, row 1 is CERTIDOES, the service with Id 2.
            var tabela = (DataTable)dao.ExecutarSQL(sql, FENRIDEXMetodosDAO.TipoDadosRetorno.DataTable);
            var json = (JsonResult)dao.ExecutarSQL(sql, FENRIDEXMetodosDAO.TipoDadosRetorno.Json);
            var linhas = (IEnumerable<object>)dao.ExecutarSQL(sql, FENRIDEXMetodosDAO.TipoDadosRetorno.Object);

            Assert.Equal("CERTIDOES", tabela.Rows[1]["Nome"]);
            Assert.Equal(2, ((IEnumerable<object>)json.Value).Count());
            Assert.Equal(2, linhas.Count());
        }

        [Fact]
        public void ObterComandoSQLLeOComandoDoMetodo()
        {
            // The stored command ends at the equals sign, leaving the reference value to be
            // appended after it.
            Assert.Equal("SELECT * FROM Guias WHERE Referencia =", FENRIDEXWebServices.ObterComandoSQL("IPTU", "ProcurarGuiasPorReferencia"));
        }

        [Fact]
        public void ObterDadosViaODBCDevolveAsLinhas()
        {
            JsonResult resultado = JNVODBC.FENRIDEXObterDadosViaSQL("SELECT Referencia, Parcela FROM Guias WHERE Referencia = 1001");

            // Rows found give 201 with the DataTable as Value. Reference 1001 has two slips.
            Assert.Equal(201, resultado.StatusCode);
            Assert.Equal(2, ((DataTable)resultado.Value).Rows.Count);
        }

        [Fact]
        public void CaminhosDeErro()
        {
            var servicos = new FENRIDEXServicosDAO(Servico.Configuracao(_servico.BancoConfiguracao));

            // Unknown names give null rather than an exception. A query with no rows gives 204,
            // and one that fails, such as on a missing table, gives 400.
            Assert.Null(servicos.ProcurarServicos("Inexistente"));
            Assert.Null(FENRIDEXWebServices.ObterComandoSQL("IPTU", "Inexistente"));
            Assert.Equal(204, JNVODBC.FENRIDEXObterDadosViaSQL("SELECT * FROM Guias WHERE Referencia = 9999").StatusCode);
            Assert.Equal(400, JNVODBC.FENRIDEXObterDadosViaSQL("SELECT * FROM TabelaInexistente").StatusCode);
        }
    }
}
