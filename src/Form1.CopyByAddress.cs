/*
 * Reads item page addresses from the address box, downloads each listing page with its description
 * frame and pictures, pulls fields out of the HTML by fixed markers and character offsets, and
 * writes one row per item to a UTF-16 text file the user picks. Pictures go into a folder named
 * after that file, under names hashed from their source paths. When the skip option is on, a Jet
 * database remembers exported item ids so that later runs pass over them. Prices go through the
 * add and multiply settings, and the form's checkboxes choose which extras are fetched. CsvField
 * quotes the free-text columns.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Web;
using System.Net;
using System.IO;
using System.Text.RegularExpressions;
using System.Management;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Threading;
using utils;
using CopyPP;
using MemoryAccess;


namespace CopyPP
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Runs entirely on the UI thread; the DoEvents calls throughout keep the window responsive
        /// and are the points where a stop request can arrive. Validation happens before the save
        /// dialog, so bad input returns without creating any file.
        /// </summary>
        private void DownloadPages()
        {
            // Counts only rows actually written; skipped duplicates, invalid lines and failed
            // items are not included in the final report.
            int copiedCount = 0;
            string g_AllURL = addressTextBox.Text.Trim();
            // it is a progress marker. It is set to fixed checkpoints such as 1000 or 3000001 and
            // incremented between steps, so the number printed in an error log shows roughly which
            // parsing step threw.
            int it = 0;
            StopRequested = false;
            // Unregistered users see the daily message but may continue; the hard limit is applied
            // later inside the loop.
            if (!IsRegistered())
            {
                ShowDailyMessage();
            }

        
            // IsMatch succeeds when a digit appears anywhere, so "1.5" or even "x2" passes; text
            // that float.Parse later rejects falls back to a factor of 1.
            Regex reg = new Regex("[0-9]+");
            if (!reg.IsMatch(multiplierTextBox.Text.Trim()))
            {
                MessageBox.Show(this, "加价百分比有误，请输入数字！");
                multiplierTextBox.Focus();
                return;
            }

       

            // A rough guard on the whole box: fewer than ten characters cannot hold a usable
            // address.
            if (g_AllURL.Length < 10)
            {
                AppendLog("宝贝地址无效！", 1);
                return;
            }
            // Splitting on '\n' leaves '\r' at the end of each line typed into a Windows text box;
            // the Trim in the loop below removes it.
            string[] mm = g_AllURL.Split('\n');
            int c_URL = 0;
            // Only checks that at least one line qualifies; because of the break, c_URL is never
            // more than 1. Lines are trimmed in place here, so the main loop sees the cleaned
            // text.
            for (int i = 0; i < mm.Length; i++)
            {
                mm[i] = mm[i].Trim();
                if (mm[i].Length > 10 && mm[i].ToLower().StartsWith("http://auction"))
                {
                    c_URL++;
                    break;
                }
            }
            if (c_URL == 0)
            {
                AppendLog("您没有输入正确的地址！", 1);
                return;
            }

            // Switches to the log tab so AppendLog output is visible during the export; cancelling
            // the save dialog after this simply returns.
            mainTabs.SelectedTab = logTab;

            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = "TXT文件(*.TXT)|*.txt";
            if (sfd.ShowDialog() == DialogResult.OK)
            {
                string fileSavePath = sfd.FileName;
                // Rejects names with an extra dot. "C:\out\items.txt" becomes "items" and passes,
                // while "C:\out\v1.2.txt" leaves "v1.2" and is refused. The base name later names
                // the picture folder.
                string ff = fileSavePath.ToLower().Replace(".txt", "");
                if (ff.Substring(ff.LastIndexOf('\\') + 1).IndexOf('.') >= 0)
                {
                    MessageBox.Show("保存的文件名不能包含 . 符号！");
                    return;
                }

                //下面开始抓取宝贝
                string local_path = System.IO.Path.GetDirectoryName(fileSavePath);
                // Encoding.Unicode writes UTF-16 little-endian with a byte order mark. The header
                // string already ends in "\r\n" and WriteLine adds another line break, so a blank
                // line follows the header.
                Encoding fileEncode = Encoding.Unicode;
                StreamWriter sw = new StreamWriter(fileSavePath, false, fileEncode);
                //输出第一行。
                string ds = "宝贝名称,宝贝页面地址,计划抓取时间,宝贝图片相对地址,橱窗推荐(1/0),阿里店类别,店铺类别,预计寄送地,邮费,邮费区域\r\n";
                sw.WriteLine(ds);
                // StopRequested is also part of the loop condition, so a stop raised while an item
                // is being handled ends the loop once that item is done.
                for (int iUrl = 0; iUrl < mm.Length && !StopRequested; iUrl++)
                {
                    int maxtry = 5;
                    if (StopRequested)
                    {
                        AppendLog("------------数据采集到此结束------------------", 1);
                        sw.Close();
                        return;
                    }

                    // Unregistered runs stop on reaching index 2, so only the first two lines are
                    // processed, blank or invalid ones included. The file is closed before
                    // ExitApp.
                    if (!IsRegistered() && iUrl == 2)
                    {
                        sw.Close();
                        MessageBox.Show(CodeHelper.decode("你的试用期到了，请联系李华。"));
                        ExitApp();
                    }

                    // Lets queued window messages run; any change they make to StopRequested is
                    // caught by the check right after.
                    System.Windows.Forms.Application.DoEvents();
                    if (StopRequested)
                    {
                        AppendLog("------------数据采集已经结束------------------", 1);
                        sw.Close();
                        return;
                    }

                    // Same test as the validation loop. Other lines fall to the else branch and
                    // are logged as invalid, including an empty line left by a trailing newline.
                    if (mm[iUrl].Length > 10 && mm[iUrl].ToLower().StartsWith("http://auction"))
                    {
                        // A half-second pause before each item spaces out the page requests.
                        Thread.Sleep(500);
                        //如果URL重复抓去，则不抓第二遍
                        string url = mm[iUrl].Trim();
                        // s_url keeps the address for requests, Referer values and logs, because
                        // url is reused further down to hold the item title.
                        string s_url = mm[iUrl];
                        string p_id = "";
                        // The duplicate check runs only when the skip option is on. Otherwise p_id
                        // stays empty, which also turns off recording the id after export.
                        if (skipCopiedCheck.Checked)
                        {
                            // Any failure in the lookup, including a missing database file, is
                            // swallowed, and the item is then fetched as if it were new.
                            try
                            {
                                // The id is the text after ".id=" up to the first "&":
                                // "...?x.id=123&y=4" gives "123". An id at the end with no "&"
                                // after it is taken to the end of the line.
                                p_id = s_url.Substring(s_url.IndexOf(".id=") + 4);
                                if (p_id.IndexOf("&") > 0)
                                {
                                    p_id = p_id.Substring(0, p_id.IndexOf("&"));
                                }
                                p_id = p_id.Trim();
                                // Each check opens its own password-protected connection.
                                // ExecuteCmd4Reader needs the explicit Open first, and both the
                                // reader and the connection are closed before the result is used.
                                DataBase mydb = new DataBase("gyygheth");
                                // OleDb uses positional ? placeholders, so the name passed to
                                // AddWithValue is not matched; only the parameter's order counts.
                                OleDbCommand cmd2 = new OleDbCommand("select id from d_product where source_id=?");
                                cmd2.Parameters.AddWithValue("@source_id", p_id);
                                int has_record = 0;
                                mydb.Open();
                                OleDbDataReader dr = mydb.ExecuteCmd4Reader(cmd2);
                                if (dr.Read())
                                {
                                    has_record = 1;
                                }
                                dr.Close();
                                mydb.Close();
                                if (has_record == 1)
                                {
                                    AppendLog("宝贝 " + s_url + " 已经存在，可能曾经重复抓取。", 1);
                                    // Skips without writing a row; ids reach d_product only after
                                    // a successful export further down.
                                    continue;
                                }

                            }
                            catch (Exception) { }
                        }

                        System.Windows.Forms.Application.DoEvents();
                        AppendLog("开始抓取宝贝：" + url + " ，第" + iUrl, 1);
                        System.Windows.Forms.Application.DoEvents();

                        try
                        {
                            System.Windows.Forms.Application.DoEvents();
                            // The request otherwise uses defaults. Only the Referer is set, to one
                            // of two fixed values chosen by whether the address contains "village"
                            // past its first character.
                            HttpWebRequest httpReq = (HttpWebRequest)WebRequest.Create(s_url);
                            if (s_url.IndexOf("village") > 0)
                            {
                                httpReq.Referer = "http://auction1.village.taobao.com/asynGetOtherImages.do?auctionId=8221616&auctionNumId=8221616&sellerId=100939915";//这一句话防拒
                            }
                            else
                            {
                                httpReq.Referer = "http://auction1.paipai.com/723E99AACAE615D100019427";
                            }
                            HttpWebResponse httpRes = (HttpWebResponse)httpReq.GetResponse();
                            // Decodes with Encoding.Default, the machine's ANSI code page, rather
                            // than any charset the response declares.
                            StreamReader mysr = new StreamReader(httpRes.GetResponseStream(), Encoding.Default);
                            string htmlCode = mysr.ReadToEnd();
                            mysr.Close();
                            httpRes.Close();

                            System.Windows.Forms.Application.DoEvents();
                            it++;

                            string s_temp = "";
                            // shop_cat steers later steps: the title and shipping rewrites,
                            // whether spec properties are read, and whether the property columns
                            // are blanked.
                            string shop_cat = determineShopCat(htmlCode);

                            it = 2000;

                            System.Windows.Forms.Application.DoEvents();
                            string auctionScrollPic = "";
                            // The 16-character token is skipped, and text up to the next quote
                            // within 20 characters is read. Two literal values map to fixed names,
                            // and any other value maps to a third. With no token, the column holds
                            // the first literal itself. Fewer than 20 characters after the token
                            // makes Substring throw, which fails the whole item.
                            int v_pos = htmlCode.IndexOf("auctionScrollPic");
                            if (v_pos > 0)
                            {
                                s_temp = htmlCode.Substring(v_pos + 16, 20);
                                it++;
                                s_temp = s_temp.Substring(0, s_temp.IndexOf("\""));
                                it++;
                                if (s_temp.Equals("1313308596"))
                                {

                                    auctionScrollPic = "易吉.莱femies单件连衣裙(2010款)";
                                }
                                else if (s_temp.Equals("1313326091"))
                                {
                                    auctionScrollPic = "女性衣Tijje0926-1";
                                }
                                else
                                {
                                    auctionScrollPic = "女性衣Tijje0926";//否则就是第3中风格
                                }
                            }
                            else
                            {
                                auctionScrollPic = "1313308596";
                            }
                            System.Windows.Forms.Application.DoEvents();
                            it++;
                            string tcdt = "1";
                            // tcdt defaults to "1". When the token appears, the value starts 21
                            // characters after its first letter and runs to the next quote.
                            v_pos = htmlCode.IndexOf("tcdt");
                            if (v_pos > 0)
                            {
                                s_temp = htmlCode.Substring(v_pos + 21, 20);
                                tcdt = s_temp.Substring(0, s_temp.IndexOf("\""));
                            }

                            it++;
                            string price = GetPrice(htmlCode);
                            it = 9900;
                            // Both adjustments are read again for every item, so editing the
                            // inputs during a run affects later items. A failed read leaves the
                            // neutral values 0 and 1.
                            int add_value = 0;
                            float multi_value = 1.0f;
                            try
                            {
                                add_value = (int)priceAddInput.Value;
                            }
                            catch (Exception) { add_value = 0; }
                            try
                            {
                                multi_value = float.Parse(multiplierTextBox.Text.Trim());
                            }
                            catch (Exception) { multi_value = 1.0f; }
                            // Adds first, then multiplies, and skips the add if it would not leave
                            // a positive price: price 100 with add -150 stays 100 and is then
                            // multiplied. The multiplier text is a direct factor, so 1.2 raises
                            // prices by 20 percent. A price that does not parse is kept as
                            // fetched.
                            if (add_value != 0 || multi_value != 1.0f)
                            {
                                //计算哦
                                try
                                {
                                    float f_price = float.Parse(price);
                                    if (f_price + add_value > 0)
                                    {
                                        f_price = f_price + add_value;
                                    }
                                    float new_price = f_price * multi_value;
                                    price = new_price.ToString();
                                }
                                catch (Exception) { }
                            }


                            // From here on, url holds the item title. It is the text after the
                            // name label (skipping 9 characters) up to the spec label, looked for
                            // only in the next 300 characters. Otherwise it is taken from the
                            // <title> element, starting 20 characters past its opening.
                            v_pos = htmlCode.IndexOf("宝贝名称：");
                            if (v_pos > 0)
                            {
                                s_temp = htmlCode.Substring(v_pos + 9, 300);
                                url = s_temp.Substring(0, s_temp.IndexOf("宝贝规格"));
                            }
                            else
                            {
                                v_pos = htmlCode.IndexOf("<title>");
                                s_temp = htmlCode.Substring(v_pos + 20, 300);
                                url = s_temp.Substring(0, s_temp.IndexOf("</title>"));
                            }
                            url = ApplyTextReplacements(url);
                            // Total quantity defaults to "0". When the 400-wide cell is present,
                            // the number 7 characters past the total label is read up to the next
                            // </span> and trimmed.
                            v_pos = htmlCode.IndexOf("<TD width=\"400\">");
                            string lblVol = "0";
                            it++;
                            if (v_pos > 0)
                            {
                                s_temp = htmlCode.Substring(v_pos);
                                s_temp = s_temp.Substring(s_temp.IndexOf("总数量：") + 7);
                                lblVol = s_temp.Substring(0, s_temp.IndexOf("</span>")).Trim();
                            }
                            // The sold count defaults to "999", and an empty capture is set back
                            // to "999", so the column is never blank.
                            string lblVolCount = "999";
                            it++;
                            v_pos = htmlCode.IndexOf("出售 / 不限:");
                            if (v_pos > 0)
                            {
                                s_temp = htmlCode.Substring(v_pos + 23, 50);
                                lblVolCount = s_temp.Substring(0, s_temp.IndexOf("&nbsp;"));
                            }
                            if (lblVolCount.Length < 1)
                            {
                                lblVolCount = "999";
                            }

                            it++;
                            System.Windows.Forms.Application.DoEvents();
                            string lblLinkText = "";
                            string btnStyleSell = "不限";
                            // "拍下减库存" becomes "特价包邮", or "限时包邮" when the two-hour payment block
                            // before its </div> mentions "1件包邮". Any other captured text becomes
                            // "一口价". A parse failure keeps "不限", and lblLinkText keeps the raw
                            // text for the end-time parse.
                            try
                            {
                                s_temp = htmlCode.Substring(htmlCode.IndexOf("交易方式/预览：") + 21, 100);
                                btnStyleSell = s_temp.Substring(0, s_temp.IndexOf("</span>")).Trim();
                                lblLinkText = btnStyleSell;
                                if (btnStyleSell.Equals("拍下减库存"))
                                {
                                    btnStyleSell = "特价包邮";
                                    v_pos = htmlCode.IndexOf("<span class=\"sp_wz\">2小时内拍下付款");
                                    if (v_pos > 0)
                                    {
                                        s_temp = htmlCode.Substring(v_pos);
                                        if (s_temp.Substring(0, s_temp.IndexOf("</div>")).IndexOf("1件包邮") > 0)
                                        {
                                            btnStyleSell = "限时包邮";
                                        }
                                    }
                                }
                                else
                                {
                                    btnStyleSell = "一口价";
                                }

                            }
                            catch (Exception) { }

                            System.Windows.Forms.Application.DoEvents();
                            it = 1000;
                            // End-time fields are parsed only when "当前" appears after the first
                            // character of the raw trade text; otherwise the defaults go to the
                            // file. Each step cuts a fixed number of characters past a marker, so
                            // a missing end marker throws and fails the item, with it pointing at
                            // the step.
                            v_pos = lblLinkText.IndexOf("当前");
                            string chk_qsj = "不限";
                            string endsW = "天";
                            string endsD = "天";
                            if (v_pos > 0)
                            {
                                AppendLog(lblLinkText, 1);
                                lblLinkText = lblLinkText.Substring(lblLinkText.IndexOf("结束") + 4);
                                it++;
                                chk_qsj = lblLinkText.Substring(0, lblLinkText.IndexOf("-"));
                                it++;
                                lblLinkText = lblLinkText.Substring(lblLinkText.IndexOf("周") + 4);
                                it++;
                                endsW = lblLinkText.Substring(0, lblLinkText.IndexOf("天"));
                                it++;
                                lblLinkText = lblLinkText.Substring(lblLinkText.IndexOf("天") + 5);
                                it++;
                                endsD = lblLinkText.Substring(0, lblLinkText.IndexOf("小"));
                                it++;
                            }
                            System.Windows.Forms.Application.DoEvents();
                            it = 1001;
                            //下面开始抓取描述
                            v_pos = htmlCode.IndexOf("iframe name=\"view_");
                            string chose_fram_src = "";

                            if (v_pos > 0)
                            {
                                s_temp = htmlCode.Substring(htmlCode.IndexOf("<!-- ") + 14);
                                chose_fram_src = s_temp.Substring(0, s_temp.IndexOf("-->"));
                            }
                            else
                            {
                                v_pos = htmlCode.IndexOf("var detailUrl = ");
                                if (v_pos >= 0)
                                {
                                    s_temp = htmlCode.Substring(0, v_pos + 120);
                                    s_temp = s_temp.Substring(s_temp.LastIndexOf("<!-- ")).Replace(ProcessMemoryHelper.DecryptPayloadString(23612), ProcessMemoryHelper.DecryptPayloadString(23618));
                                    chose_fram_src = s_temp.Substring(0, s_temp.IndexOf("-->"));
                                }
                                else
                                {
                                    v_pos = htmlCode.IndexOf("描述</div>");
                                    s_temp = htmlCode.Substring(v_pos);
                                    chose_fram_src = s_temp.Substring(0, s_temp.IndexOf("</script>"));
                                    if (
                                       chose_fram_src.IndexOf("tc_loadHref(\"") > 0)
                                    { chose_fram_src = s_temp.Substring(0, s_temp.IndexOf("tc_loadHref(\"")); }
                                }
                            }
                            chose_fram_src = chose_fram_src.Replace("'", "\"");


                            System.Windows.Forms.Application.DoEvents();
                            it = 2221002;
                            // The description is fetched in a second request whose Referer is the
                            // item page address; only the text between <body> and </body> is kept.
                            httpReq = (HttpWebRequest)WebRequest.Create(chose_fram_src);
                            httpReq.Referer = s_url;
                            httpRes = (HttpWebResponse)httpReq.GetResponse();
                            mysr = new StreamReader(httpRes.GetResponseStream(), Encoding.Default);
                            string DescCode = mysr.ReadToEnd();
                            mysr.Close();
                            httpRes.Close();
                            it = 2221003;
                            System.Windows.Forms.Application.DoEvents();
                            it = 1003;
                            DescCode = DescCode.Substring(DescCode.IndexOf("<body>") + 6);
                            DescCode = DescCode.Substring(0, DescCode.IndexOf("</body>"));
                            // When the page mentions the picture-space label and the
                            // self-decorated marker, a fragment cut from before that marker
                            // replaces every img src=" in the description. The fragment ends 27
                            // characters before the marker and starts 13 characters past the last
                            // yoka_text span opening. If fewer than 29 characters come before the
                            // marker, the description is left alone.
                            if (htmlCode.IndexOf("淘宝图片空间") > 0)
                            {
                                int h_pos = htmlCode.IndexOf("自己装修描述");
                                if (h_pos >= 0)
                                {
                                    string ShopTitle = htmlCode.Substring(0, h_pos);
                                    if (ShopTitle.Length > 28)
                                    {
                                        ShopTitle = ShopTitle.Substring(0, ShopTitle.Length - 27);
                                        h_pos = ShopTitle.LastIndexOf("<span class=\"yoka_text\">");
                                        if (h_pos >= 0)
                                        {
                                            ShopTitle = ShopTitle.Substring(h_pos + 13);
                                            if (DescCode.IndexOf("img src=\"") > 0)
                                            {
                                                DescCode = DescCode.Replace("img src=\"", ShopTitle);
                                            }
                                        }


                                    }
                                }
                            }

                            // Removing "  " in pairs shortens runs of spaces: three spaces leave
                            // one, four leave none. The charset words are stripped wherever they
                            // appear.
                            DescCode = DescCode.Replace("  ", "").Replace("charset=gbk", "").Replace("GBK", "").Replace("gb2312", "");
                            // Picture removal takes precedence: with both boxes ticked, only
                            // RemoveImageAddresses runs.
                            if (removeImageAddressesCheck.Checked)
                            {
                                DescCode = RemoveImageAddresses(DescCode);
                            }
                            else if (removeLinksCheck.Checked)
                            {
                                DescCode = RemoveLinks(DescCode);
                            }
                            it++;
                            //图片数据
                            System.Windows.Forms.Application.DoEvents();
                            // Main picture: the text between the picture comment and the name
                            // label, past "focuspic". If that does not begin with "src", the last
                            // <img alt before the shop-window label is used instead.
                            s_temp = htmlCode.Substring(htmlCode.IndexOf("<!--显示商品图片-->"));
                            s_temp = s_temp.Substring(0, s_temp.IndexOf("宝贝名称"));
                            s_temp = s_temp.Substring(s_temp.IndexOf("focuspic") + 5);
                            if (!s_temp.StartsWith("src"))
                            {
                                s_temp = htmlCode.Substring(0, htmlCode.IndexOf("橱窗信息"));
                                s_temp = s_temp.Substring(s_temp.LastIndexOf("<img alt"));
                            }
                            it = 200000;
                            //传图片
                            string v_s_path = s_temp.Substring(0, s_temp.IndexOf("_b.jpg"));
                            v_s_path = v_s_path.Substring(0, v_s_path.LastIndexOf("/"));//得到实际路径

                            // Pictures go into a folder named after the save file:
                            // "C:\out\items.txt" gives "C:\out\items". It is created on the first
                            // item and reused by the later ones.
                            s_temp = fileSavePath.Substring(fileSavePath.LastIndexOf("\\") + 1);
                            s_temp = s_temp.Substring(0, s_temp.ToLower().IndexOf(".txt"));
                            string local_save_path = local_path + "\\" + s_temp;//根据文件名，生成保存图片的地址
                            if (!Directory.Exists(local_save_path))
                            {
                                AppendLog("图片保存路径：" + local_save_path, 1);
                                Directory.CreateDirectory(local_save_path);
                            }
                            System.Windows.Forms.Application.DoEvents();
                            // File names come from a lowercased GetMD5 of the source path, so the
                            // same source always maps to the same file. The row gets the bare name
                            // when the relative-path box is ticked, and the full local path
                            // otherwise.
                            string FKD_URL_IMGKEY = GetMD5(v_s_path, "").ToLower();
                            string local_Mizi = local_save_path + "\\" + FKD_URL_IMGKEY + ".jpg";
                            string FKD_URL = FKD_URL_IMGKEY + ".jpg";
                            if (!relativeImagePathCheck.Checked)
                            {
                                FKD_URL = local_Mizi;
                            }

                            it++;
                            System.Windows.Forms.Application.DoEvents();
                            // The return value is ignored here; for extra pictures, a non-empty
                            // result counts as a successful download.
                            DownloadImageFile(v_s_path, local_Mizi, s_url);
                            System.Windows.Forms.Application.DoEvents();
                            it = 200003;
                            // Either option sends the description through LocalizeLinks with the
                            // picture folder and the item address.
                            if (convertOnMatchCheck.Checked || alwaysConvertCheck.Checked)
                            {
                                DescCode = LocalizeLinks(local_save_path, DescCode, s_url);
                            }
                            // Strips a fixed local desktop-folder prefix from any file link left
                            // in the description, whatever the options.
                            DescCode = DescCode.Replace("file:///D:/桌面/", "");
                            it = 200004;
                            System.Windows.Forms.Application.DoEvents();
                            //传小图片
                            string ExtraPicURL = "";
                            v_pos = htmlCode.IndexOf("prvImgUrlArray");
                            it = 200005;
                            System.Windows.Forms.Application.DoEvents();
                            // Extra pictures are fetched only when the array appears and the box
                            // is ticked. Scanning starts after the first "=", and each "='" starts
                            // one entry: from its first "/" to the next "&", with the last "_"
                            // suffix dropped.
                            if (v_pos > 0 && extraPicturesCheck.Checked)
                            {
                                s_temp = htmlCode.Substring(v_pos);//得到最后一部分
                                s_temp = s_temp.Substring(0, s_temp.IndexOf("</script>"));
                                it = 200006;
                                v_pos = s_temp.IndexOf("=");
                                if (v_pos > 0)
                                {
                                    s_temp = s_temp.Substring(v_pos + 1);
                                    v_pos = s_temp.IndexOf("='");
                                }
                                int n_pic_count = 0;
                                while (v_pos > 0)
                                {
                                    s_temp = s_temp.Substring(v_pos);
                                    s_temp = s_temp.Substring(s_temp.IndexOf("/"));
                                    it = 200007;
                                    string thepicloc = s_temp.Substring(0, s_temp.IndexOf("&"));
                                    it = 200008;
                                    thepicloc = thepicloc.Substring(0, thepicloc.LastIndexOf("_"));
                                    it = 200009;
                                    string a_pic = GetMD5(thepicloc, "").ToLower();
                                    string local_mzt = local_save_path + "\\" + a_pic + ".jpg";
                                    it = 200010;
                                    // Only successful downloads are listed, numbered from 1: two
                                    // successes give "a.jpg;1;b.jpg;2;", with hashed names in
                                    // place of a and b. Failed entries leave no gap in the
                                    // numbering.
                                    if (DownloadImageFile(thepicloc, local_mzt, s_url).Length > 0)
                                    {
                                        n_pic_count++;
                                        ExtraPicURL += a_pic + ".jpg;" + n_pic_count.ToString() + ";";
                                    }

                                    //直接下载
                                    v_pos = s_temp.IndexOf("='");
                                }
                            }
                            System.Windows.Forms.Application.DoEvents();
                            //EMS快递属性
                            string ems_str = "0";
                            if (emsCheck.Checked)
                            {
                                ems_str = "1";
                            }
                            else
                            {
                                ems_str = "0";
                            }


                            it++;
                            // The shipping text starts at the last shipping heading, or one
                            // character before "最迟" when that appears, and ends before the empty
                            // ded list item. Without the heading it stays empty, and so does
                            // send_str.
                            v_pos = htmlCode.LastIndexOf("运费说明</h4></DT>");
                            s_temp = "";
                            if (v_pos > 0)
                            {
                                s_temp = htmlCode.Substring(v_pos);
                                v_pos = s_temp.IndexOf("最迟");
                                if (v_pos > 0)
                                {
                                    s_temp = s_temp.Substring(v_pos - 1);
                                }
                                it++;
                                s_temp = s_temp.Substring(0, s_temp.IndexOf("<li class=\"ded\"></li>"));
                                it = 20000;
                            }
                            string send_str = "";

                            // Category rewrites: the first price tag in the title that matches
                            // picks how "3天" in the shipping text is replaced and how the title is
                            // changed. So a title holding both ".90" and ".80" takes the ".90"
                            // rule. The ".90" test needs the tag past the first character; the
                            // others accept it anywhere.
                            if (shop_cat.Equals("SDO"))
                            {
                                if (url.IndexOf(".90") > 0)
                                {
                                    s_temp = s_temp.Replace("3天", "-30");
                                    // Drops the last 11 characters and appends ".90", so a
                                    // 20-character title keeps its first 9. A title shorter than
                                    // 11 characters makes Substring throw and fails the item.
                                    url = url.Substring(0, url.Length - 11) + ".90";
                                }
                                else if (url.IndexOf(".80") >= 0)
                                {
                                    s_temp = s_temp.Replace("3天", "-40");
                                    url = url.Replace("。", "").Replace("，", "").Replace("、", "").Replace("+", "") + ".99";
                                }
                                else if (url.IndexOf(".88") >= 0)
                                {
                                    s_temp = s_temp.Replace("3天", "-35");
                                    url = url.Replace(".", "");
                                }
                                else if (url.IndexOf(".100") >= 0)
                                {
                                    s_temp = s_temp.Replace("3天", "-30");
                                    url = url.Replace("。", "").Replace("，", "");
                                }
                                else if (url.IndexOf(".120") >= 0)
                                {
                                    s_temp = s_temp.Replace("3天", "-40");
                                    url = url.Replace("。", "").Replace("，", "");
                                }
                                else if (url.IndexOf(".150") >= 0)
                                {
                                    s_temp = s_temp.Replace("3天", "-30");
                                    url = url.Replace("。", "").Replace("，", "");
                                }
                            }
                            else if (shop_cat.Equals("Vistor") && url.IndexOf("-35.") >= 0)
                            {
                                //要修改运费
                                s_temp = s_temp.Replace("订单金额每满", "总金额每").Replace("3天", "-35");
                                url = url.Replace(ProcessMemoryHelper.DecryptPayloadString(25238), ProcessMemoryHelper.DecryptPayloadString(25254));
                            }

                            // Stopping here closes the file without writing this item's row.
                            if (StopRequested)
                            {
                                AppendLog("------------数据采集到此结束------------------", 1);
                                sw.Close();
                                return;
                            }
                            System.Windows.Forms.Application.DoEvents();
                            send_str = s_temp;

                            ////下面开始准备描述内容
                            int iFlash = (htmlCode.IndexOf(".swf") < 0) ? 0 : 1;
                            string[] back_all = ParseScript(s_temp, shop_cat, iFlash);

                            System.Windows.Forms.Application.DoEvents();
                            it++;

                            // Judging by how they are used below, ParseScript's slots hold: 0 the
                            // main property text, 1 the sell properties, 2 the global user data.
                            string MainPropDesc = back_all[0];
                            it++;
                            if (StopRequested)
                            {
                                AppendLog("------------数据采集到此结束------------------", 1);
                                sw.Close();
                                return;
                            }

                            System.Windows.Forms.Application.DoEvents();
                            string ConsPropDesc = "";
                            string PropDesc_uuid = FKD_URL_IMGKEY;
                            string lblGlobalUserData = back_all[2];
                            string SellProperties = back_all[1];
                            string ValuateProperty = "";
                            string getTBKeyword = "";
                            string lblSellProp2 = "";
                            string emptyColumn1 = "";
                            string emptyColumn2 = "";
                            // These constant columns and the list-time format string come from
                            // ProcessMemoryHelper.DecryptPayloadString by numeric key; listTime is
                            // the current local time in that format.
                            string fixedColumn1 = ProcessMemoryHelper.DecryptPayloadString(25358);
                            string fixedColumn2 = ProcessMemoryHelper.DecryptPayloadString(25364);
                            string listTime = DateTime.Now.ToString(ProcessMemoryHelper.DecryptPayloadString(25370));
                            string fixedColumn3 = ProcessMemoryHelper.DecryptPayloadString(25412);
                            string emptyColumn3 = "";
                            string fixedColumn4 = ProcessMemoryHelper.DecryptPayloadString(25422);
                            string emptyColumn4 = "";
                            string emptyColumn5 = "";
                            string emptyColumn6 = "";
                            string subKeyword = ProcessMemoryHelper.DecryptPayloadString(25436);
                            // Keyword: the text after the last "1px" in the last desItem04 list,
                            // between the next ">" and "<". MapPrefixName gives the leading part,
                            // and subKeyword is the rest, or the keyword itself when nothing is
                            // left. For example, "ABCdef" with prefix "ABC" gives "def". An empty
                            // prefix puts fixed values in both columns.
                            v_pos = htmlCode.LastIndexOf("desItem04");
                            if (v_pos > 0)
                            {
                                s_temp = htmlCode.Substring(v_pos + 12);
                                s_temp = s_temp.Substring(0, s_temp.IndexOf("</ul>"));
                                s_temp = s_temp.Substring(s_temp.LastIndexOf("1px") + 1);
                                s_temp = s_temp.Substring(s_temp.IndexOf(">") + 1);
                                s_temp = s_temp.Substring(0, s_temp.IndexOf("<")).Trim();
                                getTBKeyword = MapPrefixName(s_temp);
                                if (getTBKeyword.Length < 1)
                                {
                                    getTBKeyword = ProcessMemoryHelper.DecryptPayloadString(25506);
                                    subKeyword = ProcessMemoryHelper.DecryptPayloadString(25514);
                                }
                                else
                                {
                                    subKeyword = s_temp.Substring(getTBKeyword.Length);
                                    if (subKeyword.Length < 1)
                                    {
                                        subKeyword = getTBKeyword;
                                    }
                                }
                            }


                            string AllProp_SubCat = "";
                            System.Windows.Forms.Application.DoEvents();
                            it = 3000;
                            v_pos = htmlCode.IndexOf("规格 /属");
                            try
                            {
                                // Spec properties are read only if the section exists, the
                                // no-sell-properties box is clear and the category allows them.
                                // Any exception inside is caught below and logged, and the row is
                                // still written with whatever was gathered.
                                if (v_pos > 0 && !noSellPropsCheck.Checked && bCatNoSellProp(shop_cat) == false)
                                {
                                    MainPropDesc = StripSections(MainPropDesc, "<[NoUse][0][" + "规格属性");
                                    MainPropDesc = StripSections(MainPropDesc, "<[NoUse][0][" + "销售属性");
                                    s_temp = htmlCode.Substring(v_pos);
                                    // The block ends at "几成新", or at the fill-in hint when that is
                                    // missing. With neither, Substring(0, -1) throws and property
                                    // parsing stops here.
                                    v_pos = s_temp.IndexOf("几成新");
                                    if (v_pos < 0)
                                    {
                                        v_pos = s_temp.IndexOf("建议尽可能详细填写规格参数");
                                    }
                                    s_temp = s_temp.Substring(0, v_pos);
                                    v_pos = s_temp.IndexOf(":<BR>");
                                    it = 3000001;
                                    int i_NN = 0;
                                    int i_CC = 0;
                                    string HasProp = "";
                                    // Each ":<BR>" starts one property row. The name runs to the
                                    // first ":" and the value to the first "<BR>" after it, within
                                    // the text before the next <hr size=1.
                                    while (v_pos > 0)
                                    {
                                        i_NN++;
                                        s_temp = s_temp.Substring(v_pos + 2);
                                        string v_tmp = s_temp.Substring(0, s_temp.IndexOf("<hr size=1"));
                                        v_pos = s_temp.IndexOf(":");
                                        string propName = v_tmp.Substring(0, v_pos);
                                        string propValue = "";
                                        v_tmp = v_tmp.Substring(v_pos + 1);
                                        if (v_tmp.Length > 0)
                                        {
                                            propValue = v_tmp.Substring(0, v_tmp.IndexOf("<BR>"));
                                        }
                                        // The two swaps restore the order: a "/" in the name means
                                        // the pair came reversed, but a ":" in the value after
                                        // that swaps them back.
                                        if (propName.IndexOf("/") >= 0)
                                        {
                                            string swap = propValue;
                                            propValue = propName;
                                            propName = swap;
                                        }

                                        //再处理一下冒号的问题
                                        if (propValue.IndexOf(":") >= 0)
                                        {
                                            string swap = propName;
                                            propName = propValue;
                                            propValue = swap;
                                        }

                                        // Each row's price gets the same add-then-multiply
                                        // adjustment as the main price, then goes through
                                        // PadDecimals. ValueNum is read up to the next "%" after
                                        // the opacity marker.
                                        s_temp = s_temp.Substring(s_temp.IndexOf("<TD class=tdprops>") + 10);
                                        string tdprice = s_temp.Substring(0, s_temp.IndexOf("</TD>"));
                                        if (add_value != 0 || multi_value != 1.0f)
                                        {
                                            //计算哦
                                            try
                                            {
                                                float f_price = float.Parse(tdprice);
                                                if (f_price + add_value > 0)
                                                {
                                                    f_price = f_price + add_value;
                                                }
                                                float new_price = f_price * multi_value;
                                                tdprice = new_price.ToString();
                                            }
                                            catch (Exception) { }
                                        }
                                        string ValuateValue = PadDecimals(tdprice);
                                        s_temp = s_temp.Substring(s_temp.IndexOf("har) /") + 6);
                                        string ValueNum = s_temp.Substring(s_temp.IndexOf("filter:alpha(opacity=100)\"") + 1);
                                        ValueNum = ValueNum.Substring(0, ValueNum.IndexOf("%"));

                                        // HasProp is a "[,]"-separated list of values already
                                        // handled, checked by substring. So a value contained in
                                        // an earlier one, such as "红" after "深红", counts as
                                        // handled.
                                        if (HasProp.IndexOf(propValue) < 0)
                                        {
                                            //第一次引入该类属性
                                            HasProp = HasProp + propValue + "[,]";
                                            int selectPos = htmlCode.IndexOf("<" + "strong>" + propValue);
                                            if (selectPos >= 0)
                                            {
                                                string selectHtml = htmlCode.Substring(selectPos);
                                                selectHtml = selectHtml.Substring(0, selectHtml.IndexOf("</select>"));
                                                // Property pictures, up to MaxParts of them: the
                                                // first option's text is used as a picture source
                                                // when it contains "请选择" past its first character.
                                                // It is downloaded under a hashed name and listed as
                                                // "hash.jpg;value0;".
                                                if (propertyImagesCheck.Checked && i_CC < MaxParts)
                                                {
                                                    selectPos = selectHtml.IndexOf("<" + "option>");
                                                    if (selectPos > 0)
                                                    {
                                                        try
                                                        {
                                                            string addValue = selectHtml.Substring(selectPos + 15);
                                                            addValue = addValue.Substring(0, addValue.IndexOf("</"));
                                                            if (addValue.IndexOf("请选择") > 0)
                                                            {
                                                                addValue = addValue.Replace("&", "&amp;");
                                                                string addValueKey = GetMD5(addValue, "").ToLower();
                                                                string local_addV = local_save_path + "\\" + addValueKey + ".jpg";
                                                                DownloadImageFile(addValue, local_addV, s_url);
                                                                AppendLog("标准29页面，属性常规里面的几成新，新值是:" + addValue, 1);
                                                                AllProp_SubCat += addValueKey + ".jpg;" + propValue + "0;";
                                                                i_CC++;
                                                            }
                                                        }
                                                        catch (Exception) { }
                                                    }
                                                }

                                                it = 3000002;

                                                // The option list is read from just after "v_have"
                                                // up to the next quote.
                                                string newPropValue = "";
                                                selectPos = selectHtml.IndexOf("v_have");

                                                if (selectPos >= 0)
                                                {
                                                    selectHtml = selectHtml.Substring(selectPos + 7);
                                                    newPropValue = selectHtml.Substring(0, selectHtml.IndexOf("\""));
                                                }
                                                else
                                                {
                                                    selectPos = selectHtml.IndexOf("/v_have");
                                                    if (selectPos >= 0)
                                                    {
                                                        selectHtml = selectHtml.Substring(selectPos + 6);
                                                        newPropValue = selectHtml.Substring(0, selectHtml.IndexOf("\""));
                                                    }
                                                }
                                                // A property joins lblSellProp2 as "name;;values;"
                                                // only once, only with a name longer than one
                                                // character and non-empty values, and only if
                                                // IsRecordUnique agrees. For a multi-select name
                                                // such as "颜色(可多选)", the base "颜色" is removed from
                                                // the global user data and the values from the sell
                                                // properties, and doubled ";;" are collapsed.
                                                if (lblSellProp2.IndexOf(propValue) < 0 && propValue.Length > 1 && newPropValue.Length > 0)
                                                {
                                                    newPropValue = newPropValue.Replace(" ", "").Replace("</yt>", "");
                                                    if (IsRecordUnique(shop_cat, propValue, newPropValue))
                                                    {
                                                        lblSellProp2 = lblSellProp2 + propValue + ";;" + TruncateText(newPropValue) + ";";
                                                        int k3 = propValue.IndexOf("(可多选)");
                                                        if (k3 >= 0)
                                                        {
                                                            string propN = propValue.Substring(0, k3);
                                                            if (lblGlobalUserData.IndexOf(propN) >= 0)
                                                            {
                                                                lblGlobalUserData = lblGlobalUserData.Replace(propN, "").Replace(";;", ";");
                                                                SellProperties = SellProperties.Replace(newPropValue, "").Replace(";;", ";");
                                                            }
                                                        }
                                                    }
                                                }
                                                it = 3000003;
                                            }
                                        }
                                        System.Windows.Forms.Application.DoEvents();

                                        // The same registration for the other half of the pair,
                                        // tracked in ValuateProperty. Its values are the text
                                        // between the first and second </select> after the label,
                                        // with the first cut skipping 6 characters.
                                        if (ValuateProperty.IndexOf(propName) < 0)
                                        {
                                            it = 3000005;
                                            ValuateProperty = ValuateProperty + propName + "[,]";
                                            int selectPos = htmlCode.IndexOf("<" + "strong>" + propName);
                                            if (selectPos >= 0)
                                            {
                                                string selectHtml = htmlCode.Substring(selectPos);
                                                selectHtml = selectHtml.Substring(selectHtml.IndexOf("</select>") + 6);
                                                string sPropV = selectHtml.Substring(0, selectHtml.IndexOf("</select>"));
                                                it = 3000006;
                                                if (lblSellProp2.IndexOf(propName) < 0 && propName.Length > 1)
                                                {
                                                    it = 3000007;
                                                    sPropV = sPropV.Replace(" ", "").Replace("</yt>", "");
                                                    if (IsRecordUnique(shop_cat, propName, sPropV))
                                                    {
                                                        it = 3000008;
                                                        lblSellProp2 = lblSellProp2 + propName + ";;" + sPropV + ";";
                                                        int k3 = propName.IndexOf("(可多选)");

                                                        it = 3000009;
                                                        if (k3 >= 0)
                                                        {
                                                            string propN = propName.Substring(0, k3);
                                                            if (lblGlobalUserData.IndexOf(propN) >= 0)
                                                            {
                                                                lblGlobalUserData = lblGlobalUserData.Replace(propN, "").Replace(";;", ";");
                                                                SellProperties = SellProperties.Replace(sPropV, "").Replace(";;", ";");
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                        it = 3000004;
                                        System.Windows.Forms.Application.DoEvents();
                                        // One entry per row: price[|]count[|]value[-]name[|], with
                                        // the value or name part left out when it is empty.
                                        ConsPropDesc = ConsPropDesc + ValuateValue + "[|]" + ValueNum + "[|]" +
                                            (propValue.Length > 0 ? propValue + "[-]" : "") + (propName.Length > 0 ? propName + "[|]" : "");
                                        // IndexOf of an empty string returns 0, so an empty value
                                        // is never appended; names must also be longer than one
                                        // character.
                                        if (MainPropDesc.IndexOf(propValue) < 0)
                                        {
                                            MainPropDesc = MainPropDesc + propValue + ";";
                                        }
                                        if (MainPropDesc.IndexOf(propName) < 0 && propName.Length > 1)
                                        {
                                            MainPropDesc = MainPropDesc + propName + ";";
                                        }
                                        v_pos = s_temp.IndexOf(":<BR>");
                                    }
                                    // Drops the trailing ";" and every "<[NoUse][0][" marker.
                                    lblSellProp2 = lblSellProp2.TrimEnd(';').Replace("<[NoUse][0][", "");
                                    it++;
                                }
                            }
                            catch (Exception ex)
                            {
                                // Logs the progress marker followed directly by the message, such
                                // as "3000001" then the text, with no separator.
                                AppendLog(it + ex.Message, 1);
                            }
                            lblSellProp2 = TakeFirstParts(lblSellProp2);
                            if (ConsPropDesc.Length > 0)
                            {
                                // When any priced rows were found, two fixed labels are removed
                                // from the main property text.
                                MainPropDesc = MainPropDesc.Replace("宝贝颜色分类<BR>", "").Replace("女装尺寸比较表::", "");
                            }
                            string fixedColumn5 = ProcessMemoryHelper.DecryptPayloadString(26296);
                            string optionalColumn = ProcessMemoryHelper.DecryptPayloadString(26302);
                            // optionalColumn is blanked when IsPropertyHidden decides so from the
                            // category, the priced rows and the shipping text.
                            if (IsPropertyHidden(shop_cat, ConsPropDesc, send_str))
                            {
                                optionalColumn = "";
                            }
                            System.Windows.Forms.Application.DoEvents();
                            // Order matters: "a;b;," keeps its trailing ";" because TrimEnd(';')
                            // stops at the comma; TrimEnd(',') then leaves "a;b;".
                            lblGlobalUserData = lblGlobalUserData.TrimEnd(';').TrimEnd(',');
                            SellProperties = SellProperties.TrimEnd(';').TrimEnd(',');
                            if (lblGlobalUserData.IndexOf(ProcessMemoryHelper.DecryptPayloadString(26308)) > 0)
                            {
                                lblGlobalUserData = lblGlobalUserData.Replace(ProcessMemoryHelper.DecryptPayloadString(26314), ProcessMemoryHelper.DecryptPayloadString(26320));
                            }
                            // For one category, given by a decrypted key, the priced rows and sell
                            // property columns are emptied.
                            if (shop_cat.Equals(ProcessMemoryHelper.DecryptPayloadString(26326)))
                            {
                                ConsPropDesc = "";
                                lblSellProp2 = "";
                            }

                            //保存内容;
                            ds = "";
                            // Builds one row. Only fields passed through CsvField are quoted; the
                            // others are written as they are. The picture column joins the main
                            // picture's hash, the extra pictures and the property pictures.
                            ds += CsvField(ProcessMemoryHelper.DecryptPayloadString(26346) + url.Replace("<[NoUse][0][", "")) + ","
                                         + shop_cat + ","
                                         + auctionScrollPic + ","
                                         + CsvField(getTBKeyword) + ","
                                         + CsvField(subKeyword) + ","
                                         + tcdt + ","
                                         + PadDecimals(price) + ","
                                         + PadDecimals(lblVol) + ","
                                         + lblVolCount + ","
                                         + btnStyleSell + ","
                                         + PadDecimals(chk_qsj) + ","
                                         + PadDecimals(endsD) + ","
                                         + PadDecimals(endsW) + ","
                                         + fixedColumn5 + "," + optionalColumn + ","
                                         + ems_str + "," + CsvField(DescCode) + ","
                                         + FKD_URL + "," + CsvField(MainPropDesc) + "," + emptyColumn1 + "," + emptyColumn2 + ","
                                         + fixedColumn1 + "," + fixedColumn2 + "," + listTime + "," + fixedColumn3 + ","
                                         + emptyColumn3 + "," + fixedColumn4 + "," + CsvField(PropDesc_uuid + ExtraPicURL + AllProp_SubCat) + ",";
                            // The final column is the form's productInfo value, the same for every
                            // row.
                            ds += emptyColumn5 + "," + CsvField(ConsPropDesc) + "," + CsvField(lblGlobalUserData) + "," +
                                CsvField(SellProperties.Replace(ProcessMemoryHelper.DecryptPayloadString(26668), ProcessMemoryHelper.DecryptPayloadString(26674))) + "," +
                                emptyColumn4.Replace(ProcessMemoryHelper.DecryptPayloadString(26692), ProcessMemoryHelper.DecryptPayloadString(26698)) + "," +
                                CsvField(lblSellProp2.Replace(ProcessMemoryHelper.DecryptPayloadString(26716), ProcessMemoryHelper.DecryptPayloadString(26722))) + "," +
                                emptyColumn6.Replace(ProcessMemoryHelper.DecryptPayloadString(26744), ProcessMemoryHelper.DecryptPayloadString(26750)) + "," +
                                CsvField(productInfo);
                            // Recording the id after the row is written lets the duplicate check
                            // skip this item on the next run. ExecuteCmdNonQuery opens and closes
                            // the connection itself, and any failure is ignored.
                            sw.WriteLine(ds);
                            copiedCount++;
                            if (p_id.Length > 0)
                            {
                                //传入抓取过的项目
                                try
                                {
                                    DataBase mydb = new DataBase("gyygheth");
                                    OleDbCommand cmd1 = new OleDbCommand("insert into d_product(source_id) values (?)");
                                    cmd1.Parameters.AddWithValue("@source_id", p_id);
                                    mydb.ExecuteCmdNonQuery(cmd1);
                                }
                                catch (Exception) { }
                            }
                            System.Windows.Forms.Application.DoEvents();
                        }
                        catch (Exception err)
                        {
                            // Any failure logs the address, the message and the progress marker,
                            // and the loop moves on to the next address.
                            AppendLog("抓取出错：" + s_url + "," + err.Message + "," + it, 1);
                            // Only these two network messages, found past the first character, add
                            // advice on resuming. A rerun skips items already exported only when
                            // the skip option is on.
                            if (err.Message.IndexOf("网络名不再可用") > 0 || err.Message.ToLower().IndexOf("connection reset") > 0)
                            {
                                AppendLog("网络恢复后，点继续控制台按钮继续抓取，不会重复抓取已经抓取过的宝贝。或者点击，关闭本程序，然后重新运行本软件，继续抓取未抓取的宝贝。", 1);
                                maxtry--;
                                if (maxtry <= 0)
                                {
                                    iUrl--;
                                }
                            }
                            // After a stop, the writer is closed here and the loop condition then
                            // ends the loop. The Close after the loop is a second Close on the
                            // same StreamWriter, which does nothing.
                            if (StopRequested)
                            {
                                AppendLog("------------数据采集到此结束------------------", 1);
                                sw.Close();
                            }
                        }
                    }
                    else
                    {
                        AppendLog("" + mm[iUrl] + "，无效！请仔细检查，保证网址格式正确", 1);
                    }

                }
                // Reports copiedCount, the number of rows written in this run.
                sw.Close();
                AppendLog(copiedCount + "个宝贝导出完毕!", 1);
            }

        }

        /// <summary>
        /// 含逗号、引号或换行的字段加上双引号，字段里的双引号写成两个
        /// </summary>
        private static string CsvField(string value)
        {
            // Quotes as in CSV: a,"b" is written as "a,""b""", with the whole field in quotes. A
            // null value throws at IndexOfAny.
            if (value.IndexOfAny(new char[] { ',', '"', '\r', '\n' }) < 0)
            {
                return value;
            }
            return "\"" + value.Replace("\"", "\"\"") + "\"";
        }
    }
}
