/*
 * Describes the audit log module's permissions to the framework's authorization system. It uses
 * one view permission, built from the same policy name the controller checks.
 */
using AppFrm.Core.Account;
using AppFrm.Core.EntityFramework;

namespace AppFrm.AuditLog.Web.Module
{
    public class AuditLogPermissionProvider : IModuleAuthorizationPermissionProvider
    {
        public List<string> DefaultSuperAdministratorPermissions
        {
            // The super administrator gets view access by default.
            get { return [AuditLogModulePolicies.View]; }
        }

        public Task<ModulePermissions> GetModulePermissions()
        {

            // The result is already complete, so it is wrapped in a finished Task instead of doing
            // asynchronous work.
            return Task.FromResult(new ModulePermissions
            {
                ModuleName = "AuditLog",
                PermissionGroups =
                [
                    new PermissionGroup
                    {
                        Name="Audit log Permissions",
                        Permissions= 
                        [ 
                            Permission.FromPolicyName(AuditLogModulePolicies.View,"View Audit log","Permission to view audit log")                       
                        ]
                    }
                ]
            });

        }
    }

}
