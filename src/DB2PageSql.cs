/*
 * Builds a DB2 paging query and defines the unique-key descriptors that the SQL builders read from
 * SearchInfo. DB2PageSql turns PageInfo into a 1-based inclusive row range and fills a template
 * that numbers rows with rownumber() and keeps those in the range. UniqueField pairs a column name
 * with a ColumnType, and UniqueFieldCollection is a list of them that can be searched by name.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Wolf.Pager
{

    /// <summary>
    /// 支持DB2的limit方法的算法
    /// </summary>
    public class DB2PageSql:PageSqlBase
    {
        public  override string GetSql()
        {
            if (!(PageInfo != null && SearchInfo != null))
            {
                throw new ArgumentNullException("Page信息和Search信息不能为空!");
            }
            // Rows are numbered from 1 and both bounds are inclusive, so page 2 with PageSize 10
            // gives firstRow 11 and lastRow 20. lastRow is not capped by RecordCount; on the last
            // page BETWEEN just finds fewer rows.
            int firstRow = this.PageInfo.PageSize * (this.PageInfo.CurrentPage - 1) + 1;
            int lastRow = this.PageInfo.PageSize * this.PageInfo.CurrentPage;
            StringBuilder sb = new StringBuilder();
            // When OrderExpress is null or empty the OVER clause is left empty, so the numbering
            // follows no stated order.
            sb.AppendFormat(format1,
                this.SearchInfo.QueryField,
                (this.SearchInfo.OrderExpress != null && this.SearchInfo.OrderExpress.Count > 0) ? "ORDER BY " + this.SearchInfo.OrderExpress:"" ,
                this.SearchInfo.TableName,
                firstRow,
                lastRow,
                string.IsNullOrEmpty(this.SearchInfo.WhereExpress)? "" : "WHERE "+this.SearchInfo.WhereExpress);
            return sb.ToString();
        }
        /// <summary>
        /// {5} puts the WHERE clause inside the numbered subquery, so row numbers count only the
        /// matching rows.
        /// </summary>
        string format1 = @"SELECT {0} FROM 
(SELECT rownumber() OVER ({1}) as  RowNumber,{0} FROM {2}
{5}
) temp
WHERE RowNumber BETWEEN {3} AND {4} ";
    }

    /// <summary>
    /// 唯一字段的枚举
    /// </summary>
    public class UniqueField
    {
        private string name;
        private ColumnType type;
        public UniqueField(string name, ColumnType type)
        {
            this.name = name;
            this.type = type;
        }
        /// <summary>
        /// Without a type the column is taken as ColumnType.Int.
        /// </summary>
        public UniqueField(string name):this(name,ColumnType.Int)
        { 
        }

        public string Name
        {
            get {return name;}
        }
        public ColumnType Type
        {
            get { return type; }
        }

        /// <summary>
        /// Returning the bare name lets string.Join turn a collection of unique fields into a
        /// column list.
        /// </summary>
        public override string ToString()
        {
            return name;
        }        
    }

    /// <summary>
    /// 唯一字段的列表
    /// </summary>
    public class UniqueFieldCollection : List<UniqueField>
    {
        /// <summary>
        /// 根据名字来查找索引器
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public UniqueField this[string name]
        {
            get
            {
                foreach (UniqueField uf in this)
                {
                    // Names match ignoring case; with duplicates the first entry wins, and null is
                    // returned when none matches.
                    if (string.Compare(uf.Name, name, true) == 0)
                    {
                        return uf;
                    }
                }
                return default(UniqueField);
            }
        }

        public void Add(string name, ColumnType type)
        {
            base.Add(new UniqueField(name, type));
        }

        public void Add(string name)
        {
            Add(name, ColumnType.Int);         
        }
    }
}
