/*
 * Builds SQL Server paging SQL from three nested TOP queries: take the rows up to the end of the
 * page in the requested order, keep the last page-size rows of them by sorting in reverse, then
 * sort those back into the requested order.
 */
using System;
using System.Text;

namespace Wolf.Pager
{
    /// <summary>
    /// 查询排序顶端查询多字段主键
    /// </summary>
    public class TopMutilpKeyPageSql : PageSqlBase
    {
        /// <summary>
        /// 获得查询多关键字条件排序的查询SQL
        /// </summary>
        /// <returns></returns>
        public override string GetSql()
        {
            if (!(PageInfo != null && SearchInfo != null))
            {
                throw new ArgumentNullException("Page信息和Search信息不能为空!");
            }

            // Without sort fields, every unique field is added ascending in list order, and the
            // new list is stored on the caller's SearchInfo.
            if (!(SearchInfo.OrderExpress != null && SearchInfo.OrderExpress.Count >= 1))
            {
                SearchInfo.OrderExpress = new OrderExpress();
                foreach (UniqueField un in SearchInfo.UniqueFieldCollection)
                {
                    SearchInfo.OrderExpress.Add(un.Name);
                }
            }
            StringBuilder sb = new StringBuilder();
            // For 25 records, PageSize 10 and page 3, the inner TOP takes 25 rows and the outer
            // two take 5, giving rows 21 to 25; the WHERE clause filters only the innermost query.
            sb.AppendFormat(format1,
                //获取前几条数据
                (this.PageInfo.CurrentPage != this.PageInfo.PageCount || this.PageInfo.RecordCount % this.PageInfo.PageSize == 0) ?
                this.PageInfo.PageSize : (this.PageInfo.RecordCount % this.PageInfo.PageSize),
                //获取最大行数
                (this.PageInfo.PageSize * this.PageInfo.CurrentPage < this.PageInfo.RecordCount) ?
                this.PageInfo.PageSize * this.PageInfo.CurrentPage : this.PageInfo.RecordCount,
                this.SearchInfo.QueryField,
                this.SearchInfo.TableName,
                this.SearchInfo.OrderExpress,
                this.SearchInfo.OrderExpress.ToReverseString(),
                string.IsNullOrEmpty(this.SearchInfo.WhereExpress) ? "" : " WHERE " + this.SearchInfo.WhereExpress);
            return sb.ToString();
        }

        string format1 = @"SELECT TOP {0} {2} FROM 
(
SELECT TOP {0} {2} FROM 
(
         SELECT TOP {1} {2} FROM {3}
         {6}
         ORDER BY {4}
) as temp1 ORDER BY {5}
) as temp2 ORDER BY {4}";

    }
}
