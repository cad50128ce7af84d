using System;

namespace Wolf.Pager.Example
{
    /// <summary>
    /// Prints the SQL of one page, with the algorithm that App.config names.
    /// </summary>
    public class Program
    {
        /// <summary>
        /// Arguments: table, key field, record count, page size, current page and, optionally, a where clause.
        /// </summary>
        public static int Main(string[] args)
        {
            if (args.Length < 5)
            {
                Console.Error.WriteLine("usage: Wolf.Pager.Example table keyField recordCount pageSize currentPage [where]");
                return 1;
            }

            SearchInfo searchInfo = new SearchInfo(args[0], args[1]);
            if (args.Length > 5)
            {
                searchInfo.WhereExpress = args[5];
            }

            PageSqlBase pageSql = PageFactory.Instance.Create();
            pageSql.SearchInfo = searchInfo;
            pageSql.PageInfo = new PageInfo(int.Parse(args[2]), int.Parse(args[3]), int.Parse(args[4]));
            Console.WriteLine(pageSql.GetSql());
            return 0;
        }
    }
}
