/*
 * Builds SQL Server paging SQL with nested TOP queries. The innermost takes the rows up to the end
 * of the page in the requested order, the middle sorts them in reverse and takes the page's rows
 * from the end while keeping only the first unique field, and the outer selects the full rows
 * whose key is in that set, in the requested order. GetSql makes the first unique field the last
 * sort key in the caller's OrderExpress, so rows with equal sort values still have a fixed order.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Wolf.Pager
{
    /// <summary>
    /// TOP方式多排序方案
    /// </summary>
    public class TOPMutilpOrderPageSql:PageSqlBase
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

            if (SearchInfo.OrderExpress == null)
            {
               SearchInfo.OrderExpress = new OrderExpress();
            }

            //将之加入到排序集合中
            if (SearchInfo.OrderExpress[this.SearchInfo.UniqueFieldCollection[0].Name] == null)
            {
                // The field is added as ASC; an existing entry that is not last is moved to the
                // end and keeps its direction.
                SearchInfo.OrderExpress.Add(this.SearchInfo.UniqueFieldCollection[0].Name);
            }
            else if (SearchInfo.OrderExpress.IndexOf(SearchInfo.OrderExpress[this.SearchInfo.UniqueFieldCollection[0].Name]) != SearchInfo.OrderExpress.Count - 1)
            {
                OrderField ofTmp = SearchInfo.OrderExpress[this.SearchInfo.UniqueFieldCollection[0].Name];
                SearchInfo.OrderExpress.Remove(ofTmp);
                SearchInfo.OrderExpress.Add(ofTmp);
            }

            StringBuilder sb = new StringBuilder();
            // For 25 records, PageSize 10 and page 3, {6} is 25 % 10 = 5 because this is the last
            // page and it is not full, and {7} is min(30, 25) = 25, so the middle query picks rows
            // 21 to 25.
            sb.AppendFormat(format1,
                this.SearchInfo.QueryField,
                this.SearchInfo.TableName,
                this.SearchInfo.UniqueFieldCollection[0].Name,
                this.GetOrderField(),
                this.SearchInfo.OrderExpress,
                this.SearchInfo.OrderExpress.ToReverseString(),
                (this.PageInfo.CurrentPage!=this.PageInfo.PageCount || this.PageInfo.RecordCount % this.PageInfo.PageSize == 0)?
                this.PageInfo.PageSize:(this.PageInfo.RecordCount % this.PageInfo.PageSize),
                this.PageInfo.PageSize * this.PageInfo.CurrentPage < this.PageInfo.RecordCount ?
                this.PageInfo.PageSize * this.PageInfo.CurrentPage : this.PageInfo.RecordCount,
                string.IsNullOrEmpty(this.SearchInfo.WhereExpress) ? "" : " WHERE "+this.SearchInfo.WhereExpress
                );
            return sb.ToString();
        }

        private string GetOrderField()
        {
            StringBuilder sb = new StringBuilder();
            foreach (OrderField of in this.SearchInfo.OrderExpress)
            {
                sb.Append("," + of.Filed);
            }
            // Removes the leading comma; OrderExpress is not empty here because the unique field
            // was just ensured in it.
            return sb.Remove(0, 1).ToString();
        }

        /// <summary>
        /// 按照多关键字段分页的实现
        /// </summary>
        string format1 = @"SELECT {0} FROM {1} WHERE {2} IN 
    ( SELECT TOP {6} {2} FROM 
        (SELECT TOP {7}  {3} FROM     
           {1} 
           {8}
            ORDER BY            
                {4}
        ) as temp     
           ORDER BY 
            {5}
    ) 
ORDER BY
  {4} ";
    }
}
