using System.Collections.Generic;
using System.Linq;

namespace Wolf.Pager
{
    /// <summary>
    /// 搜索条件的必要信息,此对象为标识的搜索信息,额外的附加搜索条件需要派生使用
    /// 
    /// 排序语句:  
    /// MSSQL排序不重复记录 
    /// 根据ID,Age，UserName字段不重复排序 
    /// SELECT * FROM (SELECT ROW_NUMBER() OVER (order by 排序条件) as rowNum,* FROM YourTable) as temp WHERE rowNum BETWEEN 起始位置 AND 结束位置 
    ///  SELECT *  FROM  ( SELECT ROW_NUMBER() OVER (ORDER BY ID,Age,UserName) as rowNum,* FROM Users) AS T WHERE rowNum>10 
    /// 根据ID升序排序ASC可以不用指定降序DESC需要指定 
    /// SELECT *  FROM  ( SELECT ROW_NUMBER() OVER (ORDER BY ID) as rowNum,*  FROM Users ) AS T WHERE rowNum > 10 
    /// 下面根据UserName升序排序，Age降序排序，Sex升序排序，ID升序排序ASC不需要指定只有DESC需要指定 
    /// SELECT *  FROM  ( SELECT ROW_NUMBER() OVER (ORDER BY UserName,Age DESC,Sex,ID) as rowNum,*  FROM Users ) AS T WHERE rowNum > 10 
    /// </summary>
    public class SearchInfo
    {
        /// <summary>
        /// 使用默认即可
        /// </summary>
        public SearchInfo(string table)
            : this(table, new UniqueFieldCollection())
        {

        }
        public SearchInfo(string table, UniqueField unique)
            : this(table, unique, "*")
        {
        }

        /// <summary>
        /// 使用默认类型Int
        /// </summary>
        public SearchInfo
            (string table, string unique)
            : this(table, new UniqueField(unique, ColumnType.Int), "*")
        {
        }

        public SearchInfo(string table, UniqueFieldCollection unique)
            : this(table, unique, "*")
        {

        }

        /// <summary>
        /// Starts a fresh collection holding just this one field, so UniqueFieldCollection[0] is
        /// always that field.
        /// </summary>
        public SearchInfo(string table, UniqueField unique, string query)
        {
            this.UniqueFieldCollection = new UniqueFieldCollection();
            this.TableName = table;
            this.UniqueFieldCollection.Add(unique);
            // A null or empty query falls back to "*" so the SELECT list is never blank.
            this.QueryField = string.IsNullOrEmpty(query) ? "*" : query;
        }

        /// <summary>
        /// 这种情况下返回的是序列集合的索引为0的第一个对象的类型,前期的SQL语句不能实现复合主键的分页
        /// </summary>
        /// <param name="table"></param>
        /// <param name="unique"></param>
        /// <param name="query"></param>
        public SearchInfo(string table, UniqueFieldCollection unique, string query)
        {
            this.TableName = table;
            // Stores the given collection as it is; the pagers read its index 0, so it must not be
            // empty.
            this.UniqueFieldCollection = unique;
            this.QueryField = string.IsNullOrEmpty(query) ? "*" : query;
        }

        public SearchInfo(string table, UniqueField unique, List<string> query)
        {
            this.UniqueFieldCollection = new UniqueFieldCollection();
            this.TableName = table;
            this.UniqueFieldCollection.Add(unique);
            // Goes through the QueryFieldList setter, which joins the list into QueryField.
            this.QueryFieldList = query;
        }

        /// <summary>
        /// 表名
        /// </summary>
        public string TableName
        {
            get
            {
                return this.m_TableName;
            }
            set
            {
                this.m_TableName = value;
            }
        }

        /// <summary>
        /// 查询的唯一表表名,适用于Top-Max-Min主键分页
        /// </summary>
        public UniqueFieldCollection UniqueFieldCollection
        {
            // The pagers read only index 0 of this collection as the paging key.
            get
            {
                return this.m_UniqueField;
            }
            set
            {
                this.m_UniqueField = value;
            }
        }

        /// <summary>
        /// 要查询的字段,多个字段则使用','隔开,其中字段不能带有distinct关键词
        /// </summary>
        public string QueryField
        {
            get
            {
                return this.m_QueryField;
            }
            set
            {
                this.m_QueryField = value;
            }
        }

        /// <summary>
        /// Recomputed from QueryField on every read, so editing the returned list does not change
        /// the query; "Id,Name" yields ["Id", "Name"].
        /// </summary>
        public List<string> QueryFieldList
        {
            get
            {
                return this.QueryField.Split(',').Length < 1
                           ? null
                           : new List<string>(this.QueryField.Split(','));
            }
            set
            {
                // A null or empty list resets to "*"; ["Id", "Name"] becomes "Id,Name".
                this.QueryField = value == null || value.Count <= 0 ? "*" : string.Join(",", value.ToArray());
            }
        }

        /// <summary>
        /// 查询表达式,直接写SQL中的WHERE后面的查询语句
        /// </summary>
        public string WhereExpress
        {
            get
            {
                return this.m_WhereExpress;
            }
            set
            {
                this.m_WhereExpress = value;
            }
        }

        /// <summary>
        /// May be null; TOPMAXPageSql creates, appends to and reorders this object in place, so
        /// those changes stay on the SearchInfo.
        /// </summary>
        public OrderExpress OrderExpress
        {
            get { return this.m_OrderExpress; }
            set
            {
                this.m_OrderExpress = value;
            }
        }

        private string m_TableName;
        private UniqueFieldCollection m_UniqueField;
        private string m_QueryField;
        private string m_WhereExpress;
        private OrderExpress m_OrderExpress;
    }
}
