/*
 * Entity Framework Core context with sets for users, methods and services, configured through
 * injected options. The set of FENRIDEXMetodos is named FENRIDEXConfiguracoes.
 */
using Microsoft.EntityFrameworkCore;

namespace GarbeTix.ZalvaBex.Models
{
    public class ZalvaBexContext : DbContext
    {
        public DbSet<FENRIDEXUsuarios> FENRIDEXUsuarios { get; set; }
        public DbSet<FENRIDEXMetodos> FENRIDEXConfiguracoes { get; set; }
        public DbSet<FENRIDEXServicos> FENRIDEXServicos { get; set; }

        public ZalvaBexContext(DbContextOptions<ZalvaBexContext> options) : base(options)
        {

        }
    }
}
