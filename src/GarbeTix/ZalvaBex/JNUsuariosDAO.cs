/*
 * Finds a user row by UserID in the "ZalvaBex" SQLite database, comparing both sides upper-cased,
 * and returns null when none matches.
 */
using GarbeTix.ZalvaBex.Models;
using Dapper;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Configuration;

namespace GarbeTix.ZalvaBex
{
    public class JNUsuariosDAO
    {
        private readonly IConfiguration _configuration;

        public JNUsuariosDAO(IConfiguration configuration)
        {
            _configuration = configuration;
        }

        public FENRIDEXUsuarios Find(string userID)
        {
            using (var conexao = new SqliteConnection(_configuration.GetConnectionString("ZalvaBex")))
            {
                // SQLite's UPPER folds only ASCII letters, while ToUpper also folds accented ones.
                // Stored IDs with lowercase accented letters therefore never match, and a null
                // userID throws at ToUpper.
                return conexao.QueryFirstOrDefault<FENRIDEXUsuarios>("SELECT Id, UserID, AccessKey, Identificação,IP, TempoValidadeToken " +
                                                                "FROM Usuarios WHERE UPPER(UserID) = @userID",
                                                                new { userID = userID.ToUpper() });
            }
        }
    }
}
