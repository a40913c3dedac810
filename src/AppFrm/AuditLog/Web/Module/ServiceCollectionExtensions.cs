/*
 * Registers the audit log module's permission provider and controllers with dependency injection.
 */
using AppFrm.Core.Account;
using Microsoft.Extensions.DependencyInjection;

namespace AppFrm.AuditLog.Web.Module
{
    public static class ServiceCollectionExtensions
    {
        public static void AddAuditLogWebModule(this IServiceCollection services)
        {
            services.AddScoped<IModuleAuthorizationPermissionProvider, AuditLogPermissionProvider>();
            // Adding this assembly as an application part lets MVC discover AuditLogController
            // here.
            services.AddControllers().AddApplicationPart(typeof(ServiceCollectionExtensions).Assembly);
        }
    }
}
