/*
 * Builds SQL Server paging SQL that skips earlier pages by excluding the first offset keys with
 * NOT IN and then takes the page's row count from the rest with TOP. Both queries sort only by the
 * first unique field, so other sort fields in OrderExpress are ignored.
 */
using System;
using System.Text;

namespace Wolf.Pager
{
    /// <summary>
    /// TOP Not In分页算法
    /// </summary>
    public class TOPNotInPageSql : PageSqlBase
    {

        /// <summary>
        /// 获得某些情况下的TOP NOT IN分页算法
        /// </summary>
        /// <returns></returns>
        public override string GetSql()
        {
            if (!(PageInfo != null && SearchInfo != null))
            {
                throw new ArgumentNullException("Page信息和Search信息不能为空!");
            }

            int offset = this.PageInfo.PageSize * (this.PageInfo.CurrentPage - 1);//索引不包含
            // For 25 records, PageSize 10 and page 3, offset is 20 and lastRow is min(30, 25) =
            // 25, so TOP 5 rows are returned; on page 1 offset is 0 and nothing is excluded.
            int lastRow = (this.PageInfo.PageSize * this.PageInfo.CurrentPage < this.PageInfo.RecordCount) ?
                this.PageInfo.PageSize * this.PageInfo.CurrentPage :
                this.PageInfo.RecordCount;
            string order = "";
            // The key's direction comes from OrderExpress when that field is listed there, and is
            // ASC otherwise.
            if (this.SearchInfo.OrderExpress == null || this.SearchInfo.OrderExpress[this.SearchInfo.UniqueFieldCollection[0].Name] == null)
            {
                order = new OrderField(this.SearchInfo.UniqueFieldCollection[0].Name).ToString();
            }
            else
            { 
                OrderField ofTmp=this.SearchInfo.OrderExpress[this.SearchInfo.UniqueFieldCollection[0].Name];
                order = ofTmp.ToString();
            }
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat(format1,
                lastRow - offset,
                this.SearchInfo.QueryField,
                this.SearchInfo.TableName,
                this.SearchInfo.UniqueFieldCollection[0].Name,
                offset,
                string.IsNullOrEmpty(this.SearchInfo.WhereExpress) ? "" : "WHERE " + this.SearchInfo.WhereExpress,
                order,
                string.IsNullOrEmpty(this.SearchInfo.WhereExpress) ? "" : "AND (" + this.SearchInfo.WhereExpress + ")"
                );
            return sb.ToString();
        }
        string format1 = @"SELECT TOP {0} {1} FROM {2} 
WHERE ({3} NOT IN (SELECT TOP {4} {3} FROM {2} 
{5}
ORDER BY {6}
))
{7}
ORDER BY {6}";

    }
}
