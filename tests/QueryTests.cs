/*
 * Checks page navigation on PageInfo and how OrderExpress, UniqueFieldCollection and SearchInfo
 * build the pieces of a query.
 */
using System.Collections.Generic;
using Wolf.Pager;
using Xunit;

namespace Wolf.Pager.Tests
{
    /// <summary>
    /// Jobs 16 and 17: page navigation and describing the query.
    /// </summary>
    public class QueryTests
    {
        [Fact]
        public void NextPageAndPrePageGiveThePageMovedToWithinTheBounds()
        {
            // Without a current page, the info starts at page 1; PageCount rounds up, so 25
            // records of 10 give 3 and 30 give exactly 3.
            PageInfo info = new PageInfo(25, 10);
            Assert.Equal(3, info.PageCount);
            Assert.Equal(3, new PageInfo(30, 10).PageCount);

            // Reading NextPage moves the current page and returns it, stopping at PageCount, so
            // these reads change state and their order matters.
            Assert.Equal(new[] { 2, 3, 3 }, new[] { info.NextPage, info.NextPage, info.NextPage });
            Assert.Equal(3, info.CurrentPage);
            Assert.False(info.HasNextPage);
            Assert.True(info.HasPrePage);

            // PrePage does the same downward and stops at 1.
            Assert.Equal(new[] { 2, 1, 1 }, new[] { info.PrePage, info.PrePage, info.PrePage });
            Assert.Equal(1, info.CurrentPage);
            Assert.False(info.HasPrePage);
            Assert.True(info.HasNextPage);
        }

        [Fact]
        public void OrderExpressAddsFieldsOrChangesTheDirectionOfOneItHolds()
        {
            OrderExpress order = new OrderExpress();
            Assert.Equal("", order.ToString());
            // Add returns the field's index. Adding Name again changes its direction in place and
            // returns its old index, so the count stays 2.
            Assert.Equal(0, order.Add("Name"));
            Assert.Equal(1, order.Add("ID", SortDirection.DESC));
            Assert.Equal(0, order.Add("Name", SortDirection.DESC));

            Assert.Equal(2, order.Count);
            Assert.Equal("Name DESC ,ID DESC ", order.ToString());
            // ToReverseString flips every direction; each item keeps a trailing space before the
            // comma.
            Assert.Equal("Name ASC ,ID ASC ", order.ToReverseString());
        }

        [Fact]
        public void UniqueFieldCollectionFindsByNameAndAddsIntByDefault()
        {
            UniqueFieldCollection keys = new UniqueFieldCollection();
            keys.Add("ID");
            keys.Add("Code", ColumnType.Varchar);

            // Lookup ignores case, a key added without a type is Int, Varchar prints with length
            // 200, and an unknown name gives null.
            Assert.Equal("Int", keys["id"].Type.ToString());
            Assert.Equal("Varchar(200)", keys["CODE"].Type.ToString());
            Assert.Null(keys["Name"]);
        }

        [Fact]
        public void SearchInfoTakesTheFieldsAsAStringOrAList()
        {
            SearchInfo search = new SearchInfo("Users", new UniqueField("ID"), new List<string> { "ID", "Name" });
            // The list is joined by commas; an empty list or an empty string gives *.
            Assert.Equal("ID,Name", search.QueryField);
            Assert.Equal(new List<string> { "ID", "Name" }, search.QueryFieldList);

            search.QueryFieldList = new List<string>();
            Assert.Equal("*", search.QueryField);
            Assert.Equal("*", new SearchInfo("Users", new UniqueField("ID"), "").QueryField);
        }
    }
}
