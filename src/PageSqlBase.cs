/*
 * Base for every paging SQL builder: callers set SearchInfo and PageInfo and then call GetSql,
 * which each subclass implements by reading both and returning a complete SQL string. Each shown
 * subclass throws ArgumentNullException when either one is unset.
 */
namespace Wolf.Pager
{
    /// <summary>
    /// Sql分页基础类
    /// </summary>
    public abstract class PageSqlBase
    {
        private SearchInfo searchInfo;

        /// <summary>
        /// 搜索查询条件类
        /// </summary>
        public SearchInfo SearchInfo
        {
            get { return searchInfo; }
            set { searchInfo = value; }
        }

        private PageInfo pageInfo;

        /// <summary>
        /// 分页信息类
        /// </summary>
        public PageInfo PageInfo
        {
            get { return pageInfo; }
            set { pageInfo = value; }
        }

        /// <summary>
        /// 创建具体的分页查询语句
        /// </summary>
        /// <returns></returns>
        public abstract string GetSql();
    }
}
