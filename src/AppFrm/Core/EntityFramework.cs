/*
 * Interfaces through which modules reach the core AuditLogs and Users sets and open a context by
 * connection-string name.
 */
using Microsoft.EntityFrameworkCore;

namespace AppFrm.Core.EntityFramework
{
    public interface ICoreDbContext : IDisposable
    {
        DbSet<Entities.AuditLog> AuditLogs { get; }
        DbSet<Entities.User> Users { get; }
    }

    public interface IDomainSpecificDbContextFactory<T>
    {
        T CreateDbContext(string name);
    }
}
