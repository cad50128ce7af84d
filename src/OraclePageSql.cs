/*
 * Builds an Oracle paging query from three nested SELECTs: the innermost filters and sorts, the
 * middle numbers the sorted rows with ROWNUM and keeps those up to lastRow, and the outer keeps
 * those from firstRow on.
 */
using System;
using System.Text;

namespace Wolf.Pager
{
    /// <summary>
    /// Oracle资料库
    /// </summary>
    public class OraclePageSql:PageSqlBase
    {

        public override string GetSql()
        {
            if (!(PageInfo != null && SearchInfo != null))
            {
                throw new ArgumentNullException("Page信息和Search信息不能为空!");
            }

            // Bounds are 1-based and inclusive, e.g. page 3 of size 10 keeps RN 21 through 30.
            int firstRow = this.PageInfo.PageSize * (this.PageInfo.CurrentPage - 1)+1;
            int lastRow = this.PageInfo.PageSize * this.PageInfo.CurrentPage ;
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat(format1,
                this.SearchInfo.QueryField,
                this.SearchInfo.TableName,
                firstRow,
                lastRow,
                string.IsNullOrEmpty(this.SearchInfo.WhereExpress) ? "" : "WHERE "+this.SearchInfo.WhereExpress,
                (this.SearchInfo.OrderExpress != null && this.SearchInfo.OrderExpress.Count > 0) ?"ORDER BY "+this.SearchInfo.OrderExpress :"" 
                );

            return sb.ToString();
        }

        /// <summary>
        /// ROWNUM is assigned before an ORDER BY at the same level, which is why the sort sits one
        /// query deeper than the numbering.
        /// </summary>
        string format1 = @"SELECT {0} FROM 
(
SELECT {0}, ROWNUM RN 
FROM (SELECT {0} FROM {1} {4} {5}) A 
WHERE ROWNUM <= {3}
)
WHERE RN >= {2}";


    }
}
