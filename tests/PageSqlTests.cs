/*
 * Checks the exact SQL each pager writes, so any change to spacing, case or line breaks in a
 * template fails these tests. Most cases use the Users search with PageInfo(25, 10, 3): 25
 * records, 10 per page, page 3. For the row-number algorithms that is rows 21 to 30, and for most
 * TOP algorithms only the last 5 rows. The Sql helpers set SearchInfo and PageInfo on a pager
 * before calling GetSql, and every case follows that order.
 */
using System;
using Wolf.Pager;
using Xunit;

namespace Wolf.Pager.Tests
{
    /// <summary>
    /// Jobs 4 to 15: the SQL of one page, for each algorithm.
    /// </summary>
    public class PageSqlTests
    {
        /// <summary>
        /// Users keyed by ID, WHERE Age > 20, ordered by Name DESC when ordered is set.
        /// </summary>
        private static SearchInfo Users(bool ordered)
        {
            // ID is the single key; with no type given it is declared Int, as the table-variable
            // SQL below shows.
            SearchInfo search = new SearchInfo("Users", "ID");
            search.WhereExpress = "Age > 20";
            if (ordered)
            {
                search.OrderExpress = new OrderExpress();
                search.OrderExpress.Add("Name", SortDirection.DESC);
            }
            return search;
        }

        /// <summary>
        /// Table T keyed by A (Int) and B (NVarchar), with no where and no order.
        /// </summary>
        private static SearchInfo TwoKeys()
        {
            UniqueFieldCollection keys = new UniqueFieldCollection();
            keys.Add("A");
            keys.Add("B", ColumnType.NVarchar);
            // A takes the default Int type; B is NVarchar, which the table-variable test declares
            // as NVarchar(400).
            return new SearchInfo("T", keys);
        }

        private static string Sql(PageSqlBase pageSql, SearchInfo search, PageInfo page)
        {
            pageSql.SearchInfo = search;
            pageSql.PageInfo = page;
            return pageSql.GetSql();
        }

        private static string Sql(DataBaseType dataBase, SearchInfo search, PageInfo page)
        {
            return Sql(PageFactory.Instance.Create(dataBase), search, page);
        }

        [Fact]
        public void MySqlPageUsesLimit()
        {
            // Offset 20 is the (3 - 1) * 10 rows skipped, and 10 is the page size.
            Assert.Equal("SELECT * FROM Users  WHERE Age > 20 ORDER BY Name DESC  limit 20,10",
                Sql(DataBaseType.MySQL, Users(true), new PageInfo(25, 10, 3)));
        }

        [Fact]
        public void SqlServer2005PageUsesRowNumber()
        {
            // BETWEEN 21 AND 30 runs from 20 + 1 to 3 * 10; the upper bound is not cut to the 25
            // records.
            Assert.Equal("SELECT * FROM \n(SELECT ROW_NUMBER() OVER (ORDER BY Name DESC ) as  RowNumber,* FROM Users\n"
                + "WHERE Age > 20\n) temp\nWHERE RowNumber BETWEEN 21 AND 30 ",
                Sql(DataBaseType.SQLServerHightLevel, Users(true), new PageInfo(25, 10, 3)));
        }

        [Fact]
        public void OraclePageUsesRowNum()
        {
            // The inner query keeps ordered rows up to ROWNUM 30 and the outer one keeps RN from
            // 21, giving rows 21 to 30.
            Assert.Equal("SELECT * FROM \n(\nSELECT *, ROWNUM RN \n"
                + "FROM (SELECT * FROM Users WHERE Age > 20 ORDER BY Name DESC ) A \nWHERE ROWNUM <= 30\n)\nWHERE RN >= 21",
                Sql(DataBaseType.Oracel, Users(true), new PageInfo(25, 10, 3)));
        }

        [Fact]
        public void DB2PageUsesRowNumber()
        {
            // Same shape as the SQL Server 2005 text, with rownumber() in place of ROW_NUMBER().
            Assert.Equal("SELECT * FROM \n(SELECT rownumber() OVER (ORDER BY Name DESC ) as  RowNumber,* FROM Users\n"
                + "WHERE Age > 20\n) temp\nWHERE RowNumber BETWEEN 21 AND 30 ",
                Sql(DataBaseType.DB2, Users(true), new PageInfo(25, 10, 3)));
        }

        [Fact]
        public void SqlServer2000PageWithOneKeyAndNoOrderComparesWithMax()
        {
            SearchInfo search = Users(false);
            // With one key and no order, the page is the 10 rows whose ID is above the largest ID
            // among the first 20, in ascending ID order.
            string sql = "SELECT TOP 10 * FROM Users\r\nWHERE (Age > 20) AND  ID  >  (SELECT  MAX (ID) FROM \r\n"
                + "(SELECT TOP 20 ID FROM Users WHERE Age > 20 ORDER BY ID ASC ) AS temp ) \r\nORDER BY ID ASC ";
            Assert.Equal(sql, Sql(DataBaseType.SQLServerLowerLevel, search, new PageInfo(25, 10, 3)));
            // The extra call between two equal asserts checks that building the same page again
            // still gives identical text.
            Sql(DataBaseType.SQLServerLowerLevel, search, new PageInfo(25, 10, 3));
            Assert.Equal(sql, Sql(DataBaseType.SQLServerLowerLevel, search, new PageInfo(25, 10, 3)));
        }

        /// <summary>
        /// Lets a test see which algorithm SQLServerLowerLevelPageSql picks.
        /// </summary>
        private class Chooser : SQLServerLowerLevelPageSql
        {
            /// <summary>
            /// Sets the search and page 2, then returns what PageSqlChoise picks; the subclass
            /// exists only to reach that member.
            /// </summary>
            public PageSqlBase Choose(SearchInfo search)
            {
                this.SearchInfo = search;
                this.PageInfo = new PageInfo(25, 10, 2);
                return this.PageSqlChoise();
            }
        }

        [Fact]
        public void SqlServer2000PicksTheAlgorithmByKeysAndOrder()
        {
            // An order on the key alone, here written id in lower case, keeps TOPMAXPageSql, and
            // so does no order at all.
            SearchInfo orderedByKey = Users(false);
            orderedByKey.OrderExpress = new OrderExpress();
            orderedByKey.OrderExpress.Add("id", SortDirection.DESC);
            Assert.IsType<TOPMAXPageSql>(new Chooser().Choose(orderedByKey));
            Assert.IsType<TOPMAXPageSql>(new Chooser().Choose(Users(false)));
            // Ordering by Name, which is not the key, switches to TOPMutilpOrderPageSql; two keys
            // switch to TopMutilpKeyPageSql.
            Assert.IsType<TOPMutilpOrderPageSql>(new Chooser().Choose(Users(true)));
            Assert.IsType<TopMutilpKeyPageSql>(new Chooser().Choose(TwoKeys()));

            // A search built from the table name alone has no key, and the picker throws
            // ArgumentNullException both then and when the key collection is null.
            SearchInfo noKeys = new SearchInfo("Users");
            Assert.Throws<ArgumentNullException>(() => new Chooser().Choose(noKeys));
            noKeys.UniqueFieldCollection = null;
            Assert.Throws<ArgumentNullException>(() => new Chooser().Choose(noKeys));
            // Once an order is given, the missing key no longer throws and TopMutilpKeyPageSql is
            // picked.
            noKeys.OrderExpress = new OrderExpress();
            noKeys.OrderExpress.Add("Name");
            Assert.IsType<TopMutilpKeyPageSql>(new Chooser().Choose(noKeys));
        }

        [Fact]
        public void TopMaxPageIsAPlainTopFirstThenComparesWithMinWhenDescending()
        {
            // Page 1 needs no subquery, so it is a plain TOP of the page size.
            Assert.Equal("SELECT TOP 10 * FROM Users WHERE Age > 20 ORDER BY ID ASC",
                Sql(new TOPMAXPageSql(), Users(false), new PageInfo(25, 10, 1)));

            SearchInfo search = new SearchInfo("Users", "ID");
            search.OrderExpress = new OrderExpress();
            search.OrderExpress.Add("ID", SortDirection.DESC);
            // Descending on the key turns the test into ID below the MIN of the rows before the
            // page; with no where clause, a double space is left before ORDER BY.
            Assert.Equal("SELECT TOP 10 * FROM Users\r\nWHERE  ID  <  (SELECT  MIN (ID) FROM \r\n"
                + "(SELECT TOP 10 ID FROM Users  ORDER BY ID DESC ) AS temp ) \r\nORDER BY ID DESC ",
                Sql(new TOPMAXPageSql(), search, new PageInfo(25, 10, 2)));
        }

        /// <summary>
        /// Inner TOP is the end of the page cut to the record count, and outer TOP is the rows on
        /// the page: 25 records on page 3 give min(30, 25) = 25 and 25 - 20 = 5; page 2 gives 20
        /// and 10; 30 records on page 3 give 30 and 10.
        /// </summary>
        [Theory]
        [InlineData(25, 3, 5, 25)]
        [InlineData(25, 2, 10, 20)]
        [InlineData(30, 3, 10, 30)]
        public void TopMultipleOrderPageMovesTheKeyLastAndTakesTheRowsOfThePage(int records, int page, int rows, int top)
        {
            // The key ID is appended to the given order as ID ASC. The middle query reverses every
            // direction to take the last rows, and the outer query restores the order.
            Assert.Equal(string.Format("SELECT * FROM Users WHERE ID IN \n    ( SELECT TOP {0} ID FROM \n"
                + "        (SELECT TOP {1}  Name,ID FROM     \n           Users \n            WHERE Age > 20\n"
                + "            ORDER BY            \n                Name DESC ,ID ASC \n        ) as temp     \n"
                + "           ORDER BY \n            Name ASC ,ID DESC \n    ) \nORDER BY\n  Name DESC ,ID ASC  ", rows, top),
                Sql(new TOPMutilpOrderPageSql(), Users(true), new PageInfo(records, 10, page)));
        }

        [Fact]
        public void TopMultipleKeyPageOrdersByTheKeysWhenUnordered()
        {
            // With no order, both keys order the rows: TOP 25 ascending, the last 5 taken by
            // reversing, then those 5 put back in ascending order.
            Assert.Equal("SELECT TOP 5 * FROM \n(\nSELECT TOP 5 * FROM \n(\n         SELECT TOP 25 * FROM T\n         \n"
                + "         ORDER BY A ASC ,B ASC \n) as temp1 ORDER BY A DESC ,B DESC \n) as temp2 ORDER BY A ASC ,B ASC ",
                Sql(new TopMutilpKeyPageSql(), TwoKeys(), new PageInfo(25, 10, 3)));
        }

        [Fact]
        public void TopNotInPageSkipsTheRowsBefore()
        {
            // Skips the first 20 keys with NOT IN and takes 5, the rows left on page 3; the where
            // clause appears in both the subquery and the outer query.
            Assert.Equal("SELECT TOP 5 * FROM Users \nWHERE (ID NOT IN (SELECT TOP 20 ID FROM Users \nWHERE Age > 20\n"
                + "ORDER BY ID ASC\n))\nAND (Age > 20)\nORDER BY ID ASC",
                Sql(new TOPNotInPageSql(), Users(false), new PageInfo(25, 10, 3)));
        }

        [Fact]
        public void TopSimplePageStartsAtTheKeyInAnIdVariable()
        {
            // The TOP 21 assignment leaves @ID at the key of the 21st row, the first of page 3,
            // and the second query reads 10 rows from there, not cut to the 5 that are left. Line
            // breaks are normalised because this text mixes carriage-return pairs and bare
            // newlines.
            Assert.Equal("DECLARE @ID Int;\nSELECT TOP 21 @ID=ID FROM Users WHERE Age > 20  ORDER BY ID ASC;\n"
                + "SELECT TOP 10 * FROM Users WHERE ID>=@ID AND (Age > 20) ORDER BY ID ASC;",
                Sql(new TOPSimplePageSql(), Users(false), new PageInfo(25, 10, 3)).Replace("\r\n", "\n"));

            SearchInfo search = new SearchInfo("Users", "ID");
            search.OrderExpress = new OrderExpress();
            search.OrderExpress.Add("ID", SortDirection.DESC);
            // Ordering by the key descending turns the start test into ID<=@ID.
            Assert.EndsWith("WHERE ID<=@ID  ORDER BY ID DESC;", Sql(new TOPSimplePageSql(), search, new PageInfo(25, 10, 3)));
        }

        [Fact]
        public void TableDeclarePageNumbersTheKeyInATableVariable()
        {
            // Keys are inserted, in the requested order, into a table variable whose identity
            // column numbers them from 1. Rows whose keys are numbered 21 to 30 are then read in
            // the same order. NOCOUNT keeps the row-count messages of the insert out of the
            // output.
            Assert.Equal("\nSET NOCOUNT ON\nDECLARE @Temp Table \n(RowNum int identity(1,1) NOT NULL,\nID Int \n);\n"
                + "INSERT INTO @Temp(ID)\nSELECT ID FROM Users\nWHERE Age > 20 ORDER BY Name DESC ;\n\n"
                + "SELECT * FROM Users\nWHERE ID IN\n(SELECT ID FROM @Temp \nWHERE RowNum BETWEEN 21 AND 30)\n"
                + "ORDER BY Name DESC ;\nSET NOCOUNT OFF\n",
                Sql(new TableDeclarePageSql(), Users(true), new PageInfo(25, 10, 3)).Replace("\r\n", "\n"));
        }

        [Fact]
        public void TableMultipleKeyPageJoinsTheKeysByExists()
        {
            SearchInfo search = TwoKeys();
            search.WhereExpress = "A = 1 OR A = 2";
            // With two keys, rows are matched to the numbered keys by EXISTS on each key column.
            // The where clause is wrapped in parentheses so that its OR stays apart from the AND.
            Assert.Equal("\nSET NOCOUNT ON\nDECLARE @Temp Table \n(RowNum int identity(1,1) NOT NULL,\nA Int \n,B NVarchar(400) \n);\n"
                + "INSERT INTO @Temp(A,B)\nSELECT A,B FROM T\nWHERE A = 1 OR A = 2 ;\n\nSELECT * FROM T T1\nWHERE EXISTS(\nSELECT A,B FROM @Temp T2\n"
                + "WHERE RowNum BETWEEN 21 AND 30\n AND T1.A = T2.A  AND T1.B = T2.B \n)\n  AND (A = 1 OR A = 2) \n;\nSET NOCOUNT OFF\n",
                Sql(new TableMutilpKeyPageSql(), search, new PageInfo(25, 10, 3)).Replace("\r\n", "\n"));
        }

        [Theory]
        [InlineData(typeof(MySqlLimitPageSql))]
        [InlineData(typeof(MSSQL2005Row_NumberPageSql))]
        [InlineData(typeof(OraclePageSql))]
        [InlineData(typeof(DB2PageSql))]
        [InlineData(typeof(SQLServerLowerLevelPageSql))]
        [InlineData(typeof(TOPMAXPageSql))]
        [InlineData(typeof(TOPMutilpOrderPageSql))]
        [InlineData(typeof(TopMutilpKeyPageSql))]
        [InlineData(typeof(TOPNotInPageSql))]
        [InlineData(typeof(TOPSimplePageSql))]
        [InlineData(typeof(TableDeclarePageSql))]
        [InlineData(typeof(TableMutilpKeyPageSql))]
        public void GetSqlWithoutPageInfoOrSearchInfoThrows(Type type)
        {
            // Each listed type needs a public parameterless constructor.
            PageSqlBase pageSql = (PageSqlBase)Activator.CreateInstance(type);
            Assert.Throws<ArgumentNullException>(() => Sql(pageSql, Users(true), null));
            Assert.Throws<ArgumentNullException>(() => Sql(pageSql, null, new PageInfo(25, 10, 3)));
        }
    }
}
