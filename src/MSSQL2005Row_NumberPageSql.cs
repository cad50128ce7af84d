/*
 * Builds a SQL Server 2005 paging query that numbers rows with ROW_NUMBER() inside a subquery and
 * keeps those between the page's 1-based inclusive bounds, e.g. page 3 of size 20 gives rows 41 to
 * 60.
 */
using System;
using System.Text;

namespace Wolf.Pager
{
    public class MSSQL2005Row_NumberPageSql:PageSqlBase
    {

        /// <summary>
        /// 获得ms sql 2005 的分页sql 语句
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
            // ROW_NUMBER() needs an ORDER BY, so without OrderExpress the rows are ordered by all
            // unique field names joined with commas, each in its default direction; this needs at
            // least one unique field.
            sb.AppendFormat(format1,
                this.SearchInfo.QueryField,
                (this.SearchInfo.OrderExpress != null && this.SearchInfo.OrderExpress.Count > 0) ?"ORDER BY "+this.SearchInfo.OrderExpress :"ORDER BY "+string.Join(",", this.SearchInfo.UniqueFieldCollection),
                this.SearchInfo.TableName,
                firstRow,
                lastRow,
                string.IsNullOrEmpty(this.SearchInfo.WhereExpress) ? "" : "WHERE " + this.SearchInfo.WhereExpress);
            return sb.ToString();
        }

        string format1 = @"SELECT {0} FROM 
(SELECT ROW_NUMBER() OVER ({1}) as  RowNumber,{0} FROM {2}
{5}
) temp
WHERE RowNumber BETWEEN {3} AND {4} ";
    }
}
