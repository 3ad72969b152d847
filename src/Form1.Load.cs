/*
 * Copies supplier items into the local copyitem table through OleDb and shows them in a tree and a
 * grid. LoadSelectedNodeData turns the selected tree node into a scope. It can first delete that
 * scope's copyitem rows and reset imports.rec to 0. It then walks the pending imports rows,
 * marking each rec=1 before calling CrawlPage, syncs youxuan rows, and binds a filtered copyitem
 * query to resultGrid. It clears the shared StopRequested flag at the start and checks it between
 * rows, so the imports loop can be stopped early. LoadNavigationTree rebuilds the group, shop and
 * title tree from copyitem, and FetchItemPage parses one listing page's text into copyitem rows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Web;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Management;

namespace CopyPP
{
    public partial class Form1 : System.Windows.Forms.Form
    {

        /// <summary>
		/// 清空数据库
		/// </summary>
		private void ClearCopyItems()
		{
			// Non-query calls in this file run without an explicit Open. Only the reader calls
			// open the connection first.
			DataBase db = new DataBase();
			OleDbCommand myCmd = new OleDbCommand();
            // There is no where clause, so every copyitem row is removed. The "delete *" form is
            // Access/Jet SQL.
            myCmd.CommandText = "delete * from copyitem";
			db.ExecuteCmdNonQuery(myCmd);
		}

        /// <summary>
		/// 查询数据是否存在
		/// </summary>
		/// <param name="groupname"></param>
		/// <param name="usernick"></param>
		/// <param name="itemid"></param>
		/// <returns>true不存在,false存在</returns>
		private bool IsRecordUnique(String groupname, String usernick, String itemid)
		{
			// Starts as true, meaning no match. A single returned row is enough to make the method
			// return false.
			bool flag = true;
			DataBase db = new DataBase();
			OleDbCommand myCmd = new OleDbCommand("select itemid from copyitem where groupname=? and usernick=? and itemid=?");
			SetParameters(myCmd, groupname, usernick, itemid);
			// The connection is opened before the reader is created and closed only after the
			// reader is closed.
			db.Open();
			OleDbDataReader myReader = db.ExecuteCmd4Reader(myCmd);
			if (myReader.Read())
			{
				flag = false;
			}
			myReader.Close();
			db.Close();
			return flag;
		}

        /// <summary>
		/// 设置查询参数
		/// </summary>
        private static void SetParameters(OleDbCommand cmd, params object[] values)
        {
            // Commands such as myCmd in LoadSelectedNodeData are reused with new SQL, so old
            // parameters are dropped first. Otherwise the new values would be appended after them.
            cmd.Parameters.Clear();
            foreach (object value in values)
            {
                // OleDb binds parameters by position and ignores the "?" name, so values must come
                // in placeholder order. For example, (cmd, "g", "s") on "groupname=? and
                // usernick=?" binds "g" to groupname.
                cmd.Parameters.AddWithValue("?", value);
            }
        }

        /// <summary>
		/// 加载选中分组或店铺的宝贝信息
		/// </summary>
        private void LoadSelectedNodeData(int mode)
        {
            // Clears any earlier stop request so this run does not end on its first row.
            StopRequested = false;
            resultGrid.DataSource = null;

            // Shows the log tab while loading. The last step of this method switches to itemsTab.
            mainTabs.SelectedTab = logTab;
            if (categoryTree.SelectedNode == null)
            {
                AppendLog("请先选择分组或者店铺.", 1);
                return;
            }

            #region 判断分组,开始
            int groupType = 0;
            string groupName = "";
            string shopName = "";

            // Only the item level fills this, and it holds the item's itemid. For the group and
            // shop levels it stays "".
            string shopid = "";
            // Tree depth gives the scope. A root node is a group (0), a child is a shop (1), and a
            // grandchild is a single item (2), whose text is the item's title: its itemid is looked
            // up by that title. A deeper node is still treated as level 2 using its parent and
            // grandparent.
            if (categoryTree.SelectedNode.Parent == null)
            {
                groupType = 0;
                groupName = this.categoryTree.SelectedNode.Text;
            }
            else if (categoryTree.SelectedNode.Parent.Parent == null)
            {
                groupType = 1;
                groupName = this.categoryTree.SelectedNode.Parent.Text;
                shopName = this.categoryTree.SelectedNode.Text;
            }
            else
            {
                groupType = 2;
                groupName = this.categoryTree.SelectedNode.Parent.Parent.Text;
                shopName = this.categoryTree.SelectedNode.Parent.Text;
                // Takes the first row whose title matches. If no row matches, shopid stays "", and
                // the later item-level queries compare against "".
                DataBase dbItem = new DataBase();
                OleDbCommand itemCmd = new OleDbCommand("select itemid from copyitem where groupname=? and usernick=? and title=?");
                SetParameters(itemCmd, groupName, shopName, this.categoryTree.SelectedNode.Text);
                dbItem.Open();
                OleDbDataReader itemReader = dbItem.ExecuteCmd4Reader(itemCmd);
                if (itemReader.Read())
                {
                    shopid = itemReader.GetString(0);
                }
                itemReader.Close();
                dbItem.Close();
            }
            #endregion

            // This DataBase and command are reused for every step below. Each step resets the SQL
            // and calls SetParameters again.
            DataBase db = new DataBase();
            OleDbCommand myCmd = new OleDbCommand();

            #region 查询条件
            // mode == 2 means delete and reload. Any other value only loads rows that are still
            // rec=0.
            if (mode == 2)
            {

                AppendLog("正在删除并重新加载所有宝贝....", 1);
                switch (groupType)
                {
                    // Removes the item's copyitem row and sets its imports row back to rec=0, so
                    // the load loop below fetches it again. The shop node text is compared with
                    // supplier_shopid because the tree's shop level comes from copyitem.usernick,
                    // which FetchItemPage fills with supplier_shopid.
                    case 2:
                        myCmd.CommandText = "delete * from copyitem where groupname=? and usernick=? and itemid=?";
                        SetParameters(myCmd, groupName, shopName, shopid);
                        db.ExecuteCmdNonQuery(myCmd);

                        myCmd.CommandText = "update imports set rec=0 where groupname=? and supplier_shopid=? and supplier_iid=?";
                        SetParameters(myCmd, groupName, shopName, shopid);
                        db.ExecuteCmdNonQuery(myCmd);

                        break;

                    case 1:
                        myCmd.CommandText = "delete * from copyitem where groupname=? and usernick=?";
                        SetParameters(myCmd, groupName, shopName);
                        db.ExecuteCmdNonQuery(myCmd);

                        myCmd.CommandText = "delete * from copyitem where groupname=? and youxuan=1 and usernick=?";
                        SetParameters(myCmd, groupName, shopName);
                        db.ExecuteCmdNonQuery(myCmd);

                        myCmd.CommandText = "update imports set rec=0 where groupname=? and supplier_shopid=?";
                        SetParameters(myCmd, groupName, shopName);
                        db.ExecuteCmdNonQuery(myCmd);
                        break;

                    // Group scope: deletes the group's copyitem rows, including youxuan rows, and
                    // resets every imports row of the group to rec=0.
                    case 0:
                        myCmd.CommandText = "delete * from copyitem where groupname=?";
                        SetParameters(myCmd, groupName);
                        db.ExecuteCmdNonQuery(myCmd);

                        myCmd.CommandText = "delete * from copyitem where itemid=?";
                        SetParameters(myCmd, shopid);
                        db.ExecuteCmdNonQuery(myCmd);

                        myCmd.CommandText = "delete * from copyitem where groupname=? and youxuan=1";
                        SetParameters(myCmd, groupName);
                        db.ExecuteCmdNonQuery(myCmd);

                        myCmd.CommandText = "update imports set rec=0 where groupname=?";
                        SetParameters(myCmd, groupName);
                        db.ExecuteCmdNonQuery(myCmd);
                        break;
                }

            }
            //继续加载
            AppendLog("正在加载宝贝....", 1);
            #region where条件
            // Selects only rows still at rec=0. Without a mode 2 reset, rows already marked rec=1
            // are skipped.
            switch (groupType)
            {
                case 2:
                    myCmd.CommandText = "select * from imports where rec=0 and groupname=? and supplier_shopid=? and supplier_iid=?";
                    SetParameters(myCmd, groupName, shopName, shopid);
                    break;
                case 1:
                    myCmd.CommandText = "select * from imports where rec=0 and groupname=? and supplier_shopid=?";
                    SetParameters(myCmd, groupName, shopName);
                    break;
                case 0:
                    myCmd.CommandText = "select * from imports where rec=0 and groupname=?";
                    SetParameters(myCmd, groupName);
                    break;
            }
            #endregion
            db.Open();
            OleDbDataReader myReader = db.ExecuteCmd4Reader(myCmd);
            while (myReader.Read())
            {
                if (StopRequested)
                {
                    break;
                }
                // Reads by ordinal from "select *", so the imports columns must come in this
                // order: iid, shop id, shop name, group name.
                string supplier_iid = myReader.GetString(0);
                string supplier_shopid = myReader.GetString(1);
                string supplier_shopname = myReader.GetString(2);
                string groupname = myReader.GetString(3);
                AppendLog("loading:" + supplier_iid + "(" + supplier_shopname + ")", 1);
                //请求价格
                DataBase db1 = new DataBase();
                // The row is marked rec=1 before crawling. A row whose crawl throws is therefore
                // still treated as done until a mode 2 reload resets it.
                OleDbCommand myCmd1 = new OleDbCommand("update imports set rec = 1 where supplier_iid = ? and supplier_shopid = ? and supplier_shopname = ?");
                SetParameters(myCmd1, supplier_iid, supplier_shopid, supplier_shopname);
                db1.ExecuteCmdNonQuery(myCmd1);
                // A failing row is logged and the loop moves on to the next one.
                try
                {
                    CrawlPage(groupType, supplier_iid, supplier_shopid, supplier_shopname, groupname, 1);
                }
                catch (Exception ex)
                {
                    AppendLog("erorr[" + supplier_iid + "]:" + supplier_shopname + ";" + ex.Message, 1);
                }

                // Checked again after the crawl, so a stop requested during CrawlPage ends the
                // loop before the next row starts.
                if (StopRequested)
                {
                    break;
                }
            }
            myReader.Close();
            db.Close();
            #endregion

            #region 同步优选
            // Only the group and shop scopes sync youxuan. The item scope skips it.
            if (groupType < 2)
            {
                AppendLog("begin:同步优选宝贝", 1);
                switch (groupType)
                {
                    case 1:
                        myCmd.CommandText = "select * from youxuan where groupname=? and shopnick=?";
                        SetParameters(myCmd, groupName, shopName);
                        break;
                    case 0:
                        myCmd.CommandText = "select * from youxuan where groupname=?";
                        SetParameters(myCmd, groupName);
                        break;
                }
                db.Open();
                myReader = db.ExecuteCmd4Reader(myCmd);
                while (myReader.Read())
                {
                    // Reads youxuan by ordinal: shop id, shop nick, group name.
                    string supplier_shopid = myReader.GetString(0);
                    string supplier_shopname = myReader.GetString(1);
                    string supplier_iid = "";
                    string groupname = myReader.GetString(2);
                    AppendLog("loading:" + supplier_shopid + "(" + supplier_shopname + ")", 1);
                    //添加新宝贝记录
                    DataBase db1 = new DataBase();
                    // The not-exists condition keeps the insert from running when a youxuan row
                    // with this shopid and shopnick already exists.
                    OleDbCommand myCmd1 = new OleDbCommand("insert into youxuan(shopid,shopnick) select ? as shopid, ? as shopnick from youxuan where not exists(select 1 from youxuan where shopid=? and shopnick=?)");
                    SetParameters(myCmd1, supplier_shopid, supplier_shopname, supplier_shopid, supplier_shopname);
                    db1.ExecuteCmdNonQuery(myCmd1);
                    // Unlike the imports loop, the shop id and shop name fill the first two
                    // positions and the empty iid goes third.
                    CrawlPage(groupType, supplier_shopid, supplier_shopname, supplier_iid, groupname, 1);
                }
                myReader.Close();
                db.Close();
            }
            #endregion

            #region 查询清除宝贝ID
            // The group and shop scopes list only youxuan=0 rows. The item scope lists the single
            // itemid.
            string sqlItemSelect = "";
            List<object> queryParams = new List<object>();
            switch (groupType)
            {
                case 2:
                    sqlItemSelect = "select * from copyitem where groupname=? and usernick=? and itemid=?";
                    queryParams.Add(groupName);
                    queryParams.Add(shopName);
                    queryParams.Add(shopid);
                    break;

                case 1:
                    sqlItemSelect = "select * from copyitem where groupname=? and usernick=? and youxuan=0";
                    queryParams.Add(groupName);
                    queryParams.Add(shopName);
                    break;

                case 0:
                    sqlItemSelect = "select * from copyitem where groupname=? and youxuan=0";
                    queryParams.Add(groupName);
                    break;
            }
            // Commas separate exclusion groups, and spaces or full-width commas separate words
            // within a group. For "red blue, large", the clause is "(title not like ? or title not
            // like ?) and (title not like ?)" with %red%, %blue% and %large%. A title is hidden if
            // it has both red and blue, or if it has large.
            string sqlItemSelect_notin = filterTextBox.Text.Trim().Replace("\r","").Replace("\n","");
            if (sqlItemSelect_notin.Length > 0)
            {
                string[] ss2 = sqlItemSelect_notin.Split(',');
                string ss3 = "";
                for (int k = 0; k < ss2.Length; k++)
                {
                    string strItemName = ss2[k].Trim();
                    if (strItemName.Length > 0)
                    {
                        string[] ss = strItemName.Replace("，"," ").Split(' ');
                        string ss1 = "";
                        for (int i = 0; i < ss.Length; i++)
                        {
                            string strTag = ss[i].Trim();
                            if (strTag.Length > 0)
                            {
                                ss1 = ss1 + (ss1.Length > 0 ? " or " : "") + "title not like ?";
                                // Filter values are appended after the scope values, in the same
                                // order as their placeholders, so positional binding stays
                                // aligned.
                                queryParams.Add("%" + strTag + "%");
                            }
                        }
                        if (ss1.Length > 0)
                        {
                            ss3 = ss3 + (ss3.Length > 0 ? " and " : "") + "(" + ss1 + ")";
                        }
                    }
                }
                if (ss3.Length > 0)
                {
                    sqlItemSelect = sqlItemSelect + " and (" + ss3 + ")";
                }
            }

            myCmd.CommandText = sqlItemSelect;
            SetParameters(myCmd, queryParams.ToArray());
            #endregion

            #region 显示处理
            // ExecuteCmd4DataSet is given the table name "copyitem", and the table style mapping
            // below depends on that name.
            DataSet ds = db.ExecuteCmd4DataSet(myCmd, "copyitem");
            //只读
            ds.Tables[0].DefaultView.AllowNew = false;

            // Old table styles are cleared before rebinding so they cannot apply to the new table.
            this.resultGrid.TableStyles.Clear();

            //绑定数据
            this.resultGrid.DataSource = ds.Tables[0];

            DataGridTableStyle gridTableImp = new DataGridTableStyle();
            // A table style applies only when MappingName equals the bound table's name.
            gridTableImp.MappingName = ds.Tables[0].TableName;
            gridTableImp.RowHeadersVisible = false;
            this.resultGrid.TableStyles.Add(gridTableImp);

            //重绘
            this.resultGrid.TableStyles[0].GridColumnStyles.Clear();

            //选择列
            DataGridBoolColumn chkCol = new DataGridBoolColumn();
            // Maps the chk column to 1 and 0. With AllowNull false, a click toggles only between
            // those two values.
            chkCol.MappingName = "chk";
            chkCol.Width = 50;
            chkCol.TrueValue = 1;
            chkCol.FalseValue = 0;
            chkCol.AllowNull = false;
            chkCol.HeaderText = "∨";
            chkCol.ReadOnly = false;
            this.resultGrid.TableStyles[0].GridColumnStyles.Add(chkCol);

            //普通列
            DataGridTextBoxColumn textbox_iid = new DataGridTextBoxColumn();
            textbox_iid.MappingName = "itemid";
            textbox_iid.HeaderText = "宝贝ID";
            textbox_iid.ReadOnly = true;
            // Width 0 hides the item id, but the column stays bound in the style.
            textbox_iid.Width = 0;
            textbox_iid.NullText = "null";
            this.resultGrid.TableStyles[0].GridColumnStyles.Add(textbox_iid);

            DataGridTextBoxColumn textbox_title = new DataGridTextBoxColumn();
            textbox_title.MappingName = "title";
            textbox_title.HeaderText = "宝贝  标  题";
            textbox_title.ReadOnly = true;
            // Clicking inside the title cell's edit box calls OpenSelectedLink.
            textbox_title.Width = 289;
            //单击事件
            textbox_title.TextBox.Click += new EventHandler(OpenSelectedLink);
            this.resultGrid.TableStyles[0].GridColumnStyles.Add(textbox_title);
            #endregion

            // The exclusion notice is added only when a filter was entered. The count is the
            // number of rows left after filtering.
            AppendLog((sqlItemSelect_notin.Length>0 ? "alert:确定排除宝贝的标题[" + sqlItemSelect_notin + "],没有的表示未抓取到宝贝.\r\n":"") + "complete:已完成,这批宝贝数量：" + ds.Tables[0].Rows.Count.ToString(), 1);
            mainTabs.SelectedTab = itemsTab;
        }


        /// <summary>
        /// Runs one query per group for its shops and one per shop for its titles, each on its own
        /// DataBase. "group by" gives distinct values at each level. Title leaves are later mapped
        /// back to an itemid by LoadSelectedNodeData.
        /// </summary>
        private void LoadNavigationTree()
        {
            this.categoryTree.Nodes.Clear();
            DataBase db = new DataBase();
            OleDbCommand myCmd = new OleDbCommand("select groupname from copyitem group by groupname");
            db.Open();
            OleDbDataReader myReader = db.ExecuteCmd4Reader(myCmd);
            while (myReader.Read())
            {
                TreeNode nGroup = new TreeNode(myReader.GetString(0));
                DataBase shopDb = new DataBase();
                OleDbCommand shopCmd = new OleDbCommand("select usernick from copyitem where groupname=? group by usernick");
                SetParameters(shopCmd, myReader.GetString(0));
                shopDb.Open();
                OleDbDataReader shopReader = shopDb.ExecuteCmd4Reader(shopCmd);
                while (shopReader.Read())
                {
                    TreeNode nShop = new TreeNode(shopReader.GetString(0));
                    DataBase titleDb = new DataBase();
                    OleDbCommand titleCmd = new OleDbCommand("select title from copyitem where groupname=? and usernick=? group by title");
                    SetParameters(titleCmd, myReader.GetString(0), shopReader.GetString(0));
                    titleDb.Open();
                    OleDbDataReader titleReader = titleDb.ExecuteCmd4Reader(titleCmd);
                    while (titleReader.Read())
                    {
                        nShop.Nodes.Add(new TreeNode(titleReader.GetString(0)));

                    }
                    titleReader.Close();
                    titleDb.Close();
                    nGroup.Nodes.Add(nShop);
                }

                shopReader.Close();
                shopDb.Close();
                this.categoryTree.Nodes.Add(nGroup);
            }
            myReader.Close();
            db.Close();
        }
        #region api

        public CookieContainer Login()
        {

            // A new cookie jar replaces the old one on each login and is returned, so later
            // requests can reuse the session.
            cookieJar = new CookieContainer();
            String prodata = "m=submitLogin&LoginForm[username]=YOUR_USERNAME&LoginForm[password]=YOUR_PASSWORD";
            //请求实体转码
            byte[] bytesToDecode = Encoding.GetEncoding("UTF-8").GetBytes(prodata);


            HttpWebRequest webLogin = (HttpWebRequest)WebRequest.Create("http://www.supplier.example/c/user/");
            webLogin.KeepAlive = false;
            webLogin.Method = "POST";
            webLogin.ContentType = "application/x-www-form-urlencoded";
            webLogin.ContentLength = bytesToDecode.Length;

            //发送POST数据   
            Stream stdin = webLogin.GetRequestStream();
            stdin.Write(bytesToDecode, 0, bytesToDecode.Length);

            //关闭流
            stdin.Close();

            //获取Cookie
            webLogin.CookieContainer = cookieJar;
            HttpWebResponse webLoginResponse = (HttpWebResponse)webLogin.GetResponse();
            cookieJar.Add(webLoginResponse.Cookies);

            //webLoginSR为获取html源代码
            StreamReader webLoginSR = new StreamReader(webLoginResponse.GetResponseStream(), Encoding.Default);
            string webLoginSRCode = webLoginSR.ReadToEnd();
            webLoginSR.Close();
            // Login success is judged only by finding the marker text in the response HTML.
            if (webLoginSRCode.IndexOf("操作成功") > 0)
            {
                isLoggedIn = true;
            }
            else
            {
                isLoggedIn = false;
            }
            return cookieJar;
        }

        [STAThread]
        private static void Main()
        {
            // Both forms are stored in static fields. Only frmReg runs the message loop, and Form1
            // is created here but not shown.
            mymain = new Form1();
            myreg = new frmReg();
            Application.Run(myreg);
        }
        #endregion




        private bool IsExpectedValue(string strData)
        {
            // This is an exact, case-sensitive comparison with a fixed string, and a null argument
            // throws.
            return strData.Equals("1211");
        }

        /// <summary>
        /// post请求
        /// </summary>
        /// <param name="url"></param>
        /// <param name="data"></param>
        private void PostData(string url, string data)
        {
            // The response body is read and thrown away. The only effect is the POST itself.
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(data);

            HttpWebRequest instanceWebRequest = (HttpWebRequest)HttpWebRequest.Create(url);
            instanceWebRequest.Method = "POST";
            instanceWebRequest.ContentType = "application/x-www-form-urlencoded";
            instanceWebRequest.ContentLength = bytes.Length;
            Stream stream = instanceWebRequest.GetRequestStream();
            stream.Write(bytes, 0, bytes.Length);

            stream.Close();
            HttpWebResponse webresponse = (HttpWebResponse)instanceWebRequest.GetResponse();
            StreamReader webstream = new StreamReader(webresponse.GetResponseStream(), System.Text.Encoding.Default);
            webstream.ReadToEnd();
            webstream.Close();
            webresponse.Close();
        }

        /// <summary>
        /// Fetches one listing page, writes every item block found into copyitem, and returns the
        /// page count the page reports. Page 1 uses listUrl as given; later pages rewrite the
        /// "/auctions/" segment, so a URL without that segment requests page 1 again.
        /// </summary>
        private int FetchItemPage(int groupType, string supplier_iid, string supplier_shopid, string groupname, string listUrl, int pageIndex)
        {
            if (pageIndex > 1)
            {
                // For example, page 3 of ".../auctions/" becomes ".../auctions/list_page_3.htm".
                listUrl = listUrl.Replace("/auctions/","/auctions/list_page_"+pageIndex.ToString()+".htm");
            }
            HttpWebRequest WebRequestObject = (HttpWebRequest)HttpWebRequest.Create(listUrl);

            // No cookie container is attached, so this request does not carry the Login session
            // cookies.
            HttpWebResponse Response = (HttpWebResponse)WebRequestObject.GetResponse();
            StreamReader sr = new StreamReader(Response.GetResponseStream(), System.Text.Encoding.Default);
            string page = sr.ReadToEnd();
            sr.Close();

            // Skips the 12 characters of "\"totalPage\":" and takes the next 16, then cuts at the
            // first "}". If the key is missing, IndexOf gives -1 and the start lands at offset 11,
            // and if there is no "}" in those 16 characters, Substring throws.
            string totalPage = page.Substring(page.IndexOf("\"totalPage\":") + 12, 16);
            totalPage = totalPage.Substring(0, totalPage.IndexOf("}"));


            //获取产品区域
            page = page.Substring(page.IndexOf("\"itemsInfo\""));


            // The page now starts with "\"itemsInfo\"", so the item marker cannot be at position
            // 0, and "> 0" means the marker was found.
            int pos = page.IndexOf("{\"itemId\":");
            DataBase db = new DataBase();
            OleDbCommand myCmd = new OleDbCommand();
            int itemCount=0;
            string itemId, title;
            while (pos > 0)
            {
                // Skips 13 characters from the start of the 10-character marker, then takes a
                // fixed 32 characters as the item id.
                page = page.Substring(pos + 13);
                itemId = page.Substring(0, 32);
                // Adds 13, the length of "\"itemTitle\":\"". The title then runs up to the next
                // quote, so a title with an escaped quote is cut there.
                page = page.Substring(page.IndexOf("\"itemTitle\":\"") + 13);
                title = page.Substring(0, page.IndexOf("\"")).Trim();

                myCmd.CommandText = "insert into copyitem (itemid,usernick,groupname,title,imgname) values(?,?,?,?,?)";
                // The values go in the column order of the insert, so supplier_iid becomes itemid,
                // supplier_shopid becomes usernick and the 32-character itemId slice becomes imgname.
                SetParameters(myCmd, supplier_iid, supplier_shopid, groupname, title, itemId);
                db.ExecuteCmdNonQuery(myCmd);

                // The search restarts after the title just read, so each item block is inserted
                // once.
                pos = page.IndexOf("{\"itemId\":");
                itemCount++;
            }

            AppendLog("请求:" + supplier_iid + "(" + groupname + ")  page:" + pageIndex.ToString() + "  j:" + itemCount.ToString(), 1);

            // int.Parse throws FormatException if the text before "}" is not an integer.
            return int.Parse(totalPage);
        }
    }
}
