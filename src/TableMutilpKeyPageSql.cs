/*
 * Builds a SQL Server batch for tables whose rows are identified by several key columns. The key
 * values of every matching row are inserted in the requested order into a table variable numbered
 * by an identity column. Then the full rows are selected whose keys match, through a correlated
 * EXISTS, a temp row inside the page's RowNum range. The WHERE condition is applied again in the
 * outer query, and the result is sorted by OrderExpress.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Wolf.Pager
{
    /// <summary>
    /// 表联结方式的多重关键字段分页
    /// </summary>
    public class TableMutilpKeyPageSql : PageSqlBase
    {

        /// <summary>
        /// 获得临时表查询的分页SQL
        /// </summary>
        /// <returns></returns>
        public override string GetSql()
        {
            if (!(PageInfo != null && SearchInfo != null))
            {
                throw new ArgumentNullException("Page信息和Search信息不能为空!");
            }

            int firstRow = this.PageInfo.PageSize * (this.PageInfo.CurrentPage - 1) + 1;
            int lastRow = this.PageInfo.PageSize * this.PageInfo.CurrentPage;
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat(format1,
                GetTempColumnDDL(this.SearchInfo.UniqueFieldCollection),
                GetUniqueQueryString(this.SearchInfo.UniqueFieldCollection),
                this.SearchInfo.TableName,
                firstRow,
                lastRow,
                string.IsNullOrEmpty(this.SearchInfo.WhereExpress) ? "" : "WHERE " + this.SearchInfo.WhereExpress,
                (this.SearchInfo.OrderExpress != null && this.SearchInfo.OrderExpress.Count > 0) ? "ORDER BY " + this.SearchInfo.OrderExpress : "",
                this.SearchInfo.QueryField,
                GetExistsSql(this.SearchInfo.UniqueFieldCollection),
                string.IsNullOrEmpty(this.SearchInfo.WhereExpress) ? "" : " AND ("+ this.SearchInfo.WhereExpress + ")");
            return sb.ToString();
        }

        /// <summary>
        /// Writes one "Name Type" definition per key on its own line, separated by commas; the
        /// collection must hold at least one key or Remove fails on the empty builder.
        /// </summary>
        private string GetTempColumnDDL(UniqueFieldCollection collection)
        {
            StringBuilder sb = new StringBuilder();
            foreach (UniqueField uf in collection)
            {
                sb.AppendFormat(",{0} {1} ", uf.Name, uf.Type);
                sb.AppendLine();
            }
            return sb.Remove(0, 1).ToString();
        }


        /// <summary>
        /// Keys A and B give "T1.A = T2.A  AND T1.B = T2.B ", which matches the outer row to a temp
        /// row on every key.
        /// </summary>
        private string GetExistsSql(UniqueFieldCollection collection)
        {
            List<string> l = new List<string>();
            foreach (UniqueField uf in collection)
            {
                StringBuilder sb=new StringBuilder();
                sb.AppendFormat("T1.{0} = T2.{0} ",uf.Name);
                l.Add(sb.ToString());
            }
            return string.Join(" AND ", l.ToArray());
        }


        /// <summary>
        /// Joins key names with commas for the INSERT column list and the inner SELECT.
        /// </summary>
        private string GetUniqueQueryString(UniqueFieldCollection collection)
        {
            List<string> l = new List<string>();
            foreach (UniqueField uf in collection)
            {
                l.Add(uf.Name);
            }
            return string.Join(",", l.ToArray());
        }

        string format1 = @"
SET NOCOUNT ON
DECLARE @Temp Table 
(RowNum int identity(1,1) NOT NULL,
{0});
INSERT INTO @Temp({1})
SELECT {1} FROM {2}
{5} {6};

SELECT {7} FROM {2} T1
WHERE EXISTS(
SELECT {1} FROM @Temp T2
WHERE RowNum BETWEEN {3} AND {4}
 AND {8}
)
 {9} {6}
;
SET NOCOUNT OFF
";

    }
}
