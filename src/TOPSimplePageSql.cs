/*
 * Builds a three-statement SQL Server batch for paging. It declares @ID with the first unique
 * field's type, sets @ID by reading the first offset+1 keys in sort order, then selects one page
 * of rows whose key is at or past @ID. Sorting uses only the order entry for the first unique
 * field.
 */
using System;
using System.Linq;
using System.Text;

namespace Wolf.Pager
{
    /// <summary>
    /// 该分页的排序字段必须包含索引!<para>
    /// 如果主键是ID、Code、Num等显示度高的数据类型必须必须首先使用主键进行排序
    /// 该语句只支持表名的查询,如果需要视图则查询视图是否包含了唯一字段!
    /// </para>
    /// </summary>
    public class TOPSimplePageSql
    : PageSqlBase
    {

        //-----------与SQL2005分页版本一致的SQL2000的查询-------SQL2000------- 
        string format1= "SELECT TOP {0} @ID={1} FROM {2} {3}  {4}";
        string format2= "SELECT TOP {0} {1} FROM {2} WHERE {3}{6}@ID {4} {5}";
        string format3="DECLARE @ID {0}";

        public override string GetSql()
        {
            if (this.PageInfo == null || this.SearchInfo == null)
            {
                throw new ArgumentNullException("Page信息和Search信息不能为空!");
            }
            StringBuilder sb = new StringBuilder();
            string where = string.IsNullOrEmpty(this.SearchInfo.WhereExpress) ? "" : "WHERE " + this.SearchInfo.WhereExpress;
            // Falls back to ascending on the first unique field when there are no order fields at
            // all or none for that field.
            string order = this.SearchInfo.OrderExpress == null || this.SearchInfo.OrderExpress.Count < 1
                               ? "ORDER BY " + this.SearchInfo.UniqueFieldCollection[0].Name + " ASC"
                               : "ORDER BY " +
                                 (this.SearchInfo.OrderExpress[this.SearchInfo.UniqueFieldCollection[0].Name] == null
                                      ? this.SearchInfo.UniqueFieldCollection[0].Name + " ASC"
                                      : this.SearchInfo.OrderExpress[this.SearchInfo.UniqueFieldCollection[0].Name].
                                            ToString());

            sb.AppendFormat(this.format3, this.SearchInfo.UniqueFieldCollection[0].Type);
            sb.Append(";");
            sb.AppendLine();

            // PageSize 10 and CurrentPage 3 read TOP 21 keys, so @ID ends on the 21st key, which
            // is the first row of page 3.
            sb.AppendFormat(this.format1, this.PageInfo.PageSize * (this.PageInfo.CurrentPage - 1) + 1,
                            this.SearchInfo.UniqueFieldCollection[0].Name, this.SearchInfo.TableName, where, order);

            sb.Append(";");
            sb.AppendLine();

            sb.AppendFormat(this.format2, this.PageInfo.PageSize,
                this.SearchInfo.QueryField, this.SearchInfo.TableName,
                this.SearchInfo.UniqueFieldCollection[0].Name,
                string.IsNullOrEmpty(where) ? "" : "AND (" + this.SearchInfo.WhereExpress + ")", order,
                order.EndsWith(" DESC") ? "<=" : ">=");

            return sb.Append(";").ToString();
        }

    }
}
