/*
 * Exercises the reload button, which rebuilds copyitem from the listing pages of each shop in
 * imports and rebuilds the tree from the result. In the first test, the old row is replaced by
 * three items read over two pages, and the tree shows the group, then the seller, then the titles.
 * The second test expects a failing shop to log its stage and leave copyitem empty.
 */
extern alias app;
using System.Linq;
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

            // Ordering by imgname fixes the row order; itemid and groupname come from the imports
            // row's supplier_iid and groupname.
            Assert.Equal(new[] {
                "1001|s1|女装|夏季碎花连衣裙|0a1b2c3d4e5f60718293a4b5c6d7e8f9",
                "1001|s1|女装|纯棉条纹衬衫|1a2b3c4d5e6f708192a3b4c5d6e7f809",
                "1001|s1|女装|雪纺半身裙|2a3b4c5d6e7f8091a2b3c4d5e6f7081a" },
                Rows("select itemid,usernick,groupname,title,imgname from copyitem order by imgname"));
            // This log line shows that the second listing page was read.
            Assert.Contains("page:2  j:1", Log(main));
            TreeView tree = Get<TreeView>(main, "categoryTree");
            Assert.Single(tree.Nodes);
            Assert.Equal("女装", tree.Nodes[0].Text);
            Assert.Equal("s1", tree.Nodes[0].Nodes[0].Text);
            Assert.Equal(new[] { "夏季碎花连衣裙", "纯棉条纹衬衫", "雪纺半身裙" },
                tree.Nodes[0].Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
        }

        [Fact]
        public void ReloadLogsTheStageThatFailed()
        {
            StartWeb();
            Form1 main = NewProgram(
                "insert into imports (supplier_iid,supplier_shopid,supplier_shopname,groupname) values ('1009','s9','空店','女装')");

            Answering(() => Click(main, "reloadButton"));

            // The log names the stage and the shop s9, and nothing from that shop reaches
            // copyitem.
            Assert.Contains("读取店铺宝贝:s9->", Log(main));
            Assert.Empty(Rows("select * from copyitem"));
        }
    }
}
