/*
 * Singleton that picks and creates the PageSqlBase implementation used to build paging SQL. The
 * parameterless Create reads appSettings: a DataBaseType name selects a built-in builder through
 * the virtual factory methods, and failing that an Assembly, optional NameSpace and Type name
 * select a class loaded by reflection. Reflected builders are cached under a lowercased key, and
 * each later request gets a fresh instance of the cached type. The returned builder still needs
 * SearchInfo and PageInfo set before GetSql is called.
 */
using System;
using System.Reflection;
using System.Collections;

namespace Wolf.Pager
{
    public class PageFactory
    {
        /// <summary>
        /// 实例化的字典列表
        /// </summary>
        private Hashtable instances;


        private PageFactory()
        {
            // The synchronized wrapper serializes writes to the cache when several threads create
            // builders.
            this.instances = Hashtable.Synchronized(new Hashtable());
        }

        /// <summary>
        /// 获得唯一的单例
        /// </summary>
        /// <returns></returns>
        private static readonly PageFactory pageFactory = new PageFactory();

        public static PageFactory Instance
        {
            get { return pageFactory; }
        }


        /// <summary>
        /// 创建实例化
        /// </summary>
        /// <returns></returns>
        public PageSqlBase Create()
        {
            try
            {
                string dataBase;
                DataBaseType dbt;
                // Any failure here, whether a missing key, an unknown enum name or an exception
                // from Create(dbt), is swallowed and the reflection settings are tried instead.
                try
                {
                    dataBase = System.Configuration.ConfigurationManager.AppSettings["DataBaseType"].ToString();
                    dbt = (DataBaseType)Enum.Parse(typeof(DataBaseType), dataBase, true);
                    return Create(dbt);
                }
                catch (Exception)
                {
                    //nothing to do
                }
                // A missing Assembly or Type key makes ToString throw NullReferenceException,
                // which the outer catch turns into InvalidOperationException; NameSpace falls back
                // to the assembly name.
                string assembly = System.Configuration.ConfigurationManager.AppSettings["Assembly"].ToString();
                string nameSpace = System.Configuration.ConfigurationManager.AppSettings["NameSpace"] ?? assembly;
                string type = System.Configuration.ConfigurationManager.AppSettings["Type"].ToString();
                if (string.IsNullOrEmpty(assembly) || string.IsNullOrEmpty(type))
                {
                    throw new InvalidOperationException("没有配置PageSql节");
                }
                return Create(assembly, nameSpace, type);
            }
            catch (NullReferenceException)
            {
                throw new InvalidOperationException("不存在相应配置PageSql节");
            }
        }

        public PageSqlBase Create(string dll, string type)
        {
            return Create(dll, dll, type);
        }

        public PageSqlBase Create(string dll, string name, string type)
        {
            // For example dll Foo, name Foo.Sql and type MyPager give the key
            // "foo$foo.sql.mypager", so cache lookups ignore case.
            string key = (dll + "$" + name + "." + type).ToLower();


            if (this.instances.ContainsKey(key) && this.instances[key] != null)
            {
                Type cachedType = this.instances[key].GetType();
                // A new object of the cached type is created on each call, so callers never share
                // the SearchInfo and PageInfo of the stored instance.
                return cachedType.Assembly.CreateInstance(cachedType.FullName, true) as PageSqlBase;
            }
            else
            {
                //加载Assembly
                Assembly assembly = Assembly.Load(dll);
                // The type is looked up ignoring case, and a missing type throws instead of
                // returning null.
                Type pageSqlType = assembly.GetType(name + "." + type,true,true);
                //确保所有的派生类中利用Assembly实例化都是这个类型的
                if (!pageSqlType.IsAbstract && !pageSqlType.IsInterface && typeof(PageSqlBase).IsAssignableFrom(pageSqlType))
                {
                    PageSqlBase pageSql = assembly.CreateInstance(pageSqlType.FullName) as PageSqlBase;
                    this.instances[key] = pageSql;
                    return pageSql;
                }
                else
                {
                    throw new ArgumentException("当前参数不合法");
                }
            }
        }

        public PageSqlBase Create(DataBaseType dataBase)
        {
            // Values not listed fall through to the TOP multi-order builder.
            switch (dataBase)
            {
                case DataBaseType.DB2:
                    return DB2Arithmetic();
                case DataBaseType.MySQL:
                    return MySqlArithmetic();
                case DataBaseType.Oracel:
                    return OracelArithmetic();
                case DataBaseType.SQLServerHightLevel:
                    return SQLServerHightLevelArithmetic();
                case DataBaseType.SQLServerLowerLevel:
                    return SQLServerLowerLevelArithmetic();
                default:
                    return DefaultArithmetic();
            }
        }

        protected virtual PageSqlBase DB2Arithmetic()
        {
            return new DB2PageSql();
        }

        protected virtual PageSqlBase MySqlArithmetic()
        {
            return new MySqlLimitPageSql();
        }

        protected virtual PageSqlBase OracelArithmetic()
        {
            return new OraclePageSql();
        }

        protected virtual PageSqlBase SQLServerHightLevelArithmetic()
        {
            return new MSSQL2005Row_NumberPageSql();
        }

        protected virtual PageSqlBase SQLServerLowerLevelArithmetic()
        {
            return new SQLServerLowerLevelPageSql();
        }

        protected virtual PageSqlBase DefaultArithmetic()
        {
            return new TOPMutilpOrderPageSql();
        }
    }
}
