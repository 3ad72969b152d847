/*
 * Tests the load and delete-and-reload buttons on a tree node that holds one group's copyitem rows
 * and one imports row. Loading crawls the node's imports and raises their rec count. It also
 * records the crawled listing and fills the result grid with the node's items, leaving out titles
 * that match the comma-separated filter. Delete-and-reload first empties copyitem. NewLoad builds
 * this shared state and selects the group node, which every button click here depends on.
 */
extern alias app;
using System.Data;
using System.Windows.Forms;
using app::CopyPP;
using Xunit;
using static CopyPP.Tests.Harness;

namespace CopyPP.Tests
{
    public class LoadTests
    {
        private const string Group = "http://auction1.taobao.com/group1.htm";

        /// <summary>
        /// Seeds two items from seller s1 under Group and one imports row with the given rec, then
        /// selects the first root node, which the buttons act on.
        /// </summary>
        private static Form1 NewLoad(int rec)
        {
            StartWeb();
            Form1 main = NewProgram(
                "insert into copyitem (itemid,title,usernick,groupname) values ('http://auction1.taobao.com/item/1001.htm','夏季碎花连衣裙','s1','" + Group + "')",
                "insert into copyitem (itemid,title,usernick,groupname) values ('http://auction1.taobao.com/item/1002.htm','纯棉条纹衬衫','s1','" + Group + "')",
                "insert into imports (supplier_iid,supplier_shopid,supplier_shopname,groupname,rec) values ('1001','s1','小店','" + Group + "'," + rec + ")");
            TreeView tree = Get<TreeView>(main, "categoryTree");
            tree.SelectedNode = tree.Nodes[0];
            return main;
        }

        [Fact]
        public void LoadCrawlsTheNodeImportsAndShowsItsItemsLessFilteredTitles()
        {
            Form1 main = NewLoad(0);
            // The first title contains neither word and the second contains 衬衫, so exactly one row
            // should survive the filter.
            Get<TextBox>(main, "filterTextBox").Text = "衬衫,花布";

            Answering(() => Click(main, "loadButton"));

            // rec started at 0 in this test, so one crawl leaves it at 1.
            Assert.Equal(new[] { "1" }, Rows("select rec from imports"));
            Assert.Contains(":1001 - s1 - 小店 - 1次1：新增数：1；宝贝ID重复！！", Log(main));
            Assert.Equal(new[] { "1001|s1|小店|属性|<div class=\"tb-detail-hd" }, Rows("select 生成目錄,來路,用戶ID,項目ID,項目網址 from 複製項目網址"));
            DataTable grid = (DataTable)Get<DataGrid>(main, "resultGrid").DataSource;
            Assert.Single(grid.Rows);
            Assert.Equal("夏季碎花连衣裙", grid.Rows[0]["title"]);
            Assert.Same(Get<TabPage>(main, "itemsTab"), Get<TabControl>(main, "mainTabs").SelectedTab);

            // An item node's text is its title.
            TreeView tree = Get<TreeView>(main, "categoryTree");
            Get<TextBox>(main, "filterTextBox").Text = "";
            // Path is root, then seller, then the second item; with the filter cleared, an item
            // node should load only that item's row.
            tree.SelectedNode = tree.Nodes[0].Nodes[0].Nodes[1];
            Answering(() => Click(main, "loadButton"));

            grid = (DataTable)Get<DataGrid>(main, "resultGrid").DataSource;
            Assert.Single(grid.Rows);
            Assert.Equal("纯棉条纹衬衫", grid.Rows[0]["title"]);
        }

        [Fact]
        public void DeleteAndReloadClearsTheNodeItemsAndCrawlsItsImportsAgain()
        {
            // rec starts at 1 here and is still expected to be 1 afterwards, unlike the 0-to-1
            // step on a plain load.
            Form1 main = NewLoad(1);

            Answering(() => Click(main, "reloadNodeButton"));

            Assert.Empty(Rows("select * from copyitem"));
            Assert.Equal(new[] { "1" }, Rows("select rec from imports"));
            Assert.Contains("正在删除并重新加载所有宝贝....", Log(main));
            Assert.Contains(":1001 - s1 - 小店 - 1次1：新增数：1；宝贝ID重复！！", Log(main));
            // The grid stays bound but has no rows, because copyitem was emptied and the crawl
            // writes elsewhere.
            Assert.Empty(((DataTable)Get<DataGrid>(main, "resultGrid").DataSource).Rows);
        }
    }
}
