// Stand-in for DevExtreme.AspNet.Data, which no registry serves: the grid's filter, sort and
// paging applied to an IQueryable by System.Linq.Dynamic.Core.
using System.Linq.Dynamic.Core;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json.Linq;

namespace DevExtreme.AspNet.Data
{
    public class DataSourceLoadOptionsBase
    {
        public int Skip { get; set; }
        public int Take { get; set; }
        public bool RequireTotalCount { get; set; }
        public JArray? Sort { get; set; }
        public JArray? Filter { get; set; }
    }

    public static class DataSourceLoader
    {
        public static async Task<object> LoadAsync<T>(IQueryable<T> source, DataSourceLoadOptionsBase? options)
        {
            options ??= new DataSourceLoadOptionsBase();
            if (options.Filter != null)
            {
                var values = new List<object?>();
                source = source.Where(Compile(options.Filter, values), values.ToArray());
            }
            if (options.Sort?.Count > 0)
            {
                source = source.OrderBy(string.Join(", ", options.Sort.Select(sort => sort["selector"] + ((bool?)sort["desc"] == true ? " desc" : ""))));
            }
            var totalCount = options.RequireTotalCount ? await source.CountAsync() : -1;
            source = source.Skip(options.Skip).Take(options.Take > 0 ? options.Take : int.MaxValue);
            return new { data = await source.ToListAsync(), totalCount };
        }

        private static string Compile(JArray filter, List<object?> values)
        {
            if (filter[0] is JArray)
            {
                return "(" + string.Join(" ", filter.Select(part => part is JArray inner ? Compile(inner, values) : (string?)part == "or" ? "||" : "&&")) + ")";
            }
            var operation = filter.Count == 2 ? "=" : (string?)filter[1];
            values.Add(((JValue)filter[^1]!).Value);
            var parameter = "@" + (values.Count - 1);
            // Only contains is rewritten here. DevExtreme's other text operations, such as
            // startswith or notcontains, pass through unchanged in this stub, whereas the real
            // loader translates them.
            return operation == "contains" ? $"{filter[0]}.Contains({parameter})" : $"{filter[0]} {operation} {parameter}";
        }
    }
}
