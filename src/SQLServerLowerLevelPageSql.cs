/*
 * Builds paging SQL for SQL Server versions before 2005 by choosing another builder from the
 * unique fields and sort order in SearchInfo, giving it the same SearchInfo and PageInfo, and
 * returning that builder's SQL. Subclasses can override PageSqlChoise to change the choice.
 */
using System;

namespace Wolf.Pager
{
    /// <summary>
    /// SQlServer2005以下的数据库分页方案列表
    /// </summary>
    public class SQLServerLowerLevelPageSql:PageSqlBase
    {

        public override string GetSql()
        {
            if (!(PageInfo != null && SearchInfo != null))
            {
                throw new ArgumentNullException("Page信息和Search信息不能为空!");
            }
            // The chosen builder may change SearchInfo.OrderExpress, and because it holds the same
            // SearchInfo object the caller sees that change.
            return this.PageSqlChoise().GetSql();
        }


        /// <summary>
        /// 某些情况下需要采用其他的分页方案
        /// </summary>
        /// <returns></returns>
        protected virtual PageSqlBase PageSqlChoise()
        { 
            //不存在唯一主键的的情况下采用TOP not in方法只存在在索引数据库存，目前采用前多关键字段排序的方法
            if (this.SearchInfo.UniqueFieldCollection != null && this.SearchInfo.UniqueFieldCollection.Count > 0)
            {
                //存在一个关键字段时的处理情况
                if (this.SearchInfo.UniqueFieldCollection.Count == 1)
                {
                    //当排序语句存在，并且排序语句是唯一主键排序语句时
                    if (this.SearchInfo.OrderExpress != null)
                    {
                        //首先查看以下排序语句的数量和内容
                        if (this.SearchInfo.OrderExpress.Count == 1 && this.SearchInfo.OrderExpress[0].Filed.ToLower().Equals(this.SearchInfo.UniqueFieldCollection[0].Name.ToLower()))
                        {
                            // Reached when there is one unique field and the only sort field has
                            // the same name, compared ignoring case; the TOPMAX builder handles
                            // both this case and a null OrderExpress.
                            return InitPageSql(new TOPMAXPageSql());
                        }
                        else
                        {
                            // An OrderExpress with a different field, more than one field, or no
                            // fields at all lands here.
                            return InitPageSql(new TOPMutilpOrderPageSql());
                        }
                    }
                    else
                    {
                        //使用最大的方法获取当前页的数据
                        return InitPageSql(new TOPMAXPageSql());
                    }
                }
                else//多唯一主键的方式分页
                {
                    return InitPageSql(new TopMutilpKeyPageSql());
                }
            }
            else
            {
                //当没有唯一主键存在而判断是否存在排序字段
                if (this.SearchInfo.OrderExpress != null && this.SearchInfo.OrderExpress.Count>0)
                {
                    // With no unique fields, the sort fields alone have to identify the page's
                    // rows.
                    return InitPageSql(new TopMutilpKeyPageSql());
                }
                else
                {
                    // Without unique fields or sort fields there is nothing to order by, so no
                    // builder is chosen.
                    throw new ArgumentNullException("Page信息和Search信息不能为空!");
                }
            }
        }

        /// <summary>
        /// 初始化Page Sql的方式
        /// </summary>
        /// <param name="psb"></param>
        /// <returns></returns>
        private PageSqlBase InitPageSql(PageSqlBase psb)
        {
            psb.SearchInfo = this.SearchInfo;
            psb.PageInfo = this.PageInfo;
            return psb;
        }

    }
}
