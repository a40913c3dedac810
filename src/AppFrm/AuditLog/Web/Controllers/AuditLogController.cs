/*
 * Serves audit log entries to a DevExtreme data grid over HTTP GET. Each audit row is joined to
 * its user's full name. The query is shaped by the client's load options and returned as JSON.
 */
using AppFrm.AuditLog.Web.Module;
using AppFrm.Core.Entities;
using AppFrm.Core.EntityFramework;
using DevExtreme.AspNet.Data;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;

namespace AppFrm.AuditLog.Web.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class AuditLogController : ControllerBase
    {
        /// <summary>
        /// Callers need the audit log view policy; the declared 403 response covers callers who
        /// lack it.
        /// </summary>
        [Authorize(AuditLogModulePolicies.View)]
        [HttpGet]
        [ProducesResponseType(StatusCodes.Status403Forbidden)]
        public async Task<JsonResult> Get(string? loadOptions, [FromServices] IDomainSpecificDbContextFactory<ICoreDbContext> dbContextFactory)
        {
           
                // The client sends its DevExtreme load options as a JSON string in the query
                // string; when it is absent, null is passed on to the loader.
                var options = loadOptions != null ? JsonConvert.DeserializeObject<DataSourceLoadOptionsBase>(loadOptions) : null;
                // The context is disposed when the block ends, after the awaited load has run
                // against it.
                using (var dbContext = dbContextFactory.CreateDbContext("Default"))
                {
                    var query =
                    from a in dbContext.AuditLogs
                    join u in dbContext.Users on a.AspNetUsers_Id equals u.Id into matchingUsers
                    from user in matchingUsers.DefaultIfEmpty()

                    select new
                    {
                        a.Id, a.InsertedDate, a.CorrelationID, a.CallerMethod, a.EventType, a.Data, AspNetUsers_Name = user.FullName, a.Message
                    };
                    
                // DataSourceLoader applies the filtering, sorting, paging and grouping from the
                // options to the IQueryable before it runs.
                var result = await DataSourceLoader.LoadAsync(query, options);
                // DefaultContractResolver keeps property names as declared, so the client sees,
                // for example, AspNetUsers_Name unchanged.
                return new JsonResult(result, new JsonSerializerSettings
                {
                    ContractResolver = new Newtonsoft.Json.Serialization.DefaultContractResolver()
                });
            }

        }


        /// <summary>
        /// Mirrors the audit row with both the user id and user name fields.
        /// </summary>
        public class AuditLogDto
        {
            public string? Message { get; set; }
            public string? AspNetUsers_Id { get; set; }
            public string? Data { get; set; }
            public string? EventType { get; set; }
            public string? CallerMethod { get; set; }
            public int CorrelationID { get; set; }
            public DateTime InsertedDate { get; set; }
            public int Id { get; set; }

            public string? AspNetUsers_Name { get; set; }
        }
    }
}
