/*
 * Checks what the static Host setup left behind: the ribbon load's messages, the config file and
 * the settings read from it, and the ribbon's tab layout. The second test breaks one setting,
 * reloads, and then restores the file.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace dalvinor.tests
{
    public class StartTests : HostTest
    {
        [Fact]
        public void Host_loads_the_ribbon_and_its_load_reads_the_settings()
        {
            Assert.Empty(Host.LoadMessages);
            Assert.True(File.Exists(user.configPath));
            Assert.Equal("demo", myClass.userInfo.dbName);
            Assert.True(myClass.userInfo.up_invoice);
            Assert.Equal("", myClass.userInfo.publickey2);

            var tab = Host.Ribbon.Tabs.Single();
            Assert.Equal("dravaza", tab.Label);
            Assert.Equal(new[] { "发票管理:发票识别,发票查询", "云数据库:下载数据,上传数据,修改数据,删除数据", "常用工具:工作表导航,建立目录表,粘贴为表格,正则提取,聚光灯", "系统管理:用户登录,数据库管理,审批流管理" },
                tab.Groups.Select(g => g.Label + ":" + string.Join(",", g.Items.Select(i => i.Label))));
        }

        [Fact]
        public void Load_reports_a_setting_that_is_not_true_or_false()
        {
            string saved = File.ReadAllText(user.configPath);
            try
            {
                // A boolean setting given "yes" makes the reload show one message containing
                // FormatException.
                user.setConfig("addColor", "yes");
                var messages = Host.Answer(() => Host.Ribbon.RaiseLoad());
                Assert.Contains("FormatException", Assert.Single(messages));
                Assert.False(myClass.userInfo.isadmin);
            }
            finally
            {
                // Restores the file and loads again, because every later test shares this one Host
                // and its settings.
                File.WriteAllText(user.configPath, saved);
                Host.Ribbon.RaiseLoad();
            }
        }
    }
}
