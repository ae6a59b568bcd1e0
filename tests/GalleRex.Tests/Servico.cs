/*
 * Hosts the real service in memory for tests, with its configuration database pointed at a private
 * temporary copy of the SQLite file under the repository root, so tests can change data without
 * touching the source file. Static helpers copy that database, run raw SQL against a copy,
 * serialize request bodies and parse JSON responses. ClienteAutenticado posts fixed credentials to
 * the login route and attaches the returned token as a bearer header. The root is resolved once
 * per process, while each factory instance gets its own database copy.
 */
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Configuration;

namespace GalleRex.Tests
{
    /// <summary>
    /// The real service, on its own copy of the configuration database that stubs/preparar.sh
    /// builds.
    /// </summary>
    public class Servico : WebApplicationFactory<Program>
    {
        /// <summary>
        /// Resolved once, the first time the type is used, and shared by every instance.
        /// </summary>
        public static string Raiz { get; } = AcharRaiz();

        /// <summary>
        /// Each factory instance copies to its own new temp file.
        /// </summary>
        public string BancoConfiguracao { get; } = CopiarBanco();

        private static string AcharRaiz()
        {
            string pasta = System.AppContext.BaseDirectory;
            // Walks up from the build output folder to the first folder holding README.md. If no
            // folder up the chain has one, pasta becomes null and Path.Combine throws.
            while (!File.Exists(Path.Combine(pasta, "README.md")))
                pasta = Path.GetDirectoryName(pasta);
            return pasta;
        }

        public static string CopiarBanco(string destino = null)
        {
            // GetTempFileName already creates an empty file, which is why the copy below must
            // overwrite.
            destino ??= Path.GetTempFileName();
            File.Copy(Path.Combine(Raiz, "src/GalleRex/ZalvaBex.db"), destino, true);
            return destino;
        }

        public static void Executar(string banco, string sql)
        {
            // Each call opens and disposes its own connection and runs the SQL as one non-query
            // command, discarding the affected-row count.
            using (var conexao = new SqliteConnection("Data Source=" + banco))
            {
                conexao.Open();
                var comando = conexao.CreateCommand();
                comando.CommandText = sql;
                comando.ExecuteNonQuery();
            }
        }

        public static IConfiguration Configuracao(string banco) =>
            new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string>
            {
                ["ConnectionStrings:ZalvaBex"] = "Data Source=" + banco,
                ["ConnectionStrings:ConexaoCliente"] = "Dsn=Tributos_Lanronor;"
            }).Build();

        protected override void ConfigureWebHost(IWebHostBuilder builder)
        {
            // Added after the app's own sources, so these connection strings take precedence over
            // any earlier values for the same keys.
            builder.ConfigureAppConfiguration(c => c.AddConfiguration(Configuracao(BancoConfiguracao)));
        }

        public static StringContent Json(object corpo) =>
            new StringContent(JsonSerializer.Serialize(corpo), Encoding.UTF8, "application/json");

        /// <summary>
        /// Reads the whole body; a body that is not JSON makes Parse throw.
        /// </summary>
        public static async Task<JsonElement> Ler(HttpResponseMessage resposta) =>
            JsonDocument.Parse(await resposta.Content.ReadAsStringAsync()).RootElement;

        /// <summary>
        /// A client holding the token that the login gives the active user.
        /// </summary>
        public async Task<HttpClient> ClienteAutenticado()
        {
            HttpClient cliente = CreateClient();
            HttpResponseMessage resposta = await cliente.PostAsync("VELMERIX/api/v1/Login", Json(new { UserID = "banco", AccessKey = "chave-banco" }));
            // If the login response has no tokenAcesso property, GetProperty throws and no client
            // is returned.
            string token = (await Ler(resposta)).GetProperty("tokenAcesso").GetString();
            cliente.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
            return cliente;
        }
    }
}
