/*
 * Builds a SQL Server batch that copies the first unique field of every matching row, in the
 * requested order, into a table variable whose identity column numbers the rows from 1. It then
 * selects the full rows whose key falls in the page's RowNum range. SET NOCOUNT keeps the insert
 * from reporting row counts.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Wolf.Pager
{
    /// <summary>
    /// 临时表的方式获取多唯一主键的数据
    /// </summary>
    public class TableDeclarePageSql : PageSqlBase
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

            if (!(SearchInfo.UniqueFieldCollection != null && SearchInfo.UniqueFieldCollection[0] != null))
            {
                throw new ArgumentNullException("必须具有单一主键新式！");
            }

            // Bounds are 1-based and inclusive, so page 2 of size 10 keeps RowNum 11 to 20.
            int firstRow = this.PageInfo.PageSize * (this.PageInfo.CurrentPage - 1) + 1;
            int lastRow = this.PageInfo.PageSize * this.PageInfo.CurrentPage;
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat(format1,
                GetTempColumnDDL(this.SearchInfo.UniqueFieldCollection[0]),
                this.SearchInfo.QueryField,
                this.SearchInfo.TableName,
                firstRow,
                lastRow,
                string.IsNullOrEmpty(this.SearchInfo.WhereExpress) ? "" : "WHERE " + this.SearchInfo.WhereExpress,
                (this.SearchInfo.OrderExpress != null && this.SearchInfo.OrderExpress.Count > 0) ? "ORDER BY " + this.SearchInfo.OrderExpress : "",
                this.SearchInfo.UniqueFieldCollection[0].Name);
            return sb.ToString();
        }

        private string GetTempColumnDDL(UniqueField uniqueField)
        {
            StringBuilder sb = new StringBuilder();
            // Gives a column definition such as "id Int", using the text of the field's Type; the
            // leading comma is removed before returning, and a line break follows the definition.
            sb.AppendFormat(",{0} {1} ", uniqueField.Name, uniqueField.Type);
            sb.AppendLine();
            return sb.Remove(0, 1).ToString();
        }


        string format1 = @"
SET NOCOUNT ON
DECLARE @Temp Table 
(RowNum int identity(1,1) NOT NULL,
{0});
INSERT INTO @Temp({7})
SELECT {7} FROM {2}
{5} {6};

SELECT {1} FROM {2}
WHERE {7} IN
(SELECT {7} FROM @Temp 
WHERE RowNum BETWEEN {3} AND {4})
{6};
SET NOCOUNT OFF
";

    }
}
