extern alias app;
using System.Windows.Forms;
using app::CopyPP;
using Xunit;
using static CopyPP.Tests.Harness;

namespace CopyPP.Tests
{
    public class ReloadTests
    {
        [Fact]
        public void ReloadLogsInAndReadsEveryListingPageIntoCopyitem()
        {
            StartWeb();
            Form1 main = NewProgram(
                "insert into copyitem (itemid,title,usernick,groupname) values ('old','旧宝贝','s0','旧分组')",
                "insert into imports (supplier_iid,supplier_shopid,supplier_shopname,groupname) values ('1001','s1','小店','女装')");

            Answering(() => Click(main, "reloadButton"));

            var rows = Rows("select itemid,usernick,groupname,length(imgname) from copyitem");
            Assert.Equal(3, rows.Count);
            Assert.All(rows, r => Assert.Equal("1001|s1|女装|32", r));
            Assert.Contains("page:2  j:1", Log(main));
            TreeView tree = Get<TreeView>(main, "categoryTree");
            Assert.Single(tree.Nodes);
            Assert.Equal("女装", tree.Nodes[0].Text);
            Assert.Equal(3, tree.Nodes[0].Nodes[0].Nodes.Count);
            Assert.Contains("雪纺半身裙", tree.Nodes[0].Nodes[0].Nodes[2].Text);
        }

        [Fact]
        public void ReloadLogsTheStageThatFailed()
        {
            StartWeb();
            Form1 main = NewProgram(
                "insert into imports (supplier_iid,supplier_shopid,supplier_shopname,groupname) values ('1009','s9','空店','女装')");

            Answering(() => Click(main, "reloadButton"));

            Assert.Contains("读取店铺宝贝:s9->", Log(main));
            Assert.Empty(Rows("select * from copyitem"));
        }
    }
}
