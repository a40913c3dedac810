/*
 * Entity classes mapped by EF Core conventions: AuditLog's integer Id is its generated key, User's
 * string Id defaults to empty, and AspNetUsers_Id stores a user Id as text.
 */
namespace AppFrm.Core.Entities
{
    public class AuditLog
    {
        public int Id { get; set; }
        public DateTime InsertedDate { get; set; }
        public int CorrelationID { get; set; }
        public string? CallerMethod { get; set; }
        public string? EventType { get; set; }
        public string? Data { get; set; }
        public string? AspNetUsers_Id { get; set; }
        public string? Message { get; set; }
    }

    public class User
    {
        public string Id { get; set; } = "";
        public string? FullName { get; set; }
    }
}
