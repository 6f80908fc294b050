/*
 * Exercises value helpers. fun_normal.addsqlstr and db_fun.getcondition turn cell text into SQL
 * fragments, typechecklist fills myClass.NumList and DateList, and get_select_rowcount lists the
 * rows of a range. Only the last test needs a worksheet from Host.
 */
using System.Collections.Generic;
using Xunit;

namespace dalvinor.tests
{
    public class RuleTests : HostTest
    {
        [Fact]
        public void Sql_values_follow_the_column_type()
        {
            // Quotes are escaped with a backslash and every fragment ends in a comma. An empty int
            // becomes null, and text that is not a number or a date gives an error string instead
            // of SQL.
            Assert.Equal("'O\\'Neil',", fun_normal.addsqlstr("varchar", "O'Neil"));
            Assert.Equal("12.5,", fun_normal.addsqlstr("double", "12.5"));
            Assert.Equal("'2024-01-02 00:00:00',", fun_normal.addsqlstr("datetime", "2024-01-02"));
            Assert.Equal("null,", fun_normal.addsqlstr("int", ""));
            Assert.StartsWith("error", fun_normal.addsqlstr("int", "1;drop"));
            Assert.StartsWith("error", fun_normal.addsqlstr("date", "昨天"));
        }

        [Fact]
        public void Conditions_per_operator_and_refusal_of_a_wrong_value()
        {
            bool isok = true;
            Assert.Equal("='a\\'b'", db_fun.getcondition("等于", "varchar", "a'b", "", ref isok));
            Assert.Equal(" like '%a\\'b%'", db_fun.getcondition("包含", "varchar", "a'b", "", ref isok));
            Assert.Equal(">3", db_fun.getcondition("大于", "int", "3", "", ref isok));
            Assert.Equal("<'2024-01-02'", db_fun.getcondition("小于", "datetime", "2024-01-02", "", ref isok));
            Assert.True(isok);
            // A value that fails the number check returns the message text instead of a condition
            // and sets isok to false. The valid calls before it left isok true.
            Assert.Equal("筛选值应该为数字！", db_fun.getcondition("大于", "int", "3 or 1=1", "", ref isok));
            Assert.False(isok);
        }

        [Fact]
        public void Type_check_lists_leave_system_columns_out()
        {
            myClass.typemapping = new Dictionary<string, string> { { "uid", "int" }, { "数量", "int" }, { "日期", "datetime" }, { "创建时间", "datetime" }, { "规格", "varchar" } };
            myClass.NumList.Clear();
            myClass.DateList.Clear();
            // Columns whose third argument starts with s_ are left out. So NumList gets only 2 and
            // DateList only 3, and the varchar column goes into neither.
            fun_normal.typechecklist("uid", 1, "s_uid");
            fun_normal.typechecklist("数量", 2, "qty");
            fun_normal.typechecklist("日期", 3, "buy_date");
            fun_normal.typechecklist("创建时间", 4, "s_created_at");
            fun_normal.typechecklist("规格", 5, "spec");
            Assert.Equal(new[] { 2 }, myClass.NumList);
            Assert.Equal(new[] { 3 }, myClass.DateList);
        }

        [Fact]
        public void Selected_rows_are_listed_once_in_order()
        {
            // B3:D5 covers nine cells, yet each of rows 3, 4 and 5 appears once.
            Assert.Equal(new[] { 3, 4, 5 }, fun_normal.get_select_rowcount(Host.Sheet("行").Range["B3:D5"]));
        }
    }
}
