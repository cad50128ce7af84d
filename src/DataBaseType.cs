namespace Wolf.Pager
{
    /// <summary>
    /// Selects the database dialect; the summaries mark Oracel and DB2 as not yet supported.
    /// </summary>
    public enum DataBaseType
    {
        /// <summary>
        /// SQL Server 2000
        /// </summary>
        SQLServerLowerLevel,
        SQLServerHightLevel,
        /// <summary>
        /// 暂时不支持
        /// </summary>
        Oracel,
        /// <summary>
        /// 暂时不支持
        /// </summary>
        DB2,
        /// <summary>
        /// 通用SQL
        /// </summary>
        MySQL
    }
}
