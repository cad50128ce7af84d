/*
 * Holds the paging state (total records, page size and 1-based current page) and derives the page
 * count and neighbouring pages from it. NextPage and PrePage are getters that also move
 * CurrentPage, so reading them changes the object.
 */
using System;

namespace Wolf.Pager
{
    [Serializable]
    public class PageInfo
    {
        /// <summary>
        /// 算法正确的原因在于PageCount可能总是大于（RecordCount/PageSize）的，不可能小于，仅仅用于在余不尽的时候增加页码数量
        /// </summary>
        public int PageCount
        {
            get
            {
                // Ceiling division: 25 records with PageSize 10 give 25/10+1 = 3 pages, and 20
                // records give 2. A PageSize of 0 throws DivideByZeroException, and 0 records give
                // 0 pages.
                if (RecordCount % PageSize == 0)
                {
                    return RecordCount / PageSize;
                }
                else
                {
                    return RecordCount / PageSize + 1;
                }
            }
        }


        public PageInfo(int rcount, int pagesize)
            : this(rcount, pagesize, 1)
        { }

        public PageInfo(int rcount, int pagesize,int currentpage)
        {
            RecordCount = rcount;
            PageSize = pagesize;
            CurrentPage = currentpage;
        }


        #region 令属性尽量减少

        private int recordCount;

        /// <summary>
        /// 记录数量
        /// </summary>
        public int RecordCount
        {
            get { return recordCount; }
            set { recordCount = value; }
        }

        private int currentPage;

        /// <summary>
        /// 当前页数
        /// </summary>
        public int CurrentPage
        {
            get { return currentPage; }
            set { currentPage = value; }
        }

        private int pageSize;

        /// <summary>
        /// 每页显示的条数
        /// </summary>
        public int PageSize
        {
            get { return pageSize; }
            set { pageSize = value; }
        }
        #endregion

        /// <summary>
        /// 是否需要将当前页数至为下一页
        /// </summary>
        /// <returns></returns>
        public int NextPage
        {
            // Reading advances CurrentPage by one unless it is already at or past PageCount, e.g.
            // page 2 of 3 becomes 3; on the last page it returns PageCount and leaves CurrentPage
            // as is.
            get { return (CurrentPage < PageCount) ? ++CurrentPage : PageCount; }
        }

        /// <summary>
        /// 是否向前一页
        /// </summary>
        /// <returns></returns>
        public int PrePage
        {
            // Reading steps CurrentPage back by one while it is above 1; otherwise it returns 1
            // without changing CurrentPage.
            get { return (CurrentPage > 1) ? --CurrentPage : 1; }
        }

        /// <summary>
        /// 是否具有下一页
        /// </summary>
        public bool HasNextPage
        {
            get
            {
                return (CurrentPage < PageCount);
            }
        }

        /// <summary>
        /// 是否具有前一页
        /// </summary>
        public bool HasPrePage
        {
            get
            {
                return (CurrentPage > 1);
            }
        }

    }
}
