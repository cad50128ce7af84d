/*
 * Checks the three ways PageFactory.Instance.Create picks a pager: from appSettings with no
 * argument, from a DataBaseType value, and from an assembly and type name. SetAppSettings rewrites
 * the test host's configuration file before each configuration test, so those tests share that
 * file and depend on running one at a time.
 */
using System;
using System.Configuration;
using Wolf.Pager;
using Xunit;

namespace Wolf.Pager.Tests
{
    /// <summary>
    /// Jobs 1 to 3: getting an algorithm from PageFactory.Instance.
    /// The configuration tests write testhost.dll.config, which dotnet test reads, and so stay in this one class.
    /// </summary>
    public class PageFactoryTests
    {
        private static void SetAppSettings(params string[] pairs)
        {
            Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            // Clearing first drops the keys of an earlier call, so the second half of the first
            // test sees only Assembly and Type and not the DataBaseType set just before.
            config.AppSettings.Settings.Clear();
            // Arguments are read as key, value pairs, so an even count is expected.
            for (int i = 0; i < pairs.Length; i += 2)
            {
                config.AppSettings.Settings.Add(pairs[i], pairs[i + 1]);
            }
            config.Save();
            // Save only writes the file; refreshing the cached section lets the next
            // ConfigurationManager read see the new values.
            ConfigurationManager.RefreshSection("appSettings");
        }

        [Fact]
        public void CreateReadsDataBaseTypeInAnyCaseElseTheTypeByReflection()
        {
            // The value is lower case and matches the Oracel member only because case is ignored.
            SetAppSettings("DataBaseType", "oracel");
            Assert.IsType<OraclePageSql>(PageFactory.Instance.Create());

            // With no DataBaseType key, Create falls back to loading the named type from the named
            // assembly.
            SetAppSettings("Assembly", "Wolf.Pager", "Type", "TableDeclarePageSql");
            Assert.IsType<TableDeclarePageSql>(PageFactory.Instance.Create());
        }

        [Fact]
        public void CreateWithoutConfigurationThrowsInvalidOperation()
        {
            SetAppSettings();
            Assert.Throws<InvalidOperationException>(() => PageFactory.Instance.Create());
        }

        [Theory]
        [InlineData(DataBaseType.SQLServerLowerLevel, typeof(SQLServerLowerLevelPageSql))]
        [InlineData(DataBaseType.SQLServerHightLevel, typeof(MSSQL2005Row_NumberPageSql))]
        [InlineData(DataBaseType.Oracel, typeof(OraclePageSql))]
        [InlineData(DataBaseType.DB2, typeof(DB2PageSql))]
        [InlineData(DataBaseType.MySQL, typeof(MySqlLimitPageSql))]
        public void CreateByDataBaseTypeGivesItsAlgorithm(DataBaseType dataBase, Type expected)
        {
            Assert.IsType(expected, PageFactory.Instance.Create(dataBase));
        }

        [Fact]
        public void CreateByTypeNameTakesTheNameInAnyCaseAndGivesANewInstanceEachCall()
        {
            PageSqlBase first = PageFactory.Instance.Create("Wolf.Pager", "mysqllimitpagesql");
            // The three-string form, given Wolf.Pager twice and the name in upper case, resolves
            // the same type; NotSame below shows each call builds a new object.
            PageSqlBase second = PageFactory.Instance.Create("Wolf.Pager", "Wolf.Pager", "MYSQLLIMITPAGESQL");
            Assert.IsType<MySqlLimitPageSql>(first);
            Assert.IsType<MySqlLimitPageSql>(second);
            Assert.NotSame(first, second);
        }

        [Fact]
        public void CreateByTypeNameRefusesATypeThatIsNoPageSqlBase()
        {
            // PageInfo is found in the assembly but does not derive from PageSqlBase, and that
            // gives ArgumentException.
            Assert.Throws<ArgumentException>(() => PageFactory.Instance.Create("Wolf.Pager", "PageInfo"));
        }
    }
}
