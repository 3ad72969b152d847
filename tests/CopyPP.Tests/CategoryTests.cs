/*
 * Checks the category buttons of Form1 against the database. Each test seeds tables through
 * NewProgram and clicks a button by its field name. It then compares the rows that Rows returns,
 * each being a row's values joined with '|', along with the category tree and the log.
 */
extern alias app;
using System.Windows.Forms;
using app::CopyPP;
using Xunit;
using static CopyPP.Tests.Harness;

namespace CopyPP.Tests
{
    public class CategoryTests
    {
        [Fact]
        public void ClearEmptiesCategoriesAndResetsItemsToTheirLastShopCategory()
        {
            Form1 main = NewProgram(
                "insert into copyitem (itemid,title,usernick,groupname) values ('x','碎花裙','s1','女装')",
                "insert into T_SellerCat (cid,parent_cid,isdir) values (1,0,1)",
                "insert into T_ItemCat (NumId,ParentCid) values (5,5)",
                "insert into t_propslist (issysadd,is_color) values (1,1)",
                "insert into t_temp_itemlist (shop_cat_id,upshop_id,cid) values ('12:34:567',9,'x')",
                "insert into t_temp_itemlist (shop_cat_id,upshop_id,cid) values ('89',9,'x')");

            Click(main, "clearCategoriesButton");

            Assert.Empty(Rows("select * from T_SellerCat"));
            Assert.Empty(Rows("select * from T_ItemCat"));
            Assert.Equal(new[] { "0|0" }, Rows("select issysadd,is_color from t_propslist"));
            // cid keeps only the last colon-separated part of shop_cat_id, so '12:34:567' gives
            // 567 and '89', which has no colon, stays 89. upshop_id 9 goes back to 0 in both rows.
            Assert.Equal(new[] { "0|567", "0|89" }, Rows("select upshop_id,cid from t_temp_itemlist order by cid"));
            Assert.Empty(Get<TreeView>(main, "categoryTree").Nodes);
            Assert.Contains("淘宝类目清空完毕！", Log(main));
        }

        [Fact]
        public void SyncCategoriesFillsItemCatOnceForEachCategory()
        {
            Form1 main = NewProgram(
                "insert into T_Temp_ItemList (item_cat_id) values (':LA:50010850')",
                "insert into T_Temp_ItemList (item_cat_id) values ('50010850:L')",
                "insert into T_Temp_ItemList (item_cat_id) values ('162104')",
                "insert into T_Temp_ItemList (item_cat_id) values ('')");

            Click(main, "syncCategoriesButton");

            // ':LA:50010850' and '50010850:L' both give 50010850 and yield a single row, '162104'
            // gives its own row, and the empty value gives none. In each row ParentCid repeats
            // NumId.
            Assert.Equal(new[] { "162104|162104", "50010850|50010850" }, Rows("select NumId,ParentCid from T_ItemCat order by NumId"));
            Assert.Empty(Rows("select * from T_ItemCat where ChangedTime is null"));
            Assert.Contains("同步类目完成...!", Log(main));
        }

        [Fact]
        public void SyncShopCategoriesKeepsOnlyCategoriesThatItemsUse()
        {
            // The seeded rows hang under four parents: 100 (0, 1, 2, 3, 7, 8), 1 (4, 5), 2 (9) and
            // 200 (6). The items name 1, 7, 8 and 3 in seller_cids, and their shop_cat_id values
            // end in 1, 7, 8, 8 and 4.
            Form1 main = NewProgram(
                "insert into copyitem (itemid,title,usernick,groupname) values ('x','碎花裙','s1','100')",
                "insert into T_SellerCat (cid,parent_cid,type) values (0,100,'')",
                "insert into T_SellerCat (cid,parent_cid,type) values (1,100,'manual')",
                "insert into T_SellerCat (cid,parent_cid,type) values (2,100,'manual')",
                "insert into T_SellerCat (cid,parent_cid,type) values (7,100,'')",
                "insert into T_SellerCat (cid,parent_cid,type) values (8,100,'')",
                "insert into T_SellerCat (cid,parent_cid,type) values (3,100,'manual')",
                "insert into T_SellerCat (cid,parent_cid,type) values (4,1,'')",
                "insert into T_SellerCat (cid,parent_cid,type) values (5,1,'')",
                "insert into T_SellerCat (cid,parent_cid,type) values (6,200,'')",
                "insert into T_SellerCat (cid,parent_cid,type) values (9,2,'')",
                "insert into t_temp_itemlist (seller_cids,shop_cat_id) values ('1','c-1')",
                "insert into t_temp_itemlist (seller_cids,shop_cat_id) values ('7','c-7')",
                "insert into t_temp_itemlist (seller_cids,shop_cat_id) values ('8','a:8')",
                "insert into t_temp_itemlist (seller_cids,shop_cat_id) values ('3','b-8')",
                "insert into t_temp_itemlist (seller_cids,shop_cat_id) values ('','d-4')");
            TreeView tree = Get<TreeView>(main, "categoryTree");
            // Indexing three levels down throws unless the tree built from the seeded rows is at
            // least that deep. The handler needs a selected node, as the next test shows.
            tree.SelectedNode = tree.Nodes[0].Nodes[0].Nodes[0];

            Click(main, "syncShopCategoriesButton");

            // 2, 3, 5, 7 and 9 are deleted: 3 and 7 go even though seller_cids names them, and 9
            // goes along with its parent 2. 6, under parent 200, stays.
            Assert.Equal(new[] { "0", "1", "4", "6", "8" }, Rows("select cid from T_SellerCat order by cid"));
            Assert.Contains("店铺分类已同步。", Log(main));
        }

        [Fact]
        public void SyncShopCategoriesAsksForANodeFirst()
        {
            Form1 main = NewProgram("insert into T_SellerCat (cid,parent_cid,type) values (2,100,'')");

            Click(main, "syncShopCategoriesButton");

            Assert.Contains("请选择要新增分类的父节点！", Log(main));
            Assert.Single(Rows("select cid from T_SellerCat"));
        }
    }
}
