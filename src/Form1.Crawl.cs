/*
 * Crawls list pages, downloads images and provides small text helpers for the main form. CrawlPage
 * fetches a page, cuts out the block between the detail header and the attributes list, and stores
 * each link found there in 複製項目網址 unless it is already present. It then calls itself on the
 * next-page link it found, raising flag by one each time. DownloadImage runs as a thread on
 * DownloadUrl, DownloadPath and Referer. It marks a few single pixels, saves the image as GIF or
 * JPEG and reports through DownloadState. Both methods keep a step counter that shows in their
 * error log lines to place a failure.
 */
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
            // step records how far parsing got; the catch logs it before the message, so "14" plus
            // a message points at the link cut.
            int step = 0;
            // The loop runs while retries >= 0, so a page is fetched at most three times before
            // parsing goes on with the last result.
            int retries = 2;
            string html = "";
            int pos = 0;
            string nextPageUrl = "";
            // Removes every occurrence of shop, item and list anywhere in the URL before any
            // request is made.
            webencoded = webencoded.Replace("shop","").Replace("item","").Replace("list","");
            try {
                do {
                    if (HighQualityEnabled && false) {
                    }
                    if (StopRequested) {
                        return;
                    }
                    // Waits one second before each fetch and lets the form handle pending messages
                    // meanwhile.
                    System.Threading.Thread.Sleep(1000);
                    System.Windows.Forms.Application.DoEvents();
                    string url = webencoded;
                    string referer = "";
                    //分拣URL
                    if (url.IndexOf("&takepath") > 0) {
                        referer = webencoded;
                        System.DateTime epoch = new System.DateTime(1970, 1, 1);
                        string ticks = ((System.DateTime.Now.Ticks - epoch.Ticks) / 10000).ToString();
                        url = url + "&timest=" + ticks;
                    }
                    if (referer.Length > 0) {
                        html = FetchTextWithReferer(url, referer).Replace("&amp;", "&");
                    }
                    else {
                        html = FetchText(url).Replace("&amp;", "&");
                    }
                    // A removed-from-sale marker ends this page with a log line and no retry.
                    if (html.IndexOf("该宝贝已下架") > 0) {
                        this.AppendLog(":" + listmakepath + " - " + referurl + " - " + ssid + " - " + flag + "为非网上销售宝贝!!", 1);
                        return;
                    }
                    else {
                        html = html.Replace("&quot;", "\"");
                        step = 1;
                        // The next-page link is looked for just before the last occurrence of
                        // either host; only a hit at position 20 or beyond is used.
                        pos = html.LastIndexOf("db.s.taobao.com");
                        if ((pos < 1)) {
                            pos = html.LastIndexOf("http://d.s.taobao.com");
                        }
                        step = 2;
                        nextPageUrl = "";
                        if ((pos >= 20)) {
                            step = 3;
                            nextPageUrl = html.Substring(0, pos);
                            nextPageUrl = nextPageUrl.Substring(nextPageUrl.LastIndexOf(" "));
                            step = 4;
                            if (((nextPageUrl.IndexOf("/>") > 0) || (nextPageUrl.IndexOf("/") > 0))) {
                                nextPageUrl = "";
                            }
                            else {
                                if ((nextPageUrl.IndexOf("<input type=\"hidden\"") > 0)) {
                                    pos = nextPageUrl.LastIndexOf("value=");
                                    if ((pos > 0)) {
                                        step = 5;
                                        nextPageUrl = nextPageUrl.Substring(pos);
                                        step = 6;
                                        nextPageUrl = nextPageUrl.Substring(0, nextPageUrl.IndexOf(">")).Replace(">", "").Replace("<", "").Replace("value=\"", "http://");
                                        step = 7;
                                    }
                                }
                                else {
                                    nextPageUrl = "";
                                }
                            }
                        }
                        step = 8;
                        // Finding the property block marks a good page and ends the retries; a
                        // page without it uses up one retry.
                        pos = html.IndexOf("<dl class=\"tb-prop tm-preview-prop\">");
                        if ((pos >= 0)) {
                            break;
                        }
                        retries = (retries - 1);
                    }
                } while ((retries >= 0));
                // HTML before the block is dropped only when the block was found past position 0.
                if ((pos > 0)) {
                    html = html.Substring(pos);
                }
                step = 9;
                pos = html.IndexOf("<li class=\"tb-detail-hd\">");
                if ((pos < 1)) {
                    pos = html.IndexOf("<li class=\"tb-detail-hd\">");
                }
                if ((pos < 1)) {
                    pos = html.IndexOf("<li class=\"tb-detail-hd\">");
                }
                // A page with no detail header logs a no-data line, stores nothing, and does not
                // follow the next-page link.
                if ((pos < 1)) {
                    this.AppendLog(":" + listmakepath + " - " + referurl + " - " + ssid + " - " + flag + "！！！！无数据読取！！！！！！", 1);
                }
                else {
                    // Skipping two characters stops the header's own <li from matching the search
                    // below.
                    html = html.Substring((pos + 2));
                    step = 10;
                    pos = html.IndexOf("<ul class=\"attributes-list\">");
                    if ((pos < 0)) {
                        pos = html.IndexOf("<ol class=\"attributes-list\">");
                    }
                    // Only text before the attributes list is kept. If neither list tag exists,
                    // pos is -1, Substring throws, and the catch handles the page.
                    html = html.Substring(0, pos);
                    step = 11;
                    pos = html.IndexOf("<li");
                    if ((pos < 0)) {
                        pos = html.IndexOf("<LI");
                    }
                    // One connection object serves the whole page; it is opened and closed around
                    // each lookup and insert.
                    DataBase db = new DataBase();
                    System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand();
                    int added = 0;
                    int repeated = 0;
                    System.Threading.Thread.Sleep(1000);
                    System.Windows.Forms.Application.DoEvents();
                    // Each pass moves html forward: past the tag start, then to one of three link
                    // markers. It then reads up to "> as the link and the text up to the next < as
                    // itemid.
                    while ((pos > 0)) {
                        if (StopRequested) {
                            return;
                        }
                        step = 12;
                        html = html.Substring(pos);
                        int cut = html.IndexOf(">");
                        if ((cut < 0)) {
                            cut = html.IndexOf(">");
                        }
                        step = 13;
                        if ((cut > 0)) {
                            html = html.Substring(cut);
                        }
                        step = 14;
                        cut=html.IndexOf("<div class=\"tb-detail-hd\">属性</div>");
                        if ((cut < 0)) {
                            cut = html.IndexOf("</li><li><a href=\"http://");
                        }
                        if ((cut < 0)) {
                            cut = html.IndexOf("</li><li><a href=\"http");
                        }
                        html = html.Substring(cut);
                        string linkText = html.Substring(0, html.IndexOf("\">"));
                        // Trailing & characters are trimmed, so a link with and without them
                        // counts as the same entry.
                        string link = linkText.TrimEnd('&');
                        step = 15;
                        html = html.Substring(((html.IndexOf(">") + 1)));
                        // Dots become dashes and &nbsp; becomes a space in the item id; the link,
                        // not the id, is the duplicate key.
                        string itemid = html.Substring(0, html.IndexOf("<")).Trim().Replace(".", "-").Replace("<", "").Replace("&nbsp;", " ").Replace("&#26131;&#30861;-&#26131;&#30861;", "易碎-易碎");
                        cmd.Parameters.Clear();
                        // A link already in the table counts as repeated and is not inserted
                        // again.
                        cmd.CommandText = "select * from 複製項目網址 where 項目網址=?";
                        cmd.Parameters.AddWithValue("@url", link);
                        db.Open();
                        System.Data.OleDb.OleDbDataReader reader = db.ExecuteCmd4Reader(cmd);
                        if (reader.Read()) {
                            repeated = (repeated + 1);
                            reader.Close();
                            db.Close();
                        }
                        else {
                            reader.Close();
                            db.Close();
                            cmd.Parameters.Clear();
                            cmd.CommandText = "insert into 複製項目網址(生成目錄,來路,用戶ID,項目ID,項目網址) values(?,?,?,?,?)";
                            cmd.Parameters.AddWithValue("@makepath", listmakepath);
                            cmd.Parameters.AddWithValue("@referer", referurl);
                            cmd.Parameters.AddWithValue("@ssid", ssid);
                            cmd.Parameters.AddWithValue("@itemid", itemid);
                            cmd.Parameters.AddWithValue("@url", link);
                            try {
                                db.ExecuteCmdNonQuery(cmd);
                                added = (added + 1);
                            }
                            catch (System.Exception ex) {
                                // An insert error whose text mentions an index or primary index is
                                // logged as an invalid item id instead of the raw message; the
                                // loop goes on either way.
                                if ((ex.Message.IndexOf("索引或主索引") > 0)) {
                                    this.AppendLog(("無效的項目ID:" 
                                                    + (itemid + "-->項目網址跳轉！！！！")), 1);
                                }
                                else {
                                    this.AppendLog(ex.Message, 1);
                                }
                            }
                        }
                        // The next link starts at the next attributes-list-item; when none is
                        // left, pos is -1 and the loop ends.
                        pos = html.IndexOf("<li class=\"attributes-list-item\">");
                        if ((pos < 0)) {
                            pos = html.IndexOf("<LI class=\"attributes-list-item\">");
                        }
                    }
                    // One summary line per page. For example, flag 2 with 5 added and 1 repeated
                    // ends in 2次5：新增数：1；宝贝ID重复！！.
                    this.AppendLog((":" 
                                    + (listmakepath + (" - " 
                                    + (referurl + (" - " 
                                    + (ssid + (" - " 
                                    + (flag + "次" 
                                    + (added + ("：新增数：" 
                                    + (repeated > 0 ? (repeated + "；宝贝ID重复！！") : ""))))))))))), 
                            1);
                    System.Threading.Thread.Sleep(500);
                    System.Windows.Forms.Application.DoEvents();
                    System.Threading.Thread.Sleep(500);
                    System.Windows.Forms.Application.DoEvents();
                    // A next link longer than two characters is followed. The call is recursive,
                    // so each further page nests one call with its own catch.
                    if (((nextPageUrl.Length > 2) && !StopRequested)) {
                        flag = (flag + 1);
                        System.Threading.Thread.Sleep(500);
                        System.Windows.Forms.Application.DoEvents();
                        System.Threading.Thread.Sleep(500);
                        System.Windows.Forms.Application.DoEvents();
                        CrawlPage(num, listmakepath, referurl, ssid, nextPageUrl, flag);
                        System.Threading.Thread.Sleep(500);
                        System.Windows.Forms.Application.DoEvents();
                    }
                }
            }
            catch (System.Exception exp) {
                // Logs the step and message, then overwrites buf-html.txt beside the executable
                // with the HTML as it stood at the failure.
                this.AppendLog((step + exp.Message), 1);
                System.IO.StreamWriter dump = new System.IO.StreamWriter((System.Windows.Forms.Application.StartupPath + "\\buf-html.txt"), false);
                dump.WriteLine(html);
                dump.Close();
            }
        }

        /// <summary>
        /// 打开淘宝网页
        /// </summary>
        private void OpenLink() {
            // Other schemes or local paths in OpenTarget are never started.
            if (IsWebLink(OpenTarget)) {
                System.Diagnostics.Process.Start(OpenTarget);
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
            // Spins, yielding its time slice, until DownloadState is 0. The inputs are then copied
            // to locals, so later changes to the shared fields do not affect this download.
            while ((this.DownloadState > 0)) {
                System.Threading.Thread.Sleep(0);
            }
            string url = DownloadUrl;
            string path = DownloadPath;
            string referer = Referer;
            int step = 0;
            try {
                System.Net.HttpWebRequest myReq = ((System.Net.HttpWebRequest)(System.Net.WebRequest.Create(url)));
                myReq.Timeout = 30000;
                myReq.Referer = referer;
                step = 1;
                myReq.KeepAlive = true;
                System.Net.HttpWebResponse response = ((System.Net.HttpWebResponse)(myReq.GetResponse()));
                step = 2;
                // An HTML content type switches the target name from .jpg to .gif and publishes
                // the new path through DownloadPath.
                if ((response.ContentType.ToLower().IndexOf("text/html") >= 0)) {
                    response.Close();
                    path = path.Replace(".jpg",".gif");
                    DownloadPath = path;
                }
                step = 3;
                step = 31;
                // Step 31 marks decoding. A failure there is not logged below but still sets
                // DownloadState.
                Bitmap img = new Bitmap(response.GetResponseStream());
                step = 32;
                try {
                    System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(img);
                    step = 33;
                    // The quality settings only matter for the lines drawn below.
                    if (HighQualityEnabled) {
                        step = 34;
                        g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                        g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                        g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                        step = 4;
                    }
                    else {
                        step = 35;
                        g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.Low;
                        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighSpeed;
                        step = 5;
                    }
                    // Images over 30 pixels on both sides get a few single-pixel lines: one beside
                    // the centre and others at random points. Each random coordinate runs from 0
                    // to size minus 11, for example 0 to 89 for a width of 100.
                    if (((img.Width > 30) && (img.Height > 30))) {
                        System.Random random = new System.Random(((int)(System.DateTime.Now.Ticks)));
                        g.DrawLine(System.Drawing.Pens.Black, new System.Drawing.Point(img.Width / 2, img.Height / 2), new System.Drawing.Point((img.Width / 2 + 1), img.Height / 2));
                        int rx = random.Next(0, img.Width - 10);
                        int ry = random.Next(0, img.Height - 10);
                        step = 6;
                        g.DrawLine(System.Drawing.Pens.Yellow, new System.Drawing.Point(rx, ry), new System.Drawing.Point(rx, ry + 1));
                        g.DrawLine(System.Drawing.Pens.Black, new System.Drawing.Point(rx, img.Height), new System.Drawing.Point((rx + 1), img.Height));
                        rx = random.Next(0, img.Width - 10);
                        ry = random.Next(0, img.Height - 10);
                        step = 7;
                        g.DrawLine(System.Drawing.Pens.Black, new System.Drawing.Point(rx, ry), new System.Drawing.Point(rx + 1, ry));
                        g.DrawLine(System.Drawing.Pens.Black, new System.Drawing.Point(img.Width, ry), new System.Drawing.Point(img.Width, ry + 1));
                        rx = random.Next(0, img.Width - 10);
                        ry = random.Next(0, img.Height - 10);
                        g.DrawLine(System.Drawing.Pens.Black, new System.Drawing.Point(rx, ry), new System.Drawing.Point((rx + 1), (ry + 1)));
                    }
                    step = 8;
                    // The format follows the path: any path containing gif, in any case, is saved
                    // as GIF, and anything else as JPEG.
                    if ((path.ToLower().IndexOf("gif") >= 0)) {
                        img.Save(path, System.Drawing.Imaging.ImageFormat.Gif);
                    }
                    else {
                        img.Save(path, System.Drawing.Imaging.ImageFormat.Jpeg);
                    }
                    step = 9;
                    response.Close();
                    g.Dispose();
                }
                catch (System.Exception) {
                    // If drawing on the decoded bitmap fails, for example because
                    // Graphics.FromImage throws on an indexed pixel format, the image is copied
                    // onto a new bitmap of the same size and resolution. The copy is marked and
                    // saved the same way; a second failure reaches the outer catch.
                    try {
                        step = 10;
                        Bitmap copy = new Bitmap(img.Width, img.Height);
                        copy.SetResolution(img.HorizontalResolution, img.VerticalResolution);
                        System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(copy);
                        if (HighQualityEnabled) {
                            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                            g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                        }
                        else {
                            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.Low;
                            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighSpeed;
                        }
                        step = 11;
                        g.DrawImage(img, 0, 0);
                        g.DrawLine(System.Drawing.Pens.Black, new System.Drawing.Point(img.Width / 2, img.Height / 2), new System.Drawing.Point(img.Width / 2, img.Height / 2 + 1));
                        g.DrawLine(System.Drawing.Pens.Black, new System.Drawing.Point(0, 0), new System.Drawing.Point(0, 1));
                        step = 12;
                        if ((path.ToLower().IndexOf("gif") >= 0)) {
                            copy.Save(path, System.Drawing.Imaging.ImageFormat.Gif);
                        }
                        else {
                            copy.Save(path, System.Drawing.Imaging.ImageFormat.Jpeg);
                        }
                        response.Close();
                        g.Dispose();
                    }
                    catch (System.Exception inner) {
                        throw inner;
                    }
                }
                // 2 is set only after the file is saved.
                DownloadState = 2;
            }
            catch (System.Exception exp) {
                if ((step != 31)) {
                    this.AppendLog((step + ("图片转换：" 
                                + (exp.Message + url))), 1);
                }
                // A message containing 404 sets 404, kept apart from 3 for every other failure.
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
            string result = url;
            try {
                // Without //, :80 is appended. Otherwise slashes are added until six characters
                // follow the first slash of //. For example, a//b has md 2 and becomes a//b////,
                // while text that already has six or more is returned unchanged.
                int nd = result.IndexOf("//");
                if ((nd < 0)) {
                    return (result + ":80");
                }
                else {
                    int md = (result.Length - nd - 1);
                    for (int k = 0; (k < (6 - md)); k = (k + 1)) {
                        result = (result + "/");
                    }
                    return result;
                }
            }
            catch (System.Exception) {
                return result;
            }
        }
        
        /// <summary>
        /// logs输出
        /// </summary>
        /// <param name="text">保存内容</param>
        /// <param name="type">内容类型</param>
        private void AppendLog(string text,int type) {
            // Type 3 is never shown. Other text is stamped HH:mm:ss and appended, and once the box
            // passes 200000 characters it is emptied first.
            if ((type != 3)) {
                if ((this.LogBox.TextLength > 200000)) {
                    this.LogBox.Text = "";
                    this.LogBox.Clear();
                }
                text = ((System.DateTime.Now.ToString("HH:mm:ss") 
                            + (text + "\r\n")));
                try {
                    // Append errors are ignored, so logging never interrupts a crawl.
                    this.LogBox.AppendText(text);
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
            // Handles queued window messages whenever the event it is attached to fires.
            System.Windows.Forms.Application.DoEvents();
        }
        
        /// <summary>
        /// 水印测试
        /// </summary>
        public void TestWatermark() {
            // Reads testimg.jpg beside the executable, changes every pixel's colour and saves the
            // result as testimg-.jpg in the same folder.
            Bitmap myimg = ((Bitmap)(System.Drawing.Image.FromFile((System.Windows.Forms.Application.StartupPath + "\\testimg.jpg"))));
            System.Random rd = new System.Random(((int)(System.DateTime.Now.Ticks)));
            // Next(1, 1) always returns 1, so every pixel is visited.
            for (int rx = 0; (rx < myimg.Width); rx = (rx + rd.Next(1, 1))) {
                for (int ry = 0; (ry < myimg.Height); ry = (ry + rd.Next(1, 1))) {
                    Color x = myimg.GetPixel(rx, ry);
                    int r = x.R;
                    int g = x.G;
                    int b = x.B;
                    // Each channel moves by 1 to 44: up below 210 and down from 210. Values
                    // therefore stay within range; for example, 209 rises at most to 253 and 210
                    // falls at least to 166.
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
            // Expects the sender to be a TextBox hosted in the DataGrid. Column 1 of the current
            // row is read as the link and opened only if it is an http or https URL.
            System.Windows.Forms.DataGrid wsDataGrid = ((System.Windows.Forms.DataGrid)(((System.Windows.Forms.TextBox)(sender)).Parent));
            string link = wsDataGrid[wsDataGrid.CurrentCell.RowNumber, 1].ToString();
            if (IsWebLink(link)) {
                System.Diagnostics.Process.Start(link);
            }
        }
        
        /// <summary>
        /// 取前若干段
        /// </summary>
        /// <param name="text">原文</param>
        private string TakeFirstParts(string text) {
            if ((this.MaxParts == 0)) {
                return text;
            }
            // Keeps at most MaxParts ;-separated parts, each followed by ;. For example, MaxParts
            // 2 on a;b;c gives a;b;, and text without a trailing ; gains one.
            string[] strbox = text.Split(';');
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
            // Cuts the text to its first 15 characters; shorter text is returned as is.
            if ((words.Length > 15)) {
                return words.Substring(0, 15);
            }
            return words;
        }
    }
}
