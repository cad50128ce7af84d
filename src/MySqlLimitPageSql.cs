/*
 * Builds a MySQL paging query by filling a SELECT ... LIMIT template from PageInfo and SearchInfo,
 * throwing when either is null.
 */
using System;
using System.Text;

namespace Wolf.Pager
{
    /// <summary>
    /// Mysql均可使用
    /// </summary>
    public class MySqlLimitPageSql:PageSqlBase
    {
        //----------------MySQL分页(new)-- 
        string format1 = "SELECT {0} FROM {1} {2} {3} limit {4},{5}";

        public override string GetSql()
        {
            if (this.PageInfo == null || this.SearchInfo == null)
            {
                throw new ArgumentNullException("Page信息和Search信息不能为空!");
            }

            StringBuilder sb = new StringBuilder();
            // Counts the rows skipped before this page: PageSize 20 and CurrentPage 3 give offset
            // 40, so LIMIT 40,20 returns rows 41 to 60.
            int offset = this.PageInfo.PageSize * (this.PageInfo.CurrentPage - 1);
            // The WHERE and ORDER BY parts become empty text when there is no filter or no order
            // fields.
            sb.AppendFormat(this.format1, this.SearchInfo.QueryField, this.SearchInfo.TableName,
                string.IsNullOrEmpty(this.SearchInfo.WhereExpress) ? "" : " WHERE " + this.SearchInfo.WhereExpress,
                this.SearchInfo.OrderExpress != null && this.SearchInfo.OrderExpress.Count > 0
                    ? "ORDER BY " + this.SearchInfo.OrderExpress
                    : "", offset, this.PageInfo.PageSize);
            return sb.ToString();
        }
    }
}
