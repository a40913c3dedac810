/*
 * Holds the policy name string that guards audit log viewing.
 */
namespace AppFrm.AuditLog.Web.Module
{
    public static class AuditLogModulePolicies
    {
        public const string View = "Permission:auditLog.view";
    }
}
