/*
 * Builds SQL Server 2000 style paging text that skips earlier pages by comparing against the MAX
 * or MIN of the first unique field's earlier keys, not a row number. GetSql first rewrites
 * SearchInfo.OrderExpress in place so that this field is handled, then returns a plain TOP query
 * for page 1 or a nested MAX/MIN query for later pages. Only the order entry at index 0 reaches
 * the SQL.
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
    public class TOPMAXPageSql:PageSqlBase
    {
        //----------------最大、最小ID分页-------SQL2000------- 
        string format1="SELECT TOP {0} {1} FROM {2}\r\n"+
            "WHERE {6} {3} {8} (SELECT {9}({3}) FROM \r\n"+
            "(SELECT TOP {4} {3} FROM {2} {7} {5} ) AS temp ) \r\n"
            + "{5} ";

        public override string GetSql()
        {
            int offset;
            if (this.PageInfo == null || this.SearchInfo == null)
            {
                throw new ArgumentNullException("Page信息和Search信息不能为空!");
            }
            // A null lookup by the first unique field's name means that field is not among the
            // order fields, so it is added, after creating OrderExpress if needed; this changes
            // the caller's SearchInfo.
            if (this.SearchInfo.OrderExpress == null ||
                this.SearchInfo.OrderExpress.Count < 1 ||
                this.SearchInfo.OrderExpress[this.SearchInfo.UniqueFieldCollection[0].Name] == null)
            {
                if (this.SearchInfo.OrderExpress == null)
                {
                    this.SearchInfo.OrderExpress = new OrderExpress();
                }
                //构造排序条件
                this.SearchInfo.OrderExpress.Add(this.SearchInfo.UniqueFieldCollection[0].Name);
            }
            else
            {
                //如果存在排序字段,那么将该排序放到首位,使用首个表达式进行排序和比较
                OrderField ofTmp = this.SearchInfo.OrderExpress[this.SearchInfo.UniqueFieldCollection[0].Name];
                // Moving the found entry to index 0 keeps its sort direction, which later chooses
                // > with MAX or < with MIN.
                this.SearchInfo.OrderExpress.Remove(ofTmp);
                this.SearchInfo.OrderExpress.Insert(0, ofTmp);
            }

            // The offset is used only for pages after the first, as the TOP count of the inner key
            // query.
            offset = this.PageInfo.PageSize * (this.PageInfo.CurrentPage - 1);

            //第一页
            if (this.PageInfo.CurrentPage == 1)
            {
                return string.Format(this.format2, this.PageInfo.PageSize, this.SearchInfo.QueryField,
                    this.SearchInfo.TableName,
                    this.SearchInfo.OrderExpress[0] == null ? "" : "ORDER BY " + this.SearchInfo.OrderExpress[0],
                    string.IsNullOrEmpty(this.SearchInfo.WhereExpress) ? "" : "WHERE " + this.SearchInfo.WhereExpress);
            }
            else
            {
                StringBuilder sb = new StringBuilder();
                // With PageSize 10, CurrentPage 3 and ID ascending, this gives TOP 10 rows WHERE
                // ID > (SELECT MAX(ID) FROM (SELECT TOP 20 ID FROM ... ORDER BY ID)). That returns
                // the rows after the 20th key, with the filter applied both inside and outside.
                sb.AppendFormat(this.format1,
                    this.PageInfo.PageSize, this.SearchInfo.QueryField, this.SearchInfo.TableName,
                    this.SearchInfo.UniqueFieldCollection[0].Name,
                    offset,
                    this.SearchInfo.OrderExpress[0] == null ? "" : "ORDER BY " + this.SearchInfo.OrderExpress[0],
                    string.IsNullOrEmpty(this.SearchInfo.WhereExpress)
                        ? ""
                        : "(" + this.SearchInfo.WhereExpress + ") AND ",
                    string.IsNullOrEmpty(this.SearchInfo.WhereExpress)
                        ? ""
                        : "WHERE " + this.SearchInfo.WhereExpress,
                    this.SearchInfo.OrderExpress[0].SortDirection == SortDirection.ASC ? " > " : " < ",
                    this.SearchInfo.OrderExpress[0].SortDirection == SortDirection.ASC ? " MAX " : " MIN ");

                return sb.ToString();
            }
        }

        //获取一页数据
        string format2 = "SELECT TOP {0} {1} FROM {2} {4} {3}";
    }
}
