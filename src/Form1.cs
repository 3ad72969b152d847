/*
 * Maintains the category tables of an OLE DB database and the categoryTree view that mirrors them,
 * stores checkbox settings as marker files, and cleans up item text. AddCategoryIfMissing adds a
 * root tree node whose text is the category id, and InsertPropertyNode later finds nodes by that
 * text, so the root must exist first for a child node to appear. The clear, sync and reload
 * handlers rewrite T_SellerCat, T_ItemCat and t_temp_itemlist, then reset resultGrid or rebuild
 * the tree. Several handlers call IsRegistered and, when it fails, ShowDailyMessage, then carry on
 * with the same work. The start handlers rewrite commandBox and run CrawlPages on a new thread.
 */
using System;
using System.IO;
using System.Resources;
using System.Threading;

using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Drawing2D;

using System.Windows.Forms;

using System.Data;
using System.Data.OleDb;

using System.Text;

using MemoryAccess;

namespace CopyPP
{
    public partial class Form1 : System.Windows.Forms.Form
    {
        /// <summary>
        /// Returns 1 and logs when a directory row (isdir=1) with this cid already exists.
        /// Otherwise it inserts one, adds a matching root tree node and returns 0. A row with the
        /// same cid but isdir other than 1 is not found by the lookup, so the insert still runs.
        /// The same command object is reused, with its text and parameters replaced, for both
        /// statements.
        /// </summary>
        private int AddCategoryIfMissing(string categoryId, string parentId)
        {
            DataBase db = new DataBase();
            // OLE DB binds parameters by position, not by name, so each '?' takes the next
            // parameter added, in order.
            OleDbCommand cmd = new OleDbCommand("select * from T_SellerCat where cid=? and isdir=1 order by cid asc");
            // The id is a string assigned to a BigInt parameter; it is converted when the command
            // runs, so a non-numeric id makes the command fail.
            cmd.Parameters.Add("@cid", OleDbType.BigInt).Value = categoryId;
            db.Open();
            OleDbDataReader reader = db.ExecuteCmd4Reader(cmd);
            // One row is enough to decide, so the reader is checked once rather than looped.
            if (reader.Read())
            {
                AppendLog("分类" + categoryId + "已存在" + "无需添加！", 1);

                //读完后，务必关掉相关资源
                reader.Close();
                db.Close();

                return 1;
            }
            else
            {
                //读完后，务必关掉相关资源
                reader.Close();
                db.Close();
			}
            
            // The inserted row has isdir=1, so a later call with the same id finds it at the
            // lookup above and returns 1 instead of inserting again. Type and name are left empty,
            // and sort order and is_parent are 0.
            cmd.CommandText = "insert into T_SellerCat(cid,parent_cid,type,name,sort_order,is_parent,status,isdir,iscommon,isremarket,isconfim,ensale)" +
                " values(?,?,'',''," + "0" + ",0,'normal',1,'false','false','false',0)";
            cmd.Parameters.Clear();
            cmd.Parameters.Add("@cid", OleDbType.BigInt).Value = categoryId;
            cmd.Parameters.Add("@parent_cid", OleDbType.BigInt).Value = parentId;
            db.ExecuteCmdNonQuery(cmd);

            // The node text is the raw id. InsertPropertyNode and SyncShopCategories identify
            // nodes by comparing this text.
            categoryTree.Nodes.Add(new TreeNode(categoryId));

            return 0;
        }
        /// <summary>
        /// Inserts one row and then mirrors it in the tree. It looks for a root node whose text
        /// equals categoryId, then a direct child of that root whose text equals parentId, and adds
        /// a node with text name under that child. If either node is missing, the row is still
        /// inserted but no tree node is added. Any exception, from the insert or the tree search,
        /// is swallowed, so the caller gets no signal of failure.
        /// </summary>
        private void InsertPropertyNode(string categoryId, string parentId, string name, string sortOrder, int isParent)
        {
            try
            {
                DataBase db = new DataBase();
                // The five '?' take cid, parent_cid, name, sort_order and is_parent in the order
                // the parameters are added below.
                OleDbCommand cmd = new OleDbCommand("insert into T_SellerCat(cid,parent_cid,type,name,sort_order,is_parent,ensale,remark)" + " values(?,?,'',?,?,?,0,'')");
                cmd.Parameters.Add("@cid", OleDbType.BigInt).Value = categoryId;
                cmd.Parameters.Add("@parent_cid", OleDbType.BigInt).Value = parentId;
                cmd.Parameters.AddWithValue("@name", name);
                cmd.Parameters.AddWithValue("@sort_order", sortOrder);
                cmd.Parameters.AddWithValue("@is_parent", isParent);
                db.ExecuteCmdNonQuery(cmd);
                // Only the first two tree levels are searched: roots, then the direct children of
                // the matching root.
                for (int index = 0; index < categoryTree.Nodes.Count; index++)
                {
                    if (categoryTree.Nodes[index].Text.Equals(categoryId))
                    {
                        TreeNode rootNode = categoryTree.Nodes[index];
                        for (int childIndex = 0; childIndex < rootNode.Nodes.Count; childIndex++)
                        {
                            if (rootNode.Nodes[childIndex].Text.Equals(parentId))
                            {
                                rootNode.Nodes[childIndex].Nodes.Add(new TreeNode(name));
                                break;
                            }
                        }
                        // The method returns after the first root whose text matches, even if none
                        // of its children matched, so later roots with the same text are never
                        // examined.
                        return;
                    }
                }
            }
            catch (System.Exception)
            {
            }
        }
        /// <summary>
        /// Returns true only for an exact match with one of eight fixed ids. There is no trimming,
        /// so " 51482003" does not match. A null catid throws.
        /// </summary>
        public bool bCatNoSellProp(string catid)
        {
            if (catid.Equals("51482003") || catid.Equals("51508002") || catid.Equals("50012464") || catid.Equals("50012684") || catid.Equals("50011490") || catid.Equals("50011388") || catid.Equals("52306005") || catid.Equals("52052011"))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Checks run in sequence and the first one that matches returns true. For the brand,
        /// material and length terms the test is IndexOf(...) &gt; 0, so a term at position 0 of
        /// attrstr does not count. The 包型 test uses &gt;= 0 and matches anywhere.
        /// </summary>
        public bool IsPropertyHidden(string catid, string SellProps, string attrstr)
        {
            // When propertyImagesCheck is checked, this category is not special-cased and goes
            // through the remaining checks like any other id.
            if (catid.Equals("50011971") && propertyImagesCheck.Checked == false)
            {
                return false;
            }

            // Any SellProps value longer than 2 characters counts as having sale properties. This
            // check runs after the 50011971 exception, so that category returns false while
            // propertyImagesCheck is unchecked, whatever SellProps holds.
            if (SellProps.Length > 2)
            {
                return true;
            }
            // Each list compares the whole catid exactly. Ids that appear more than once in a list
            // have no extra effect.
            if (attrstr.IndexOf("品牌") > 0 || attrstr.IndexOf("品牌:") > 0 || attrstr.IndexOf("品牌：") > 0 || attrstr.IndexOf("材质:") > 0 || catid.Equals("50011150") || catid.Equals("50013873") || catid.Equals("50011997") || catid.Equals("50010091") || catid.Equals("50010091") || catid.Equals("50018698"))
            {
                return true;
            }

            if (attrstr.IndexOf("包型")>=0 || catid.Equals("50188003") || catid.Equals("50188004") || catid.Equals("50188002") || catid.Equals("50188001") || catid.Equals("50018966") || catid.Equals("50008164") || catid.Equals("50009279") || catid.Equals("50009276") || catid.Equals("50015473") || catid.Equals("50004491") || catid.Equals("50010404") || catid.Equals("50012559") || catid.Equals("50018964") || catid.Equals("50021935") || catid.Equals("50013634") || catid.Equals("50013808") || catid.Equals("50019233") || catid.Equals("50019260") || catid.Equals("50020502") || catid.Equals("50034302") || catid.Equals("50013897"))
            {
                return true;
            }

            if (catid.Equals("50000671") || catid.Equals("50014831") || catid.Equals("50051004") || catid.Equals("50051005") || catid.Equals("50039013") || catid.Equals("50010788") || catid.Equals("50011972") || catid.Equals("50011974") || catid.Equals("50012029") || catid.Equals("50012029") || catid.Equals("50012026") || catid.Equals("50012026") || catid.Equals("50016348") || catid.Equals("50016349") || catid.Equals("50016350") || catid.Equals("50016352") || catid.Equals("50016348") || catid.Equals("50014814") || catid.Equals("50006842") || catid.Equals("50016350") || catid.Equals("50016352") || catid.Equals("50016349") || catid.Equals("50016350")  || catid.Equals("50016352"))
            {
                return true;
            }

            if (catid.Equals("50019806") || catid.Equals("50019781") || catid.Equals("50050398") || catid.Equals("50050797") || catid.Equals("50050500"))
            {
                return true;
            }
            if (catid.Equals("50008660") || catid.Equals("50010728") || catid.Equals("50011398") || catid.Equals("50011398") || catid.Equals("50011398")||catid.Equals("50011398"))
            {
                return true;
            }
            if (catid.Equals("50018267") || catid.Equals("50019962") || catid.Equals("50020927") || catid.Equals("50011699") || catid.Equals("50006842") || catid.Equals("50012162"))
            {
                return true;
            }
            // The prefix length is catid.Length minus 2, 3 or 1. So "500114" matches only
            // 8-character ids (for example "50011412".Substring(0, 6) = "500114"), "5001178" only
            // 10-character ids, and "5003166" only 8-character ids. If attrstr already matched, ||
            // stops evaluation before any Substring runs. Otherwise a catid shorter than 3
            // characters makes Substring throw.
            if (attrstr.IndexOf("衣长:") > 0 || catid.Substring(0, catid.Length - 2).Equals("500114") || catid.Substring(0, catid.Length - 3).Equals("5001178") || catid.Substring(0, catid.Length - 1).Equals("5003166"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// CrawlUrl runs in both branches. An unregistered run only adds ShowDailyMessage first.
        /// Any exception from either call is logged with currentStep as a prefix, and is not
        /// rethrown.
        /// </summary>
        private void ReloadData(object sender, System.EventArgs e)
        {
            try
            {
                if (IsRegistered())
                {
                   CrawlUrl();
                }
                else
                {
                    ShowDailyMessage();
                    CrawlUrl();
                }
            }
            catch (Exception ex)
            {
                AppendLog(currentStep + "->" + ex.Message, 1);
            }
        }

        /// <summary>
        /// Wipes both category tables, resets the issysadd and is_color flags in t_propslist, and
        /// clears the tree. It then resets upshop_id and recomputes cid for every row of
        /// t_temp_itemlist. The log tab is shown while this runs, and the items tab is shown again
        /// at the end.
        /// </summary>
        private void ClearCategories(object sender, System.EventArgs e)
        {
            mainTabs.SelectedTab = logTab;

            DataBase db = new DataBase();
            OleDbCommand cmd = new OleDbCommand("delete from T_SellerCat");
            db.ExecuteCmdNonQuery(cmd);
            AppendLog("淘宝类目清空完毕！", 1);

            cmd.CommandText = "delete from T_ItemCat";
            db.ExecuteCmdNonQuery(cmd);
            AppendLog("本地类目清空完毕！", 1);

            cmd.CommandText = "update t_propslist set issysadd=0,is_color=0";
            db.ExecuteCmdNonQuery(cmd);

            categoryTree.Nodes.Clear();
            AppendLog("本地类目树清空完毕！", 1);

            // The cid is recomputed from shop_cat_id with the same SUBSTR/INSTR over ':'
            // expression that SyncShopCategories uses. SUBSTR keeps at most 100 characters.
            cmd.CommandText = "update t_temp_itemlist set upshop_id=0,cid=SUBSTR(shop_cat_id, INSTR(shop_cat_id, ':', -1) + 1, 100)";
            db.ExecuteCmdNonQuery(cmd);

            resultGrid.DataSource = null;
            AppendLog("淘宝目前的店铺宝贝列表已经清空。", 1);

            AppendLog("准备开始同步类目...", 1);

            mainTabs.SelectedTab = itemsTab;

        }

        /// <summary>
        /// Fills T_ItemCat from the distinct item_cat_id values in T_Temp_ItemList. It writes the
        /// same integer into NumId and ParentCid, leaves both names empty and stamps both times
        /// with NOW(). Rows with an empty item_cat_id are skipped.
        /// </summary>
        private void SyncCategories(object sender, System.EventArgs e)
        {
            mainTabs.SelectedTab = logTab;

            AppendLog("同步类目...", 1);

            // Unlike the other handlers, this DataBase is built with a string argument returned by
            // DecryptPayloadString.
            DataBase db = new DataBase(ProcessMemoryHelper.DecryptPayloadString(12352));
            // ':LA:' is removed before ':L', so "123:LA:" becomes "123". Removing ':L' first would
            // leave "A:" behind. DISTINCT removes duplicates only within this select; rows already
            // in T_ItemCat are not checked, so running it again inserts the same ids again.
            OleDbCommand cmd = new OleDbCommand("insert into T_ItemCat (NumId,ParentCid,ParentName,Level,ChangedTime,UpdateCountTime)   SELECT DISTINCT CONVERT(replace(replace(item_cat_id, ':LA:', ''),':L',''),'Integer','Integer') as cidint,CONVERT(replace(replace(item_cat_id, ':LA:', ''),':L',''),'Integer','Integer') as cidint2,'','',NOW(),NOW() FROM T_Temp_ItemList where item_cat_id<>''");
            db.ExecuteCmdNonQuery(cmd);
            AppendLog("同步类目完成...!", 1);
            mainTabs.SelectedTab = itemsTab;
        }

        /// <summary>
        /// Deletes shop categories under the root of the selected tree node, then rebuilds the
        /// tree. Rows with cid 0, and rows still referenced by t_temp_itemlist through the listed
        /// expressions, are kept. Without a selection it only logs a message.
        /// </summary>
        private void SyncShopCategories(object sender, System.EventArgs e)
        {
            if (categoryTree.SelectedNode == null)
            {
                AppendLog("请选择要新增分类的父节点！", 1);
                return;
            }

            // Walks up at most two parents, so the root is found for a selected node up to three
            // levels deep. For a root → child → grandchild selection, rootId is the root's text.
            string rootId = "";
            if (categoryTree.SelectedNode.Parent == null)
            {
                rootId = categoryTree.SelectedNode.Text;
            }
            else
            {
                if (categoryTree.SelectedNode.Parent.Parent == null)
                {
                    rootId = categoryTree.SelectedNode.Parent.Text;
                }
                else
                {
                    rootId = categoryTree.SelectedNode.Parent.Parent.Text;
                }
            }

            DataBase db = new DataBase();
            OleDbCommand cmd = new OleDbCommand();
            // rootId is tree text assigned to a BigInt parameter, so it must be a numeric id for
            // the deletes to run.
            cmd.Parameters.Add("@parent_cid", OleDbType.BigInt).Value = rootId;
            // One parameter is bound once and reused by all four deletes, since each statement has
            // exactly one '?'. Row 0 and categories still referenced by seller_cids are kept.
            // Runs first so that it reaches one level further down: children of the selected root's
            // children. It must run while those direct children still exist, because the IN
            // subquery finds them through parent_cid.
            cmd.CommandText = "delete from T_SellerCat where cid<>0 and parent_cid IN(select cid from T_SellerCat where cid<>0 and parent_cid=?) and cid not in(select SUBSTR(shop_cat_id, INSTR(shop_cat_id, '-', -1) + 1, 100) from t_temp_itemlist)";
            db.ExecuteCmdNonQuery(cmd);

            // This delete compares cid directly with seller_cids, not with a substring of
            // shop_cat_id like the other three.
            cmd.CommandText = "delete from T_SellerCat where cid<>0 and parent_cid=? and cid not in(select seller_cids from t_temp_itemlist)";
            db.ExecuteCmdNonQuery(cmd);

            // Only rows with a null or empty type are removed here, such as those inserted by
            // AddCategoryIfMissing. They are compared against the text after ':' in shop_cat_id.
            cmd.CommandText = "delete from T_SellerCat where cid<>0 and parent_cid=? and (type IS NULL or type='') and cid not in(select SUBSTR(shop_cat_id, INSTR(shop_cat_id, ':', -1) + 1, 100) from t_temp_itemlist)";
            db.ExecuteCmdNonQuery(cmd);

            // This repeats the first delete's '-' comparison, but for direct children of the root
            // rather than grandchildren.
            cmd.CommandText = "delete from T_SellerCat where cid<>0 and parent_cid=? and cid not in(select SUBSTR(shop_cat_id, INSTR(shop_cat_id, '-', -1) + 1, 100) from t_temp_itemlist)";
            db.ExecuteCmdNonQuery(cmd);

            // The deletes do not touch tree nodes, so the grid is cleared and the tree is reloaded
            // from the database to match.
            resultGrid.DataSource = null;
            LoadNavigationTree();

            AppendLog("店铺分类已同步。", 1);
        }
        
        private void OnExportClick(object sender, System.EventArgs e)
        {
            ExportProducts();
        }

        private void OnCopyClick(object sender, System.EventArgs e)
        {
            DownloadPages();
        }

        /// <summary>
        /// Differs from OnLoadClick only in the argument it passes to LoadSelectedNodeData (2 here,
        /// 1 there).
        /// </summary>
        private void OnReloadNodeClick(object sender, System.EventArgs e)
        {
            if (!IsRegistered())
            {
                ShowDailyMessage();
            }
            LoadSelectedNodeData(2);
        }
        /// <summary>
        /// The ORDER BY rewrite applies only when the trimmed text ends in .xls or .xlsx.
        /// CrawlPages then runs on a new foreground thread, which keeps the process alive until it
        /// returns.
        /// </summary>
        private void OnStartClick(object sender, System.EventArgs e)
        {
            if (commandBox.Text.Trim().EndsWith(".xls") || commandBox.Text.Trim().EndsWith(".xlsx"))
            {
                // Everything after the last "order by" is replaced, including the file name. For
                // example, "select ... order by i.price asc a.xls" becomes "select ... order by
                // i.id desc". If "order by" is absent, orderPos is -1, so the first 7 characters
                // are kept and " i.id desc" is appended.
                int orderPos = commandBox.Text.ToLower().LastIndexOf("order by");
                commandBox.Text = commandBox.Text.Substring(0, orderPos + 8) + " i.id desc";
            }
            Thread worker = new Thread(new ThreadStart(CrawlPages));
            worker.Start();
        }

        /// <summary>
        /// Sets column 0 of every row to 1. The registration check only shows a message and does
        /// not stop the work. The grid source is cast to DataTable, so any other kind of source
        /// throws.
        /// </summary>
        private void SetAllRowsOn(object sender, System.EventArgs e)
        {
            if (!IsRegistered())
            {
                ShowDailyMessage();
            }
            if (this.resultGrid.DataSource != null)
            {
                for (int i = 0; i < ((DataTable)this.resultGrid.DataSource).Rows.Count; i++)
                {
                    ((DataTable)this.resultGrid.DataSource).Rows[i][0] = 1;
                }
            }
            else
            {
                AppendLog("击货源宝贝先", 1);
            }
        }

        private void SetAllRowsOff(object sender, System.EventArgs e)
        {
            if (!IsRegistered())
            {
                ShowDailyMessage();
            }
            if (this.resultGrid.DataSource != null)
            {
                for (int i = 0; i < ((DataTable)this.resultGrid.DataSource).Rows.Count; i++)
                {
                    ((DataTable)this.resultGrid.DataSource).Rows[i][0] = 0;
                }
            }
            else
            {
                AppendLog("击货源宝贝先", 1);
            }
        }

        /// <summary>
        /// Column 0 must hold boxed Int32 values for the (int) unboxing cast; any other stored type
        /// throws. (v + 1) % 2 turns 0 into 1 and 1 into 0, and a stray 2 becomes 1.
        /// </summary>
        private void ToggleAllRows(object sender, System.EventArgs e)
        {
            if (!IsRegistered())
            {
                ShowDailyMessage();
            }
            if (this.resultGrid.DataSource != null)
            {
                for (int i = 0; i < ((DataTable)this.resultGrid.DataSource).Rows.Count; i++)
                {
                    ((DataTable)this.resultGrid.DataSource).Rows[i][0] = ((int)((DataTable)this.resultGrid.DataSource).Rows[i][0] + 1) % 2;
                }
            }
            else
            {
                AppendLog("击货源宝贝先", 1);
            }
        }

        /// <summary>
        /// Same nag-then-continue pattern as OnReloadNodeClick, but passes 1.
        /// </summary>
        private void OnLoadClick(object sender, System.EventArgs e)
        {
            if (!IsRegistered())
            {
                ShowDailyMessage();
            }
            LoadSelectedNodeData(1);
        }

        /// <summary>
        /// Unlike OnStartClick, the ORDER BY rewrite here is unconditional. With no "order by" in
        /// the text, the same -1 case applies.
        /// </summary>
        private void OnReverseStartClick(object sender, System.EventArgs e)
        {
            int orderPos = commandBox.Text.ToLower().LastIndexOf("order by");

            commandBox.Text = commandBox.Text.Substring(0, orderPos + 8) + " i.id desc";

            Thread worker = new Thread(new ThreadStart(CrawlPages));
            worker.Start();
        }


        /// <summary>
        /// Each setting is stored only as the presence of a file under Application.StartupPath, not
        /// as its contents. Checking the box creates the file, or empties it if it exists;
        /// unchecking deletes it if present. The path is rebuilt on every use from a
        /// DecryptPayloadString result, with a different argument for the create, exists and delete
        /// steps.
        /// </summary>
        private void SyncAlwaysConvertFlag(object sender, System.EventArgs e)
        {
            if (alwaysConvertCheck.Checked)
            {
                File.CreateText(Application.StartupPath + ProcessMemoryHelper.DecryptPayloadString(13000)).Close();
            }
            else
            {
                if (File.Exists(Application.StartupPath + ProcessMemoryHelper.DecryptPayloadString(13028)))
                {
                    File.Delete(Application.StartupPath + ProcessMemoryHelper.DecryptPayloadString(13056));
                }
            }
        }

        /// <summary>
        /// The logic is inverted here: the marker file is written when the box is unchecked and
        /// deleted when it is checked.
        /// </summary>
        private void SyncRedrawFirstFlag(object sender, System.EventArgs e)
        {
            if (!redrawFirstCheck.Checked)
            {
                StreamWriter writer = new StreamWriter(Application.StartupPath + ProcessMemoryHelper.DecryptPayloadString(13084), false);
                writer.Close();
            }
            else
            {
                if (File.Exists(Application.StartupPath + ProcessMemoryHelper.DecryptPayloadString(13116)))
                {
                    File.Delete(Application.StartupPath + ProcessMemoryHelper.DecryptPayloadString(13148));
                }
            }
        }

        private void OnPriceAddLabelClick(object sender, System.EventArgs e)
        {
        }

        private void SyncRemoveImageAddressesFlag(object sender, System.EventArgs e)
        {
            if (removeImageAddressesCheck.Checked)
            {
                StreamWriter writer = new StreamWriter(Application.StartupPath + ProcessMemoryHelper.DecryptPayloadString(13180), false);
                writer.Close();
            }
            else
            {
                if (File.Exists(Application.StartupPath + ProcessMemoryHelper.DecryptPayloadString(13208)))
                {
                    File.Delete(Application.StartupPath + ProcessMemoryHelper.DecryptPayloadString(13236));
                }
            }
        }

        private void OnMultiplierLabelClick(object sender, System.EventArgs e)
        {
        }

        private void SyncRemoveLinksFlag(object sender, System.EventArgs e)
        {
            if (removeLinksCheck.Checked)
            {
                StreamWriter writer = new StreamWriter(Application.StartupPath + ProcessMemoryHelper.DecryptPayloadString(13264), false);
                writer.Close();
            }
            else
            {
                if (File.Exists(Application.StartupPath + ProcessMemoryHelper.DecryptPayloadString(13300)))
                {
                    File.Delete(Application.StartupPath + ProcessMemoryHelper.DecryptPayloadString(13336));
                }
            }

        }

        private void SyncConvertOnMatchFlag(object sender, System.EventArgs e)
        {
            if (convertOnMatchCheck.Checked)
            {
                File.CreateText(Application.StartupPath + ProcessMemoryHelper.DecryptPayloadString(13372)).Close();
            }
            else
            {
                if (File.Exists(Application.StartupPath + ProcessMemoryHelper.DecryptPayloadString(13400)))
                {
                    File.Delete(Application.StartupPath + ProcessMemoryHelper.DecryptPayloadString(13428));
                }
            }
        }

        /// <summary>
        /// There is no File.Exists check. File.Delete does nothing for a missing file, and any
        /// other I/O exception from either branch is swallowed.
        /// </summary>
        private void SyncExtraPicturesFlag(object sender, System.EventArgs e)
        {
            try
            {
                if (extraPicturesCheck.Checked)
                {
                    StreamWriter writer = new StreamWriter(Application.StartupPath + ProcessMemoryHelper.DecryptPayloadString(13456), false);
                    writer.Close();
                }
                else
                {
                    File.Delete(Application.StartupPath + ProcessMemoryHelper.DecryptPayloadString(13486));
                }
            }
            catch (Exception)
            {
            }

        }

        private void SyncSkipCopiedFlag(object sender, System.EventArgs e)
        {
            if (skipCopiedCheck.Checked)
            {
                StreamWriter writer = new StreamWriter(Application.StartupPath + ProcessMemoryHelper.DecryptPayloadString(13516), false);
                writer.Close();
            }
            else
            {
                if (File.Exists(Application.StartupPath + ProcessMemoryHelper.DecryptPayloadString(13546)))
                {
                    File.Delete(Application.StartupPath + ProcessMemoryHelper.DecryptPayloadString(13576));
                }
            }
        }

        private void SyncNoSellPropsFlag(object sender, System.EventArgs e)
        {
            if (noSellPropsCheck.Checked)
            {
                StreamWriter writer = new StreamWriter(Application.StartupPath + ProcessMemoryHelper.DecryptPayloadString(13606), false);
                writer.Close();
            }
            else
            {
                if (File.Exists(Application.StartupPath + ProcessMemoryHelper.DecryptPayloadString(13640)))
                {
                    File.Delete(Application.StartupPath + ProcessMemoryHelper.DecryptPayloadString(13674));
                }
            }
        }

        private void SyncRelativeImagePathFlag(object sender, System.EventArgs e)
        {
            if (relativeImagePathCheck.Checked)
            {
                StreamWriter writer = new StreamWriter(Application.StartupPath + ProcessMemoryHelper.DecryptPayloadString(13708), false);
                writer.Close();
            }
            else
            {
                if (File.Exists(Application.StartupPath + ProcessMemoryHelper.DecryptPayloadString(13732)))
                {
                    File.Delete(Application.StartupPath + ProcessMemoryHelper.DecryptPayloadString(13756));
                }
            }
        }

        private void SyncPropertyImagesFlag(object sender, System.EventArgs e)
        {
            if (propertyImagesCheck.Checked)
            {
                StreamWriter writer = new StreamWriter(Application.StartupPath + ProcessMemoryHelper.DecryptPayloadString(13780), false);
                writer.Close();
            }
            else
            {
                if (File.Exists(Application.StartupPath + ProcessMemoryHelper.DecryptPayloadString(13808)))
                {
                    File.Delete(Application.StartupPath + ProcessMemoryHelper.DecryptPayloadString(13836));
                }
            }
        }


        private void OnFilterLabelClick(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Maps each listed kana character to one digit or letter and copies every other character
        /// unchanged, so the output has the same length as the input. For example, "ガゴ" becomes
        /// "10". The continue statements go straight to the next loop iteration.
        /// </summary>
        private string ReplaceKanaWithAscii(string text)
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            for (int i = 0; i < text.Length; i++)
            {
                switch (text[i])
                {
                    case 'ヅ': builder.Append('8'); continue;
                    case 'デ': builder.Append('9'); continue;
                    case 'ド': builder.Append('a'); continue;
                    case 'バ': builder.Append('m'); continue;
                    case 'パ': builder.Append('f'); continue;
                    case 'ビ': builder.Append('e'); continue;
                    case 'ピ': builder.Append('l'); continue;
                    case 'ブ': builder.Append('k'); continue;
                    case 'プ': builder.Append('d'); continue;
                    case 'ベ': builder.Append('c'); continue;
                    case 'ペ': builder.Append('j'); continue;
                    case 'ボ': builder.Append('i'); continue;
                    case 'ポ': builder.Append('b'); continue;
                    case 'ヴ': builder.Append('h'); continue;
                    case 'ガ': builder.Append('1'); continue;
                    case 'ギ': builder.Append('2'); continue;
                    case 'グ': builder.Append('3'); continue;
                    case 'ゲ': builder.Append('4'); continue;
                    case 'ゴ': builder.Append('0'); continue;
                    case 'ザ': builder.Append('5'); continue;
                    case 'ジ': builder.Append('6'); continue;
                    case 'ズ': builder.Append('7'); continue;
                    case 'ゼ': builder.Append('q'); continue;
                    case 'ゾ': builder.Append('p'); continue;
                    case 'ダ': builder.Append('o'); continue;
                    case 'ヂ': builder.Append('n'); continue;
                    case 'じ': builder.Append('g'); continue;
                    default: builder.Append(text[i]); continue;
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// Replaces each "&lt;Image" + decimal number + "/&gt;" with the character whose code is
        /// that number. For example, "a&lt;Image65/&gt;" becomes "aA". Text without "&lt;Image" is
        /// returned unchanged.
        /// </summary>
        private string UnescapeUnicode(string text)
        {
            string result = "";
            int pos = text.IndexOf("<Image");
            if (pos >= 0)
            {
                while (pos >= 0)
                {
                    result += text.Substring(0, pos);
                    // 6 is the length of "<Image", so text now starts at the number.
                    text = text.Substring(pos + 6);
                    pos = text.IndexOf("/>");
                    // If no "/>" follows, one is appended so the rest of the text is parsed as the
                    // number.
                    if (pos < 0)
                    {
                        text = text + "/>";
                        pos = text.IndexOf("/>");
                    }
                    // int.Parse throws on a non-numeric value, and the exception is not caught
                    // here.
                    result += ((char)(int.Parse(text.Substring(0, pos)))).ToString();
                    text = text.Substring(pos + 2);
                    pos = text.IndexOf("<Image");
                }
                return result;
            }
            return text;
        }

        /// <summary>
        /// Decodes a fixed list of HTML entities with chained String.Replace calls, each one
        /// working on the previous result. Entities not in the list, such as numeric forms, stay as
        /// they are. Two of the pairs come from DecryptPayloadString.
        /// </summary>
        private string ApplyTextReplacements(string text)
        {
            // "&amp;" is replaced last, so an encoded entity decodes once: "&amp;lt;" becomes
            // "&lt;".
            return text.Replace("&lt;", "<").Replace("&lsquo;", "‘").Replace("&rsquo;", "’").Replace("&sbquo;", "‚").Replace("&ldquo;", "“").Replace("&rdquo;", "”").Replace("&bdquo;", "„").Replace("&quot;", "\"").Replace("&nbsp;", " ").Replace("&gt;", ">").Replace("&trade;", "™").Replace("&raquo;", "»").Replace("&laquo;", "«").Replace(ProcessMemoryHelper.DecryptPayloadString(14220), ProcessMemoryHelper.DecryptPayloadString(14234)).Replace(ProcessMemoryHelper.DecryptPayloadString(14240), ProcessMemoryHelper.DecryptPayloadString(14260)).Replace("&amp;", "&");
        }

        private string RemoveImageAddresses(string text)
        {
            try
            {
                string result = "";
                int pos = text.IndexOf("http://");
                while (pos >= 0)
                {
                    result += text.Substring(0, pos);
                    text = text.Substring(pos);
                    // The +4 skips past the "jpg_" itself.
                    text = text.Substring(text.IndexOf("jpg_") + 4);
                    pos = text.IndexOf("http://");

                }
                return result + text;

            }
            catch (Exception)
            {
                return text;
            }

        }

        /// <summary>
        /// Reduces the attributes of every "&lt;a " tag to href="" and keeps the tag's content and
        /// closing tag. For example, x&lt;a href="u" target="_b"&gt;y&lt;/a&gt; becomes x&lt;a
        /// href=""&gt;y&lt;/a&gt;.
        /// </summary>
        private string RemoveLinks(string text)
        {
            string result = "";
            try
            {
                int pos = text.IndexOf("<a ");
                while (pos >= 0)
                {
                    // pos + 2 keeps "<a" without its trailing space; the space comes back with the
                    // href text added below.
                    result += text.Substring(0, pos + 2);
                    text = text.Substring(pos + 3);
                    // If a tag has no later '>', IndexOf returns -1 and Substring throws. The
                    // catch then returns the output built so far joined to the remaining text.
                    string tagHead = text.Substring(0, text.IndexOf(">"));
                    if (tagHead.IndexOf("taobao.com") >= 0)
                    {
                        text = text.Substring(text.IndexOf(">"));
                    }
                    else
                    {
                        text = text.Substring(text.IndexOf(">"));
                    }
                    result += " href=\"\"";

                    pos = text.IndexOf("<a ");
                }
                return result + text;

            }
            catch (Exception)
            {
                return result + text;
            }
        }

    }
}
