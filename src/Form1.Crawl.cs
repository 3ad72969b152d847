namespace CopyPP {
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    
    /// <summary>
    /// 淘宝复制软件
    /// </summary>
    public partial class Form1 : System.Windows.Forms.Form {
        
        /// <summary>
        /// 開始拷貝寶貝
        /// </summary>
        /// <param name="num">寶貝ID</param>
        /// <param name="listmakepath">生成目錄</param>
        /// <param name="referurl">来路</param>
        /// <param name="ssid">用戶id</param>
        /// <param name="webencoded">網址</param>
        /// <param name="flag">處理次序</param>
        private void CrawlPage(int num, string listmakepath, string referurl, string ssid, string webencoded, int flag) {
            int sp = 0;
            int st = 2;
            string cs = "";
            int tid = 0;
            string sc = "";
            webencoded = webencoded.Replace("shop","").Replace("item","").Replace("list","");
            try {
                do {
                    if (HighQualityEnabled && false) {
                    }
                    if (StopRequested) {
                        return;
                    }
                    System.Threading.Thread.Sleep(1000);
                    System.Windows.Forms.Application.DoEvents();
                    string gu = webencoded;
                    string sn = "";
                    //分拣URL
                    if (gu.IndexOf("&takepath") > 0) {
                        sn = webencoded;
                        System.DateTime stu = new System.DateTime(1970, 1, 1);
                        string ticks = ((System.DateTime.Now.Ticks - stu.Ticks) / 10000).ToString();
                        gu = gu + "&timest=" + ticks;
                    }
                    if (sn.Length > 0) {
                        cs = FetchTextWithReferer(gu, sn).Replace("&amp;", "&");
                    }
                    else {
                        cs = FetchText(gu).Replace("&amp;", "&");
                    }
                    if (cs.IndexOf("该宝贝已下架") > 0) {
                        this.AppendLog(":" + listmakepath + " - " + referurl + " - " + ssid + " - " + flag + "为非网上销售宝贝!!", 1);
                        return;
                    }
                    else {
                        cs = cs.Replace("&quot;", "\"");
                        sp = 1;
                        tid = cs.LastIndexOf("db.s.taobao.com");
                        if ((tid < 1)) {
                            tid = cs.LastIndexOf("http://d.s.taobao.com");
                        }
                        sp = 2;
                        sc = "";
                        if ((tid >= 20)) {
                            sp = 3;
                            sc = cs.Substring(0, tid);
                            sc = sc.Substring(sc.LastIndexOf(" "));
                            sp = 4;
                            if (((sc.IndexOf("/>") > 0) || (sc.IndexOf("/") > 0))) {
                                sc = "";
                            }
                            else {
                                if ((sc.IndexOf("<input type=\"hidden\"") > 0)) {
                                    tid = sc.LastIndexOf("value=");
                                    if ((tid > 0)) {
                                        sp = 5;
                                        sc = sc.Substring(tid);
                                        sp = 6;
                                        sc = sc.Substring(0, sc.IndexOf(">")).Replace(">", "").Replace("<", "").Replace("value=\"", "http://");
                                        sp = 7;
                                    }
                                }
                                else {
                                    sc = "";
                                }
                            }
                        }
                        sp = 8;
                        tid = cs.IndexOf("<dl class=\"tb-prop tm-preview-prop\">");
                        if ((tid >= 0)) {
                            break;
                        }
                        st = (st - 1);
                    }
                } while ((st >= 0));
                if ((tid > 0)) {
                    cs = cs.Substring(tid);
                }
                sp = 9;
                tid = cs.IndexOf("<li class=\"tb-detail-hd\">");
                if ((tid < 1)) {
                    tid = cs.IndexOf("<li class=\"tb-detail-hd\">");
                }
                if ((tid < 1)) {
                    tid = cs.IndexOf("<li class=\"tb-detail-hd\">");
                }
                if ((tid < 1)) {
                    this.AppendLog(":" + listmakepath + " - " + referurl + " - " + ssid + " - " + flag + "！！！！无数据読取！！！！！！", 1);
                }
                else {
                    cs = cs.Substring((tid + 2));
                    sp = 10;
                    tid = cs.IndexOf("<ul class=\"attributes-list\">");
                    if ((tid < 0)) {
                        tid = cs.IndexOf("<ol class=\"attributes-list\">");
                    }
                    cs = cs.Substring(0, tid);
                    sp = 11;
                    tid = cs.IndexOf("<li");
                    if ((tid < 0)) {
                        tid = cs.IndexOf("<LI");
                    }
                    DataBase wqh = new DataBase();
                    System.Data.OleDb.OleDbCommand wmc = new System.Data.OleDb.OleDbCommand();
                    int wc = 0;
                    int nc = 0;
                    System.Threading.Thread.Sleep(1000);
                    System.Windows.Forms.Application.DoEvents();
                    while ((tid > 0)) {
                        if (StopRequested) {
                            return;
                        }
                        sp = 12;
                        cs = cs.Substring(tid);
                        int cntid = cs.IndexOf(">");
                        if ((cntid < 0)) {
                            cntid = cs.IndexOf(">");
                        }
                        sp = 13;
                        if ((cntid > 0)) {
                            cs = cs.Substring(cntid);
                        }
                        sp = 14;
                        cntid=cs.IndexOf("<div class=\"tb-detail-hd\">属性</div>");
                        if ((cntid < 0)) {
                            cntid = cs.IndexOf("</li><li><a href=\"http://");
                        }
                        if ((cntid < 0)) {
                            cntid = cs.IndexOf("</li><li><a href=\"http");
                        }
                        cs = cs.Substring(cntid);
                        string tc = cs.Substring(0, cs.IndexOf("\">"));
                        string sql = tc.TrimEnd('&');
                        sp = 15;
                        cs = cs.Substring(((cs.IndexOf(">") + 1)));
                        string itemid = cs.Substring(0, cs.IndexOf("<")).Trim().Replace(".", "-").Replace("<", "").Replace("&nbsp;", " ").Replace("&#26131;&#30861;-&#26131;&#30861;", "易碎-易碎");
                        wmc.Parameters.Clear();
                        wmc.CommandText = "select * from 複製項目網址 where 項目網址=?";
                        wmc.Parameters.AddWithValue("@url", sql);
                        wqh.Open();
                        System.Data.OleDb.OleDbDataReader cr = wqh.ExecuteCmd4Reader(wmc);
                        if (cr.Read()) {
                            nc = (nc + 1);
                            cr.Close();
                            wqh.Close();
                        }
                        else {
                            cr.Close();
                            wqh.Close();
                            wmc.Parameters.Clear();
                            wmc.CommandText = "insert into 複製項目網址(生成目錄,來路,用戶ID,項目ID,項目網址) values(?,?,?,?,?)";
                            wmc.Parameters.AddWithValue("@makepath", listmakepath);
                            wmc.Parameters.AddWithValue("@referer", referurl);
                            wmc.Parameters.AddWithValue("@ssid", ssid);
                            wmc.Parameters.AddWithValue("@itemid", itemid);
                            wmc.Parameters.AddWithValue("@url", sql);
                            try {
                                wqh.ExecuteCmdNonQuery(wmc);
                                wc = (wc + 1);
                            }
                            catch (System.Exception ce) {
                                if ((ce.Message.IndexOf("索引或主索引") > 0)) {
                                    this.AppendLog(("無效的項目ID:" 
                                                    + (itemid + "-->項目網址跳轉！！！！")), 1);
                                }
                                else {
                                    this.AppendLog(ce.Message, 1);
                                }
                            }
                        }
                        tid = cs.IndexOf("<li class=\"attributes-list-item\">");
                        if ((tid < 0)) {
                            tid = cs.IndexOf("<LI class=\"attributes-list-item\">");
                        }
                    }
                    this.AppendLog((":" 
                                    + (listmakepath + (" - " 
                                    + (referurl + (" - " 
                                    + (ssid + (" - " 
                                    + (flag + "次" 
                                    + (wc + ("：新增数：" 
                                    + (nc > 0 ? (nc + "；宝贝ID重复！！") : ""))))))))))), 
                            1);
                    System.Threading.Thread.Sleep(500);
                    System.Windows.Forms.Application.DoEvents();
                    System.Threading.Thread.Sleep(500);
                    System.Windows.Forms.Application.DoEvents();
                    if (((sc.Length > 2) && !StopRequested)) {
                        flag = (flag + 1);
                        System.Threading.Thread.Sleep(500);
                        System.Windows.Forms.Application.DoEvents();
                        System.Threading.Thread.Sleep(500);
                        System.Windows.Forms.Application.DoEvents();
                        CrawlPage(num, listmakepath, referurl, ssid, sc, flag);
                        System.Threading.Thread.Sleep(500);
                        System.Windows.Forms.Application.DoEvents();
                    }
                }
            }
            catch (System.Exception exp) {
                this.AppendLog((sp + exp.Message), 1);
                System.IO.StreamWriter exl = new System.IO.StreamWriter((System.Windows.Forms.Application.StartupPath + "\\buf-html.txt"), false);
                exl.WriteLine(cs);
                exl.Close();
            }
        }

        /// <summary>
        /// 打开淘宝网页
        /// </summary>
        private void OpenLink() {
            string target = OpenTarget;
            if (IsWebLink(target)) {
                System.Diagnostics.Process.Start(target);
            }
        }

        private static bool IsWebLink(string link) {
            System.Uri uri;
            return System.Uri.TryCreate(link, System.UriKind.Absolute, out uri)
                && (uri.Scheme == System.Uri.UriSchemeHttp || uri.Scheme == System.Uri.UriSchemeHttps);
        }

        /// <summary>
        /// 線程方法下載圖片
        /// </summary>
        private void DownloadImage() {
            while ((this.DownloadState > 0)) {
                System.Threading.Thread.Sleep(0);
            }
            string scrpath = DownloadUrl;
            string aimpath = DownloadPath;
            string referurl = Referer;
            int staep = 0;
            try {
                System.Net.HttpWebRequest myReq = ((System.Net.HttpWebRequest)(System.Net.WebRequest.Create(scrpath)));
                myReq.Timeout = 30000;
                myReq.Referer = referurl;
                staep = 1;
                myReq.KeepAlive = true;
                System.Net.HttpWebResponse HWR = ((System.Net.HttpWebResponse)(myReq.GetResponse()));
                staep = 2;
                if ((HWR.ContentType.ToString().ToLower().IndexOf("text/html") >= 0)) {
                    HWR.Close();
                    aimpath = aimpath.Replace(".jpg",".gif");
                    DownloadPath = aimpath;
                }
                staep = 3;
                staep = 31;
                Bitmap img = new Bitmap(HWR.GetResponseStream());
                staep = 32;
                try {
                    System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(img);
                    staep = 33;
                    if (HighQualityEnabled) {
                        staep = 34;
                        g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                        g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                        g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                        staep = 4;
                    }
                    else {
                        staep = 35;
                        g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.Low;
                        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighSpeed;
                        staep = 5;
                    }
                    if (((img.Width > 30) && (img.Height > 30))) {
                        System.Random rd = new System.Random(((int)(System.DateTime.Now.Ticks)));
                        g.DrawLine(System.Drawing.Pens.Black, new System.Drawing.Point(img.Width / 2, img.Height / 2), new System.Drawing.Point((img.Width / 2 + 1), img.Height / 2));
                        int rx = rd.Next(0, img.Width - 10);
                        int ry = rd.Next(0, img.Height - 10);
                        staep = 6;
                        g.DrawLine(System.Drawing.Pens.Yellow, new System.Drawing.Point(rx, ry), new System.Drawing.Point(rx, ry + 1));
                        g.DrawLine(System.Drawing.Pens.Black, new System.Drawing.Point(rx, img.Height), new System.Drawing.Point((rx + 1), img.Height));
                        rx = rd.Next(0, img.Width - 10);
                        ry = rd.Next(0, img.Height - 10);
                        staep = 7;
                        g.DrawLine(System.Drawing.Pens.Black, new System.Drawing.Point(rx, ry), new System.Drawing.Point(rx + 1, ry));
                        g.DrawLine(System.Drawing.Pens.Black, new System.Drawing.Point(img.Width, ry), new System.Drawing.Point(img.Width, ry + 1));
                        rx = rd.Next(0, img.Width - 10);
                        ry = rd.Next(0, img.Height - 10);
                        g.DrawLine(System.Drawing.Pens.Black, new System.Drawing.Point(rx, ry), new System.Drawing.Point((rx + 1), (ry + 1)));
                    }
                    staep = 8;
                    if ((aimpath.ToLower().IndexOf("gif") >= 0)) {
                        img.Save(aimpath, System.Drawing.Imaging.ImageFormat.Gif);
                    }
                    else {
                        img.Save(aimpath, System.Drawing.Imaging.ImageFormat.Jpeg);
                    }
                    staep = 9;
                    HWR.Close();
                    g.Dispose();
                }
                catch (System.Exception) {
                    try {
                        staep = 10;
                        Bitmap newfrm = new Bitmap(img.Width, img.Height);
                        newfrm.SetResolution(img.HorizontalResolution, img.VerticalResolution);
                        System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(newfrm);
                        if (HighQualityEnabled) {
                            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                            g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                        }
                        else {
                            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.Low;
                            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighSpeed;
                        }
                        staep = 11;
                        g.DrawImage(img, 0, 0);
                        g.DrawLine(System.Drawing.Pens.Black, new System.Drawing.Point(img.Width / 2, img.Height / 2), new System.Drawing.Point(img.Width / 2, img.Height / 2 + 1));
                        g.DrawLine(System.Drawing.Pens.Black, new System.Drawing.Point(0, 0), new System.Drawing.Point(0, 1));
                        staep = 12;
                        if ((aimpath.ToLower().IndexOf("gif") >= 0)) {
                            newfrm.Save(aimpath, System.Drawing.Imaging.ImageFormat.Gif);
                        }
                        else {
                            newfrm.Save(aimpath, System.Drawing.Imaging.ImageFormat.Jpeg);
                        }
                        HWR.Close();
                        g.Dispose();
                    }
                    catch (System.Exception oth) {
                        throw oth;
                    }
                }
                DownloadState = 2;
            }
            catch (System.Exception exp) {
                if ((staep != 31)) {
                    this.AppendLog((staep + ("图片转换：" 
                                + (exp.Message + scrpath))), 1);
                }
                if ((exp.Message.IndexOf("404") >= 0)) {
                    DownloadState = 404;
                }
                else {
                    DownloadState = 3;
                }
            }
        }
        
        /// <summary>
        /// 补齐分隔符后的位数
        /// </summary>
        /// <param name="url">原文</param>
        private string PadDecimals(string url) {
            string tid = url;
            try {
                int nd = tid.IndexOf("//");
                if ((nd < 0)) {
                    return (tid + ":80");
                }
                else {
                    int md = (tid.Length - nd - 1);
                    for (int k = 0; (k < (6 - md)); k = (k + 1)) {
                        tid = (tid + "/");
                    }
                    return tid;
                }
            }
            catch (System.Exception) {
                return tid;
            }
        }
        
        /// <summary>
        /// logs输出
        /// </summary>
        /// <param name="tid">保存内容</param>
        /// <param name="type">内容类型</param>
        private void AppendLog(string tid,int type) {
            if ((type != 3)) {
                if ((this.LogBox.TextLength > 200000)) {
                    this.LogBox.Text = "";
                    this.LogBox.Clear();
                }
                tid = ((System.DateTime.Now.ToString("HH:mm:ss") 
                            + (tid + "\r\n")));
                try {
                    this.LogBox.AppendText(tid);
                } catch (System.Exception) {
                }
            }
        }
        
        /// <summary>
        /// 处理消息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PumpMessages(object sender, System.EventArgs e) {
            System.Windows.Forms.Application.DoEvents();
        }
        
        /// <summary>
        /// 水印测试
        /// </summary>
        public void testimg() {
            Bitmap myimg = ((Bitmap)(System.Drawing.Image.FromFile((System.Windows.Forms.Application.StartupPath + "\\testimg.jpg"))));
            System.Random rd = new System.Random(((int)(System.DateTime.Now.Ticks)));
            for (int rx = 0; (rx < myimg.Width); rx = (rx + rd.Next(1, 1))) {
                for (int ry = 0; (ry < myimg.Height); ry = (ry + rd.Next(1, 1))) {
                    Color x = myimg.GetPixel(rx, ry);
                    int r = x.R;
                    int g = x.G;
                    int b = x.B;
                    if ((r < 210)) {
                        r = (r + rd.Next(1, 45));
                    }
                    else {
                        r = (r - rd.Next(1, 45));
                    }
                    if ((g < 210)) {
                        g = (g + rd.Next(1, 45));
                    }
                    else {
                        g = (g - rd.Next(1, 45));
                    }
                    if ((b < 210)) {
                        b = (b + rd.Next(1, 45));
                    }
                    else {
                        b = (b - rd.Next(1, 45));
                    }
                    Color z = Color.FromArgb(r, g, b);
                    myimg.SetPixel(rx, ry, z);
                }
            }
            myimg.Save((System.Windows.Forms.Application.StartupPath + "\\testimg-.jpg"));
            AppendLog(("图片转换：test"), 1);
        }

        private void OpenSelectedLink(object sender, System.EventArgs e) {
            System.Windows.Forms.DataGrid wsDataGrid = ((System.Windows.Forms.DataGrid)(((System.Windows.Forms.TextBox)(sender)).Parent));
            string link = wsDataGrid[wsDataGrid.CurrentCell.RowNumber, 1].ToString();
            if (IsWebLink(link)) {
                System.Diagnostics.Process.Start(link);
            }
        }
        
        /// <summary>
        /// 取前若干段
        /// </summary>
        /// <param name="commawd">原文</param>
        private string TakeFirstParts(string commawd) {
            if ((this.MaxParts == 0)) {
                return commawd;
            }
            string backstr = commawd;
            string[] strbox = backstr.Split(';');
            string buffer = "";
            for (int i = 0; ((i < this.MaxParts) 
                            && (i < strbox.Length)); i++) {
                buffer = (buffer + (strbox[i] + ";"));
            }
            return buffer;
        }

        /// <summary>
        /// 截断长度
        /// </summary>
        private string TruncateText(string words) {
            if ((words.Length > 15)) {
                return words.Substring(0, 15);
            }
            return words;
        }
    }
}
