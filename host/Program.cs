/*
 * Configures and runs the web host with controllers, bearer-token authentication and the audit log
 * module. Before serving, it creates the Default SQLite database if it is absent. It also turns
 * each permission reported by every module provider into a named authorization policy. On each
 * request, authentication then runs before authorization.
 */
using AppFrm.AuditLog.Web.Module;
using AppFrm.Core.Account;
using AppFrm.Core.Entities;
using AppFrm.Core.EntityFramework;
using Microsoft.AspNetCore.Authorization;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Options;

var builder = WebApplication.CreateBuilder(args);
builder.Services.AddControllers().AddNewtonsoftJson();
builder.Services.AddAuthentication().AddBearerToken();
builder.Services.AddSingleton<IDomainSpecificDbContextFactory<ICoreDbContext>, CoreDbContextFactory>();
builder.Services.AddAuditLogWebModule();
var app = builder.Build();

using (var scope = app.Services.CreateScope())
{
    // The interface lacks Database, so the context is cast to DbContext. EnsureCreated builds the
    // schema from the model only when the database doesn't exist.
    using var dbContext = (DbContext)scope.ServiceProvider.GetRequiredService<IDomainSpecificDbContextFactory<ICoreDbContext>>().CreateDbContext("Default");
    dbContext.Database.EnsureCreated();
    var authorization = app.Services.GetRequiredService<IOptions<AuthorizationOptions>>().Value;
    foreach (var provider in scope.ServiceProvider.GetServices<IModuleAuthorizationPermissionProvider>())
    {
        foreach (var permission in (await provider.GetModulePermissions()).PermissionGroups.SelectMany(group => group.Permissions))
        {
            // && binds before ||, so a user passes with a matching Permission claim. A
            // SuperAdministrator also passes, but only when the provider lists this permission
            // among its defaults.
            authorization.AddPolicy(permission.Name, policy => policy.RequireAssertion(context => context.User.HasClaim("Permission", permission.Name)
                || context.User.IsInRole("SuperAdministrator") && provider.DefaultSuperAdministratorPermissions.Contains(permission.Name)));
        }
    }
}

app.UseAuthentication();
app.UseAuthorization();
app.MapSignIn();
app.MapControllers();
app.Run();

public class CoreDbContext(DbContextOptions options) : DbContext(options), ICoreDbContext
{
    public DbSet<AuditLog> AuditLogs => Set<AuditLog>();
    public DbSet<User> Users => Set<User>();
}

public class CoreDbContextFactory(IConfiguration configuration) : IDomainSpecificDbContextFactory<ICoreDbContext>
{
    public ICoreDbContext CreateDbContext(string name) =>
        new CoreDbContext(new DbContextOptionsBuilder().UseSqlite(configuration.GetConnectionString(name)).Options);
}
