/*
 * Contracts through which a module describes its permissions: a provider returns them in groups
 * and lists the names a SuperAdministrator holds by default. The host registers one authorization
 * policy per Permission.Name, so a repeated name keeps only the last policy added.
 */
namespace AppFrm.Core.Account
{
    public interface IModuleAuthorizationPermissionProvider
    {
        List<string> DefaultSuperAdministratorPermissions { get; }
        Task<ModulePermissions> GetModulePermissions();
    }

    public class ModulePermissions
    {
        public string ModuleName { get; set; } = "";
        public List<PermissionGroup> PermissionGroups { get; set; } = [];
    }

    public class PermissionGroup
    {
        public string Name { get; set; } = "";
        public List<Permission> Permissions { get; set; } = [];
    }

    public record Permission(string Name, string DisplayName, string Description)
    {
        public static Permission FromPolicyName(string policyName, string displayName, string description)
        {
            return new Permission(policyName, displayName, description);
        }
    }
}
