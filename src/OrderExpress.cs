/*
 * Holds the ordered list of sort fields for a query and renders it as the body of an ORDER BY
 * clause, either as given or with every direction flipped. Adding a field by name that is already
 * present changes its direction in place instead of adding a second entry, so the field keeps its
 * first position.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Wolf.Pager
{
    /// <summary>
    /// 排序表达式类
    /// </summary>
    public class OrderExpress : List<OrderField>
    {
        /// <summary>
        /// 将排序字段通过相应的逗号拼接成SQL语句
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Each field is followed by " ," and removing the last character drops the final
            // comma, so id ASC and name DESC give "id ASC ,name DESC " with a trailing space.
            if (this.Count < 1) return "";

            StringBuilder sb = new StringBuilder();
            foreach (OrderField of in this)
            {
                sb.Append(of.ToString() + " ,");
            }
            return sb.Remove(sb.Length - 1, 1).ToString();
        }


        /// <summary>
        /// 将排序字段通过反序的逗号拼接成SQL语句
        /// </summary>
        /// <returns></returns>
        public string ToReverseString()
        {
            if (this.Count < 1) return "";
            StringBuilder sb = new StringBuilder();
            foreach (OrderField of in this)
            {
                sb.Append(of.ToReverseString() + " ,");
            }
            return sb.Remove(sb.Length - 1, 1).ToString();

        }

        /// <summary>
        /// 添加排序字段
        /// </summary>
        /// <param name="field">字段名</param>
        /// <returns>当前排序字段所在列表索引</returns>
        public int Add(string field)
        {
            return Add(field, SortDirection.ASC);
        }

        /// <summary>
        /// 添加排序字段
        /// </summary>
        /// <param name="field">字段名</param>
        /// <param name="sd">排序方向</param>
        /// <returns></returns>
        public int Add(string field, SortDirection sd)
        {
            if (this[field] != null)//目前索引不支持直接定义索引，当修改已经存在的排序字段时，不需要对排序索引进行修改
            {
                this[field].SortDirection = sd;
                return this.IndexOf(this[field]);
            }
            OrderField ofTmp = new OrderField(field, sd);
            base.Add(ofTmp);

            //添加完记录项后返回当前键值
            return this.IndexOf(ofTmp);
        }

        /// <summary>
        /// 当前查询字段存在时的索引返回
        /// </summary>
        /// <param name="field"></param>
        /// <returns></returns>
        public OrderField this[string field]
        {
            get
            {
                foreach (OrderField of in this)
                {
                    // Matching is case-sensitive, unlike the lookup in UniqueFieldCollection, so
                    // "ID" and "id" count as different fields; null means the field is not listed.
                    if (of.Filed.Equals(field)) return of;
                }
                return null;
            }
        }
    }
}
