/*
 * Represents one sort column with its direction and formats it as an ORDER BY term. Any direction
 * other than DESC is written as ASC, and the reverse forms write DESC for it, so forward and
 * reverse output always differ.
 */
using System;

namespace Wolf.Pager
{
    /// <summary>
    /// 排序字段类
    /// </summary>
    [Serializable]
    public class OrderField
    {
        private string field;
        private SortDirection sortDirection;
        public OrderField(string field, SortDirection sd)
        {
            this.Filed = field;
            this.SortDirection = sd;
        }

        public OrderField(string field)
            : this(field, SortDirection.ASC)
        { }

        public string Filed
        {
            get { return this.field; }
            set { this.field = value; }
        }

        public SortDirection SortDirection
        {
            get { return sortDirection; }
            set { sortDirection = value; }
        }

        public override string ToString()
        {
            return string.Format("{0} {1}", this.Filed, SortDirection.DESC == this.SortDirection ? "DESC" : "ASC");
        }

        public static string SortDirectionString(SortDirection sd)
        {
            return SortDirection.DESC == sd ? "DESC" : "ASC";
        }

        public static string SortDirectionReverseString(SortDirection sd) 
        {
            return SortDirection.DESC == sd ? "ASC" : "DESC";
        }

        



        public string ToReverseString()
        {
            // Used by the TOP-based builders to walk the same order backwards, e.g. "id DESC"
            // becomes "id ASC".
            return string.Format("{0} {1}", this.Filed, SortDirection.DESC == this.SortDirection ? "ASC" : "DESC");
        }
    }
}
