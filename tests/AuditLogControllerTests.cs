/*
 * Integration tests that run the host in memory against a temporary SQLite file. They sign in
 * through /signin with the role as a query parameter, then call the audit log API with the
 * returned bearer token.
 */
using AppFrm.Core.EntityFramework;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using Xunit;

namespace AppFrm.AuditLog.Web.Tests
{
    public class AuditLogControllerTests
    {
        /// <summary>
        /// xUnit builds a new class instance per test, so each test gets its own factory and its
        /// own empty database file.
        /// </summary>
        private readonly WebApplicationFactory<Program> factory = new WebApplicationFactory<Program>()
            .WithWebHostBuilder(builder => builder.UseSetting("ConnectionStrings:Default", "Data Source=" + Path.GetTempFileName()));

        private async Task<HttpClient> SignIn(string query)
        {
            var client = factory.CreateClient();
            var token = JObject.Parse(await (await client.PostAsync("/signin?user=a&" + query, null)).Content.ReadAsStringAsync());
            client.DefaultRequestHeaders.Add("Authorization", "Bearer " + token["accessToken"]);
            return client;
        }

        [Fact]
        public async Task ViewNeedsThePermission()
        {
            // A User role without a Permission claim is authenticated but fails the policy, which
            // gives 403 rather than 401.
            Assert.Equal(403, (int)(await (await SignIn("role=User")).GetAsync("/api/AuditLog")).StatusCode);
        }

        [Fact]
        public async Task SuperAdministratorLoadsFilteredSortedPage()
        {
            var client = await SignIn("role=SuperAdministrator");
            using var dbContext = factory.Services.GetRequiredService<IDomainSpecificDbContextFactory<ICoreDbContext>>().CreateDbContext("Default");
            dbContext.AuditLogs.AddRange(
                new() { EventType = "Info", AspNetUsers_Id = "u1" },
                new() { EventType = "Error", AspNetUsers_Id = "gone" },
                new() { EventType = "Info", AspNetUsers_Id = "u1", Message = "profile saved" });
            ((DbContext)dbContext).SaveChanges();
            // The rows get Ids 1 to 3. The filter matches Error (2) and profile (3), so totalCount
            // is 2; sorting by Id descending gives 3, 2, and skipping one leaves 2.
            var loadOptions = """{"filter":[["EventType","Error"],"or",["Message","contains","profile"]],"sort":[{"selector":"Id","desc":true}],"skip":1,"requireTotalCount":true}""";
            Assert.Equal(
                """{"data":[{"Id":2,"InsertedDate":"0001-01-01T00:00:00","CorrelationID":0,"CallerMethod":null,"EventType":"Error","Data":null,"AspNetUsers_Name":null,"Message":null}],"totalCount":2}""",
                await client.GetStringAsync("/api/AuditLog?loadOptions=" + Uri.EscapeDataString(loadOptions)));
        }
    }
}
