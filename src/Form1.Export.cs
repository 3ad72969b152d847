/*
 * Exports the checked rows of resultGrid to a Unicode text file, one output line per product.
 * ExportProducts validates the grid and the price multiplier, asks for a target file and writes a
 * header line. Then, for each row whose first column is 1, it fetches the product page named in
 * column 1 and slices values out of the page text between fixed markers. It downloads description
 * and picture files into a folder derived from the output file name, and joins everything into one
 * line in the header's field order. Price add and multiplier inputs rewrite the main price and
 * each per-variant price. When the skip option is on, a database lookup skips items already
 * exported and records each newly written one; the work runs on the UI thread, with
 * Application.DoEvents letting a stop request end the loop.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Net;
using System.IO;
using System.Text.RegularExpressions;
using System.Security.Cryptography;
using System.Web;
using MemoryAccess;

namespace CopyPP
{
    public partial class Form1 : System.Windows.Forms.Form
    {
        #region --  Copy Method  --

        /// <summary>
        /// Runs the whole export on the calling (UI) thread. It returns early, with a log line or
        /// message box, when the grid has no data source, when the multiplier text fails the regex,
        /// when no row is checked, when the save dialog is cancelled, or when the chosen file name
        /// fails the name check. resultGrid.DataSource must be a DataTable whose column 0 holds
        /// boxed ints (1 means checked), column 1 the URL that is fetched and column 2 the URL text
        /// written to the output.
        /// </summary>
        private void ExportProducts()
        {
            // Progress marker for diagnostics. It is raised or overwritten with fixed values as
            // parsing advances, and its last value is printed in the per-item error log, so a
            // failure can be placed within the parsing sequence.
            int step = 0;
            // Cleared before any work so that a stop requested during an earlier run does not end
            // this one at once; the loops below read it after Application.DoEvents has let UI
            // events run.
            this.StopRequested = false;
            // Unregistered copies see the daily message but continue; the stricter limit is
            // applied per item inside the loop.
            if (!IsRegistered())
            {
                this.ShowDailyMessage();
            }
            // Without a data source the DataTable casts below would throw a
            // NullReferenceException, so the method logs and stops here.
            if (this.resultGrid.DataSource == null)
            {
                this.AppendLog(ProcessMemoryHelper.DecryptPayloadString(15816), 1);
                return;
            }
            // The multiplier text must match this pattern before anything is written; float.Parse
            // below still has its own fallback to 1 if parsing fails anyway.
            Regex r = new Regex(ProcessMemoryHelper.DecryptPayloadString(15834));
            // Trim is applied both here and at parse time, so surrounding spaces never cause a
            // rejection.
            if (!r.IsMatch(this.multiplierTextBox.Text.Trim()))
            {
                // On a bad multiplier the message box is shown with the form as owner and focus is
                // returned to the text box so the user can correct it.
                System.Windows.Forms.MessageBox.Show(this, ProcessMemoryHelper.DecryptPayloadString(15874));
                // Focus is moved only after the message box is closed, because Show blocks until
                // then.
                this.multiplierTextBox.Focus();
                // No file is chosen and nothing is written when the multiplier is rejected.
                return;
            }
            //检査是否至少选中了一条
            int intChk = 0;
            // Stops at the first checked row, so intChk ends as 0 or 1, never a full count. The
            // cast to int throws if column 0 holds anything other than a boxed int.
            for (int ii = 0; ii < ((DataTable)this.resultGrid.DataSource).Rows.Count; ii++)
            {
                // Once a stop is requested the remaining rows are not inspected, which leaves
                // intChk at 0 unless a checked row was already found.
                if (!this.StopRequested)
                {
                    // Only the value 1 counts as checked; any other int in column 0 leaves the row
                    // out here and in the export loop.
                    if ((int)((DataTable)this.resultGrid.DataSource).Rows[ii][0] == 1)
                    {
                        // A single hit is enough for the gate below, which is why the loop breaks
                        // at once.
                        intChk++;
                        break;
                    }
                }
            }
            // With no checked row the method logs and returns before a file dialog opens, so no
            // empty output file is created.
            if (intChk == 0)
            {
                // Logged at level 1, the same level every other message in this method uses.
                this.AppendLog(ProcessMemoryHelper.DecryptPayloadString(15912), 1);
                return;
            }
            // Switches to the log tab before the dialog so progress lines appended during the long
            // loop are visible.
            this.mainTabs.SelectedTab = this.logTab;
            //弹出保存文件对话框
            SaveFileDialog save = new SaveFileDialog();
            // The filter text comes from DecryptPayloadString like every other fixed text in this
            // method.
            save.Filter = ProcessMemoryHelper.DecryptPayloadString(15936);
            // Cancelling the dialog ends the method with nothing written.
            if (save.ShowDialog(this) == DialogResult.OK)
            {
                // Full path chosen by the user; it is both the output file and the source of the
                // picture folder name built later.
                string aStrFileName = save.FileName;
                //判断文件名
                string tmpName = aStrFileName.ToLower().Replace(ProcessMemoryHelper.DecryptPayloadString(15962), "");
                // Looks only at the part after the last occurrence of one marker and rejects the
                // name when that part contains another marker. If the first marker is absent,
                // LastIndexOf returns -1 and the +1 makes the whole string the tested part.
                if (tmpName.Substring(tmpName.LastIndexOf(ProcessMemoryHelper.DecryptPayloadString(15974)) + 1).IndexOf(ProcessMemoryHelper.DecryptPayloadString(15980)) >= 0)
                {
                    // The rejected path is appended to the message so the user sees exactly which
                    // name failed.
                    MessageBox.Show(ProcessMemoryHelper.DecryptPayloadString(15986) + aStrFileName);
                    return;
                }
                // Directory of the output file; the picture and description folder is created
                // beneath it.
                string fPath = Path.GetDirectoryName(aStrFileName);

                //创建文件写入对象
                Encoding coding = Encoding.Unicode;
                // Overwrites any existing file (append is false). Encoding.Unicode writes UTF-16
                // little-endian with a byte-order mark, so readers of the file must accept that
                // encoding.
                StreamWriter swResult = new StreamWriter(aStrFileName, false, coding);
                //写入标题
                string strData = ProcessMemoryHelper.DecryptPayloadString(16064);
                // Header line written once, before any product; each product line built further
                // down must keep the same field order.
                swResult.WriteLine(strData);
                // Starts at 1 and is raised only after a line is written, so it is one ahead of
                // the written count until the decrement after the loop.
                int nCount = 1;

                // Amount added to every price before the multiplier; 0 means no change.
                int priceAdd = 0;
                // Factor applied after the add; 1 means no change. Prices are only rewritten when
                // either value differs from its neutral value.
                float priceMultiplier = 1;
                try
                {
                    // The decimal Value is cast to int, which truncates toward zero (for example
                    // 2.9 becomes 2). A value outside int range throws OverflowException, which
                    // the catch turns into 0.
                    priceAdd = (int)this.priceAddInput.Value;
                }
                catch (Exception)
                {
                    priceAdd = 0;
                }
                // float.Parse uses the current culture, so the decimal separator expected depends
                // on the machine settings even after the regex check.
                try
                {
                    // If parsing fails for any reason the catch falls back to 1, leaving prices
                    // unscaled.
                    priceMultiplier = float.Parse(this.multiplierTextBox.Text.Trim());
                }
                catch (Exception)
                {
                    priceMultiplier = 1;
                }
                // Counts checked rows reached in this run, including ones later skipped as already
                // copied; it drives the unregistered limit below.
                int ii1 = 0;

                //循环抓取数据
                for (int i1 = 0; i1 < ((DataTable)this.resultGrid.DataSource).Rows.Count; i1++)
                {
                    // Lets pending UI events run so a stop click can set StopRequested before the
                    // check below.
                    Application.DoEvents();
                    // A stop ends the export at once: the writer is closed, the lines already
                    // written stay in the file and the final count is not logged.
                    if (this.StopRequested)
                    {
                        this.AppendLog(ProcessMemoryHelper.DecryptPayloadString(16506), 1);
                        swResult.Close();
                        return;
                    }
                    // Rows whose column 0 is not 1 are passed over without any delay or request.
                    if ((int)((DataTable)this.resultGrid.DataSource).Rows[i1][0] == 1)
                    {
                        // For an unregistered copy the third checked row closes the file, shows a
                        // message and calls ExitApp, so at most two checked rows are handled. The
                        // file is closed first so lines already written are flushed.
                        if (!this.IsRegistered() && ii1 == 2)
                        {
                            swResult.Close();
                            MessageBox.Show(utils.CodeHelper.decode(ProcessMemoryHelper.DecryptPayloadString(16542)));
                            this.ExitApp();
                        }
                        // Counted before the skip check, so rows skipped as already copied still
                        // use up the unregistered allowance.
                        ii1++;
                        //抓取一条记录
                        int intJP = 5;
                        // Waits one second before each checked item. The UI thread is blocked
                        // during the wait, so a stop click is only seen at the next DoEvents.
                        Thread.Sleep(1000);
                        // Column 2 is only written to the output and the log, after
                        // ApplyTextReplacements; the page that is actually fetched comes from
                        // column 1.
                        string strURL = ((DataTable)this.resultGrid.DataSource).Rows[i1][2].ToString();
                        strURL = ApplyTextReplacements(strURL);
                        // Column 1 is the address requested below and the Referer for every
                        // follow-up download of this item.
                        string tempProURL = ((DataTable)this.resultGrid.DataSource).Rows[i1][1].ToString();
                        //检査宝贝是否已经被复制过
                        string tempproid = "";
                        // When enabled, extracts an id from the fetch URL and looks it up in the
                        // database. Any exception in the lookup is swallowed and the item is
                        // exported as if not found.
                        if (this.skipCopiedCheck.Checked)
                        {
                            try
                            {
                                // Takes everything after a marker plus 3 characters. If the marker
                                // is missing IndexOf gives -1 and the id becomes the text from
                                // index 2 onward, which is still used.
                                tempproid = tempProURL.Substring(tempProURL.IndexOf(ProcessMemoryHelper.DecryptPayloadString(17016)) + 3);
                                // Cuts the id at the next marker only when that marker sits after
                                // position 0.
                                if (tempproid.IndexOf(ProcessMemoryHelper.DecryptPayloadString(17026)) > 0)
                                {
                                    tempproid = tempproid.Substring(0, tempproid.IndexOf(ProcessMemoryHelper.DecryptPayloadString(17032)));
                                }
                                // Trimmed so the stored id and the queried id match regardless of
                                // surrounding spaces.
                                tempproid = tempproid.Trim();
                                DataBase dataBase = new DataBase(ProcessMemoryHelper.DecryptPayloadString(17038));
                                // Single quotes in the id are doubled so it stays one SQL string
                                // literal inside the command text.
                                OleDbCommand cmd = new OleDbCommand(ProcessMemoryHelper.DecryptPayloadString(17062) + tempproid.Replace("'", "''") + ProcessMemoryHelper.DecryptPayloadString(17128));
                                // Only the presence of a first row matters; no column of the
                                // result is read.
                                int cnt = 0;
                                dataBase.Open();
                                OleDbDataReader reader = dataBase.ExecuteCmd4Reader(cmd);
                                // A single Read is enough to know whether any matching record
                                // exists.
                                if (reader.Read())
                                {
                                    cnt = 1;
                                }
                                // Reader and connection are closed before the decision so the
                                // continue below leaves nothing open.
                                reader.Close();
                                dataBase.Close();
                                // Already-copied items are logged and skipped; nCount is not
                                // raised for them.
                                if (cnt == 1)
                                {
                                    AppendLog(ProcessMemoryHelper.DecryptPayloadString(17134) + tempProURL + ProcessMemoryHelper.DecryptPayloadString(17186), 1);
                                    continue;
                                }
                            }
                            catch (Exception) { }
                        }
                        // Progress line showing the written URL and the running number this item
                        // will get if it succeeds.
                        AppendLog(ProcessMemoryHelper.DecryptPayloadString(17228) + strURL + ProcessMemoryHelper.DecryptPayloadString(17246) + nCount.ToString(), 1);
                        Application.DoEvents();
                        // Everything from the page request to writing the line is inside this try;
                        // any exception skips the item and is logged with the step marker.
                        try
                        {
                            //定义各个属性变量
                            string strLine = "";
                            Application.DoEvents();
                            // Fresh request for each item; nothing is shared between items except
                            // the output writer and the settings read above.
                            HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(tempProURL);
                            //必要，防止HTTP_REFERER检测
                            if (tempProURL.IndexOf(ProcessMemoryHelper.DecryptPayloadString(17252)) > 0)
                            {
                                httpRequest.Referer = ProcessMemoryHelper.DecryptPayloadString(17266);
                            }
                            else
                            {
                                httpRequest.Referer = ProcessMemoryHelper.DecryptPayloadString(17312);
                            }
                            // GetResponse throws a WebException for failed connections and error
                            // status codes, which sends the item to the catch below.
                            HttpWebResponse httpResponse = (HttpWebResponse)httpRequest.GetResponse();
                            // Encoding.Default is the system ANSI code page on .NET Framework, so
                            // the page text is decoded with the machine's code page rather than a
                            // declared charset.
                            StreamReader stReader = new StreamReader(httpResponse.GetResponseStream(), Encoding.Default);
                            // Every field below is sliced out of this one string; the markers are
                            // searched for in the raw page text.
                            string sourceCode = stReader.ReadToEnd();//在sourceCode里就得到源码了
                            stReader.Close();
                            httpResponse.Close();
                            Application.DoEvents();

                            // First progress step: the page has been downloaded.
                            step++;

                            //抓取相应的数据--宝贝类目
                            string strCatID = "";
                            // Category value from determineShopCat; later branches compare it
                            // against fixed texts to pick category-specific rewrites.
                            string strCatName = determineShopCat(sourceCode);
                            Application.DoEvents();
                            //抓取宝贝所属卖家类型
                            string sellerType = "";
                            // The search marker passes through two decoding calls before the
                            // lookup.
                            int sellerTypeIndex = sourceCode.IndexOf(utils.CodeHelper.decode(ProcessMemoryHelper.DecryptPayloadString(17358)));
                            // Position 0 counts as not found here, as with most checks in this
                            // method that use > 0.
                            if (sellerTypeIndex > 0)
                            {
                                // Takes a 20-character window starting 16 characters past the
                                // marker; a page ending within that window makes Substring throw
                                // and the item is skipped.
                                strCatID = sourceCode.Substring(sellerTypeIndex + 16, 20);
                                step++;
                                // Cuts the window at a terminator; if the terminator is absent,
                                // Substring(0, -1) throws and the item is skipped.
                                strCatID = strCatID.Substring(0, strCatID.IndexOf(ProcessMemoryHelper.DecryptPayloadString(17488)));
                                step++;
                                // Two recognised values map to two texts; any other value gets a
                                // third, and a missing marker a fourth default.
                                if (strCatID.Equals(ProcessMemoryHelper.DecryptPayloadString(17494)))
                                {
                                    sellerType = ProcessMemoryHelper.DecryptPayloadString(17502);
                                }
                                else if (strCatID.Equals(ProcessMemoryHelper.DecryptPayloadString(17508)))
                                {
                                    sellerType = ProcessMemoryHelper.DecryptPayloadString(17516);
                                }
                                else
                                {
                                    sellerType = ProcessMemoryHelper.DecryptPayloadString(17522);
                                }
                            }
                            else
                            {
                                sellerType = ProcessMemoryHelper.DecryptPayloadString(17528);
                            }
                            Application.DoEvents();
                            step++;
                            //======================抓取宝贝类目交易属性实现
                            string userCandidate = ProcessMemoryHelper.DecryptPayloadString(17534);
                            sellerTypeIndex = sourceCode.IndexOf(ProcessMemoryHelper.DecryptPayloadString(17540));
                            if (sellerTypeIndex > 0)
                            {
                                // Same window technique as above: 20 characters starting 21 past
                                // the marker, cut at a terminator.
                                strCatID = sourceCode.Substring(sellerTypeIndex + 21, 20);
                                userCandidate = strCatID.Substring(0, strCatID.IndexOf(ProcessMemoryHelper.DecryptPayloadString(17584)));
                            }
                            step++;
                            //抓取宝贝价格
                            string strPrice = GetPrice(sourceCode);
                            step++;
                            //实现一口价折扣
                            if ((priceAdd != 0) || (priceMultiplier != 1))
                            {
                                try
                                {
                                    // A price text that does not parse as float leaves strPrice
                                    // unchanged through the empty catch.
                                    float price = float.Parse(strPrice);
                                    // The add is applied only when the result stays positive. For
                                    // example 100 with add -20 and multiplier 1.5 gives 80 * 1.5 =
                                    // 120, while 10 with add -20 keeps 10 and gives 15.
                                    if ((price + priceAdd) > 0)
                                    {
                                        price += priceAdd;
                                    }
                                    float price1 = price * priceMultiplier;
                                    // float.ToString uses the current culture and may give any
                                    // number of decimals; PadDecimals is applied when the line is
                                    // built.
                                    strPrice = price1.ToString();
                                }
                                catch (Exception) { }

                            }
                            sellerTypeIndex = sourceCode.IndexOf(ProcessMemoryHelper.DecryptPayloadString(17590));
                            //宝贝属性
                            string strprice1 = ProcessMemoryHelper.DecryptPayloadString(17604);
                            step++;
                            if (sellerTypeIndex > 0)
                            {
                                strCatID = sourceCode.Substring(sellerTypeIndex);
                                // Skips 7 characters past a second marker inside the tail, then
                                // takes the text up to a terminator and trims it.
                                strCatID = strCatID.Substring(strCatID.IndexOf(ProcessMemoryHelper.DecryptPayloadString(17610)) + 7);
                                strprice1 = strCatID.Substring(0, strCatID.IndexOf(ProcessMemoryHelper.DecryptPayloadString(17624))).Trim();
                            }
                            step++;
                            //宝贝宽度
                            string strWeight = ProcessMemoryHelper.DecryptPayloadString(17630);
                            sellerTypeIndex = sourceCode.IndexOf(ProcessMemoryHelper.DecryptPayloadString(17642));
                            if (sellerTypeIndex > 0)
                            {
                                // Reads a 50-character window starting 23 past the marker, then
                                // cuts it at a terminator.
                                strCatID = sourceCode.Substring(sellerTypeIndex + 23, 50);
                                strWeight = strCatID.Substring(0, strCatID.IndexOf(ProcessMemoryHelper.DecryptPayloadString(17674)));
                            }
                            step++;
                            //是否是拍下立减后包邮
                            string strJianPackMail = "";
                            // Default postage text kept when anything in the try below throws.
                            string postageText = ProcessMemoryHelper.DecryptPayloadString(17680);
                            try
                            {
                                // If the marker is missing the -1 + 21 offset still yields a
                                // substring near the start of the page; only a too-short page or
                                // missing terminator throws, and that is swallowed here.
                                strCatID = sourceCode.Substring(sourceCode.IndexOf(ProcessMemoryHelper.DecryptPayloadString(17686)) + 21, 100);
                                postageText = strCatID.Substring(0, strCatID.IndexOf(ProcessMemoryHelper.DecryptPayloadString(17714))).Trim();
                                // The raw text is kept for the fee parsing below, before
                                // postageText is replaced by a normalised value.
                                strJianPackMail = postageText;

                                // One exact value leads to a second look-up that may refine the
                                // result; any other value gets one fixed text.
                                if (postageText.Equals(ProcessMemoryHelper.DecryptPayloadString(17720)))
                                {
                                    postageText = ProcessMemoryHelper.DecryptPayloadString(17736);
                                    sellerTypeIndex = sourceCode.IndexOf(ProcessMemoryHelper.DecryptPayloadString(17742));
                                    if (sellerTypeIndex > 0)
                                    {
                                        strCatID = sourceCode.Substring(sellerTypeIndex);
                                        // Tests whether a marker occurs after position 0 within
                                        // the text up to a terminator, and only then picks the
                                        // alternative text.
                                        if (strCatID.Substring(0, strCatID.IndexOf(ProcessMemoryHelper.DecryptPayloadString(17756))).IndexOf(ProcessMemoryHelper.DecryptPayloadString(17770)) > 0)
                                        {
                                            postageText = ProcessMemoryHelper.DecryptPayloadString(17780);
                                        }
                                    }
                                }
                                else
                                {
                                    postageText = ProcessMemoryHelper.DecryptPayloadString(17786);
                                }
                                // Both markers are overwritten right away, so only the later value
                                // appears in error logs.
                                step = 1000;
                            }
                            catch (Exception) { }
                            step = 1111000;
                            //计算宝贝的售价、件重、首件运费、续件费用
                            sellerTypeIndex = strJianPackMail.IndexOf(ProcessMemoryHelper.DecryptPayloadString(17792));
                            step = 1111001;
                            // Defaults for the first-item fee, the additional-item fee and the EMS
                            // fee, used when the raw postage text has no fee section.
                            string firstPost = ProcessMemoryHelper.DecryptPayloadString(17802);
                            string afterFirstPost = ProcessMemoryHelper.DecryptPayloadString(17810);
                            string emsPost = ProcessMemoryHelper.DecryptPayloadString(17818);
                            if (sellerTypeIndex > 0)
                            {
                                step = 1111002;
                                // The three fees are read in order, each time dropping text up to
                                // a marker plus a fixed width (4, 4, then 5) and taking the text
                                // up to a terminator. The fixed-value step markers show which of
                                // them failed if one throws.
                                strJianPackMail = strJianPackMail.Substring(strJianPackMail.IndexOf(ProcessMemoryHelper.DecryptPayloadString(17826)) + 4);
                                step = 1111003;
                                firstPost = strJianPackMail.Substring(0, strJianPackMail.IndexOf(ProcessMemoryHelper.DecryptPayloadString(17836)));
                                step = 1111004;
                                strJianPackMail = strJianPackMail.Substring(strJianPackMail.IndexOf(ProcessMemoryHelper.DecryptPayloadString(17842)) + 4);
                                step = 1111005;
                                afterFirstPost = strJianPackMail.Substring(0, strJianPackMail.IndexOf(ProcessMemoryHelper.DecryptPayloadString(17852)));
                                step = 1111006;
                                strJianPackMail = strJianPackMail.Substring(strJianPackMail.IndexOf(ProcessMemoryHelper.DecryptPayloadString(17858)) + 5);
                                step = 1111007;
                                emsPost = strJianPackMail.Substring(0, strJianPackMail.IndexOf(ProcessMemoryHelper.DecryptPayloadString(17870)));
                                step = 1111008;
                            }
                            Application.DoEvents();
                            step = 1111009;
                            //获取宝贝图片
                            sellerTypeIndex = sourceCode.IndexOf(ProcessMemoryHelper.DecryptPayloadString(17876));
                            step = 1111010;
                            string strPropImg = "";
                            if (sellerTypeIndex > 0)
                            {
                                // The first layout reads the text 14 characters past its marker,
                                // up to a terminator.
                                strCatID = sourceCode.Substring(sourceCode.IndexOf(ProcessMemoryHelper.DecryptPayloadString(17902)) + 14);
                                strPropImg = strCatID.Substring(0, strCatID.IndexOf(ProcessMemoryHelper.DecryptPayloadString(17928)));
                            }
                            else
                            {
                                sellerTypeIndex = sourceCode.IndexOf(ProcessMemoryHelper.DecryptPayloadString(17934));
                                if (sellerTypeIndex >= 0)
                                {
                                    // The second layout keeps the page up to 120 characters past
                                    // its marker, then searches backwards from there for the start
                                    // marker and rewrites one text within the slice.
                                    strCatID = sourceCode.Substring(0, sellerTypeIndex + 120);
                                    strCatID = strCatID.Substring(strCatID.LastIndexOf(ProcessMemoryHelper.DecryptPayloadString(17956))).Replace(ProcessMemoryHelper.DecryptPayloadString(17974), ProcessMemoryHelper.DecryptPayloadString(17980));
                                    strPropImg = strCatID.Substring(0, strCatID.IndexOf(ProcessMemoryHelper.DecryptPayloadString(17986)));
                                }
                                else
                                {
                                    // The last layout does not test the index; a missing marker
                                    // makes Substring(-1) throw and the item is skipped.
                                    sellerTypeIndex = sourceCode.IndexOf(ProcessMemoryHelper.DecryptPayloadString(17992));
                                    strCatID = sourceCode.Substring(sellerTypeIndex);
                                    strPropImg = strCatID.Substring(0, strCatID.IndexOf(ProcessMemoryHelper.DecryptPayloadString(18016)));
                                    // If the first cut still contains a marker after position 0,
                                    // the text is cut again at a different terminator instead.
                                    if (strPropImg.IndexOf(ProcessMemoryHelper.DecryptPayloadString(18022)) > 0)
                                    {
                                        strPropImg = strCatID.Substring(0, strCatID.IndexOf(ProcessMemoryHelper.DecryptPayloadString(18028)));
                                    }
                                }
                            }
                            string itemcatperv = "";
                            step = 1111024;
                            // Rewrites part of the address before it is requested.
                            strPropImg = strPropImg.Replace(ProcessMemoryHelper.DecryptPayloadString(18034), ProcessMemoryHelper.DecryptPayloadString(18042));
                            // Addresses of two characters or fewer are treated as absent and no
                            // description is fetched, leaving itemcatperv empty.
                            if (strPropImg.Length > 2)
                            {
                                Application.DoEvents();
                                httpRequest = (HttpWebRequest)WebRequest.Create(strPropImg);
                                // The product page is sent as Referer for the description request.
                                httpRequest.Referer = tempProURL;
                                httpResponse = (HttpWebResponse)httpRequest.GetResponse();
                                stReader = new StreamReader(httpResponse.GetResponseStream(), Encoding.Default);
                                itemcatperv = stReader.ReadToEnd();
                                stReader.Close();
                                httpResponse.Close();
                                Application.DoEvents();
                                step = 1111025;
                                // Drops the text before a marker plus 6 characters; if the marker
                                // is missing, the result starts at index 5 instead of failing.
                                itemcatperv = itemcatperv.Substring(itemcatperv.IndexOf(ProcessMemoryHelper.DecryptPayloadString(18048)) + 6);
                                step = 1111026;
                                // When a second marker is absent, the remaining text is written to
                                // a fixed file under the application folder, replacing earlier
                                // content, before the cut below is attempted.
                                if (itemcatperv.IndexOf(ProcessMemoryHelper.DecryptPayloadString(18062)) < 0)
                                {
                                    StreamWriter sw1 = new StreamWriter(Application.StartupPath + ProcessMemoryHelper.DecryptPayloadString(18070), false);
                                    sw1.WriteLine(itemcatperv);
                                    sw1.Close();
                                }
                                // Cuts at the last occurrence of a marker; if none exists,
                                // Substring(0, -1) throws and the item is skipped.
                                itemcatperv = itemcatperv.Substring(0, itemcatperv.LastIndexOf(ProcessMemoryHelper.DecryptPayloadString(18090)));
                                step = 1111027;

                                // Optional splice: a fragment of the product page is copied into
                                // the description only when all of the markers below are found.
                                if (sourceCode.IndexOf(ProcessMemoryHelper.DecryptPayloadString(18098)) > 0)
                                {
                                    step = 1111028;
                                    int idx = sourceCode.IndexOf(ProcessMemoryHelper.DecryptPayloadString(18148));
                                    if (idx >= 0)
                                    {
                                        step = 1111029;
                                        string videoAndPicPrams = sourceCode.Substring(0, idx);
                                        // The text before idx must be longer than 28 characters;
                                        // its last 27 are dropped. For example 100 characters are
                                        // cut to 73 before searching backwards.
                                        if (videoAndPicPrams.Length > 28)
                                        {
                                            step = 1111030;
                                            videoAndPicPrams = videoAndPicPrams.Substring(0, videoAndPicPrams.Length - 27);
                                            idx = videoAndPicPrams.LastIndexOf(ProcessMemoryHelper.DecryptPayloadString(18192));
                                            if (idx >= 0)
                                            {
                                                // Keeps the text 13 characters past the last marker
                                                // as the fragment to insert.
                                                videoAndPicPrams = videoAndPicPrams.Substring(idx + 13);

                                                // The fragment replaces a fixed text in the
                                                // description only when a marker appears after
                                                // position 0.
                                                if (itemcatperv.IndexOf(ProcessMemoryHelper.DecryptPayloadString(18222)) > 0)
                                                {
                                                    itemcatperv = itemcatperv.Replace(ProcessMemoryHelper.DecryptPayloadString(18388), videoAndPicPrams);
                                                }
                                            }
                                        }
                                    }
                                }
                                step++;
                            }

                            // The two options are exclusive in effect: when image removal is
                            // chosen, link removal is not applied even if also checked.
                            if (removeImageAddressesCheck.Checked)
                            {
                                itemcatperv = RemoveImageAddresses(itemcatperv);
                            }
                            else if (removeLinksCheck.Checked)
                            {
                                itemcatperv = RemoveLinks(itemcatperv);
                            }

                            // Final clean-up of the description: one text is replaced and three
                            // are removed.
                            itemcatperv = itemcatperv.Replace(ProcessMemoryHelper.DecryptPayloadString(18540), ProcessMemoryHelper.DecryptPayloadString(18546)).Replace(ProcessMemoryHelper.DecryptPayloadString(18554), "").Replace(ProcessMemoryHelper.DecryptPayloadString(18560), "").Replace(ProcessMemoryHelper.DecryptPayloadString(18566), "");
                            step = 1111031;
                            Application.DoEvents();
                            step = 2000;
                            //抓取描述内容
                            sellerTypeIndex = sourceCode.IndexOf(ProcessMemoryHelper.DecryptPayloadString(18572));
                            string descFile = "";
                            string miaodesnew = "";
                            string descHash = "";
                            // Folder name is the output file name after its last separator, up to
                            // the first occurrence of a second marker. A name without that marker
                            // makes Substring throw and skips every item, since this runs for each
                            // one.
                            strCatID = aStrFileName.Substring(aStrFileName.LastIndexOf(ProcessMemoryHelper.DecryptPayloadString(18596)) + 1);
                            strCatID = strCatID.Substring(0, strCatID.IndexOf(ProcessMemoryHelper.DecryptPayloadString(18602)));
                            // Local folder shared by the main picture, extra pictures and property
                            // pictures of every item in this run.
                            string miaoPath = fPath + ProcessMemoryHelper.DecryptPayloadString(18608) + strCatID;
                            string content = "";
                            if (sellerTypeIndex >= 0)
                            {
                                strCatID = sourceCode.Substring(sellerTypeIndex);
                                // Cuts the page tail at a terminator, then skips 5 characters past
                                // a marker to reach the address.
                                strCatID = strCatID.Substring(0, strCatID.IndexOf(ProcessMemoryHelper.DecryptPayloadString(18614)));
                                strCatID = strCatID.Substring(strCatID.IndexOf(ProcessMemoryHelper.DecryptPayloadString(18620)) + 5);
                                // If the result does not start with the expected prefix, the
                                // address is found by searching backwards from another marker
                                // instead.
                                if (!strCatID.StartsWith(ProcessMemoryHelper.DecryptPayloadString(18632)))
                                {
                                    strCatID = sourceCode.Substring(0, sourceCode.IndexOf(ProcessMemoryHelper.DecryptPayloadString(18650)));
                                    strCatID = strCatID.Substring(strCatID.LastIndexOf(ProcessMemoryHelper.DecryptPayloadString(18674)));
                                }
                                content = strCatID.Substring(0, strCatID.IndexOf(ProcessMemoryHelper.DecryptPayloadString(18692)));
                                // Trims the address at its last occurrence of a marker, which
                                // drops any trailing suffix.
                                content = content.Substring(0, content.LastIndexOf(ProcessMemoryHelper.DecryptPayloadString(18698)));
                                // The folder is created once, on the first item that has a main
                                // picture, and the creation is logged.
                                if (!Directory.Exists(miaoPath))
                                {
                                    AppendLog(ProcessMemoryHelper.DecryptPayloadString(18704) + miaoPath, 1);
                                    Directory.CreateDirectory(miaoPath);
                                }
                                // File names are the lower-case MD5 of the address, so the same
                                // address maps to the same file name every time.
                                descHash = GetMD5(content, "").ToLower();
                                descFile = miaoPath + ProcessMemoryHelper.DecryptPayloadString(18724) + descHash + ProcessMemoryHelper.DecryptPayloadString(18730);
                                // Relative form, name plus fixed suffix, is the default; the full
                                // local path is used when the relative option is unchecked.
                                miaodesnew = descHash + ProcessMemoryHelper.DecryptPayloadString(18742);
                                if (!relativeImagePathCheck.Checked)
                                {
                                    miaodesnew = descFile;
                                }
                                step++;
                                Application.DoEvents();
                                // The return value is not used here, so a failed download still
                                // leaves the picture path in the output.
                                DownloadImageFile(content, descFile, tempProURL);
                                Application.DoEvents();
                                step++;
                            }
                            Application.DoEvents();
                            // Either option rewrites links in the description through
                            // LocalizeLinks, using the same picture folder.
                            if (convertOnMatchCheck.Checked || alwaysConvertCheck.Checked)
                            {
                                Application.DoEvents();
                                itemcatperv = LocalizeLinks(miaoPath, itemcatperv, tempProURL);
                            }
                            // Removes one more fixed text after any link rewriting.
                            itemcatperv = itemcatperv.Replace(ProcessMemoryHelper.DecryptPayloadString(18754), "");

                            Application.DoEvents();
                            // Starts with a fixed prefix; each downloaded extra picture is
                            // appended to it.
                            string strImgF = ProcessMemoryHelper.DecryptPayloadString(18876);
                            sellerTypeIndex = sourceCode.IndexOf(ProcessMemoryHelper.DecryptPayloadString(18894));
                            // Extra pictures are collected only when their marker is found after
                            // position 0 and the option is checked.
                            if (sellerTypeIndex > 0 && extraPicturesCheck.Checked)
                            {
                                strCatID = sourceCode.Substring(sellerTypeIndex);
                                // Limits the search to the page section between the start marker
                                // and a terminator.
                                strCatID = strCatID.Substring(0, strCatID.IndexOf(ProcessMemoryHelper.DecryptPayloadString(18932)));
                                sellerTypeIndex = strCatID.IndexOf(ProcessMemoryHelper.DecryptPayloadString(18946));
                                if (sellerTypeIndex > 0)
                                {
                                    strCatID = strCatID.Substring(sellerTypeIndex + 1);
                                    sellerTypeIndex = strCatID.IndexOf(ProcessMemoryHelper.DecryptPayloadString(18958));
                                }
                                int nocn = 0;
                                // Each pass takes one picture address, downloads it under its MD5
                                // name and moves to the next match; the loop ends when the next
                                // match is absent or at position 0.
                                while (sellerTypeIndex > 0)
                                {
                                    strCatID = strCatID.Substring(sellerTypeIndex);
                                    strCatID = strCatID.Substring(strCatID.IndexOf(ProcessMemoryHelper.DecryptPayloadString(18970)));
                                    string strRes = strCatID.Substring(0, strCatID.IndexOf(ProcessMemoryHelper.DecryptPayloadString(18994)));
                                    // Each address is trimmed at its last occurrence of a marker
                                    // before hashing, so suffix variants share one file name.
                                    strRes = strRes.Substring(0, strRes.LastIndexOf(ProcessMemoryHelper.DecryptPayloadString(19000)));
                                    string imgHash = GetMD5(strRes, "").ToLower();
                                    string imgFile = miaoPath + ProcessMemoryHelper.DecryptPayloadString(19006) + imgHash + ProcessMemoryHelper.DecryptPayloadString(19012);
                                    Application.DoEvents();
                                    string fileName = DownloadImageFile(strRes, imgFile, tempProURL);
                                    Application.DoEvents();
                                    // Only pictures that DownloadImageFile reports with a
                                    // non-empty name are listed; the number after each name counts
                                    // these successes, 1, 2, 3 and so on.
                                    if (fileName.Length > 0)
                                    {
                                        nocn++;
                                        strImgF = strImgF + imgHash + ProcessMemoryHelper.DecryptPayloadString(19024) + nocn.ToString() + ProcessMemoryHelper.DecryptPayloadString(19034);
                                    }
                                    sellerTypeIndex = strCatID.IndexOf(ProcessMemoryHelper.DecryptPayloadString(19044));
                                }
                            }
                            // Delivery text chosen from the EMS option; one of two fixed values.
                            string Distribution = emsCheck.Checked ? ProcessMemoryHelper.DecryptPayloadString(19062) : ProcessMemoryHelper.DecryptPayloadString(19056);
                            step++;
                            //抓取宝贝库存、状态、简介
                            sellerTypeIndex = sourceCode.LastIndexOf(ProcessMemoryHelper.DecryptPayloadString(19070));
                            string strOnTime = "";
                            string strSendTime = "";
                            string strStock = "";
                            string auctionNoc = "";
                            if (sellerTypeIndex > 0)
                            {
                                strCatID = sourceCode.Substring(sellerTypeIndex);
                                step++;
                                sellerTypeIndex = strCatID.IndexOf(ProcessMemoryHelper.DecryptPayloadString(19104));
                                // When a second marker follows, the slice is moved to start one
                                // character before it.
                                if (sellerTypeIndex > 0)
                                {
                                    strCatID = strCatID.Substring(sellerTypeIndex - 1);
                                }
                                //获取宝贝库存
                                strCatID = strCatID.Substring(0, strCatID.IndexOf(ProcessMemoryHelper.DecryptPayloadString(19114)));
                                step++;
                                step = 10000;
                                Application.DoEvents();
                                // For two categories, URL content selects a rewrite applied to
                                // both the script block and the written URL, so the exported URL
                                // can differ from the one fetched.
                                if (strCatName.Equals(ProcessMemoryHelper.DecryptPayloadString(19128)))
                                {
                                    if (strURL.IndexOf(ProcessMemoryHelper.DecryptPayloadString(19148)) > 0)
                                    {
                                        strCatID = strCatID.Replace(ProcessMemoryHelper.DecryptPayloadString(19162), ProcessMemoryHelper.DecryptPayloadString(19176));
                                        // Drops the last 11 characters of the written URL before
                                        // appending a fixed ending.
                                        strURL = strURL.Substring(0, strURL.Length - 11) + ProcessMemoryHelper.DecryptPayloadString(19194);
                                    }
                                    else if (strURL.IndexOf(ProcessMemoryHelper.DecryptPayloadString(19222)) >= 0)
                                    {
                                        strCatID = strCatID.Replace(ProcessMemoryHelper.DecryptPayloadString(19234), ProcessMemoryHelper.DecryptPayloadString(19242));
                                        strURL = strURL.Replace(ProcessMemoryHelper.DecryptPayloadString(19256), "").Replace(ProcessMemoryHelper.DecryptPayloadString(19264), "").Replace(ProcessMemoryHelper.DecryptPayloadString(19274), "").Replace(ProcessMemoryHelper.DecryptPayloadString(19282), "") + ProcessMemoryHelper.DecryptPayloadString(19288);
                                    }
                                    else if (strURL.IndexOf(ProcessMemoryHelper.DecryptPayloadString(19308)) >= 0)
                                    {
                                        strCatID = strCatID.Replace(ProcessMemoryHelper.DecryptPayloadString(19324), ProcessMemoryHelper.DecryptPayloadString(19340));
                                        strURL = strURL.Replace(ProcessMemoryHelper.DecryptPayloadString(19354), ProcessMemoryHelper.DecryptPayloadString(19370));
                                    }
                                    else if (strURL.IndexOf(ProcessMemoryHelper.DecryptPayloadString(19384)) >= 0)
                                    {
                                        strCatID = strCatID.Replace(ProcessMemoryHelper.DecryptPayloadString(19396), ProcessMemoryHelper.DecryptPayloadString(19408));
                                        strURL = strURL.Replace(ProcessMemoryHelper.DecryptPayloadString(19424), "").Replace(ProcessMemoryHelper.DecryptPayloadString(19432), ProcessMemoryHelper.DecryptPayloadString(19444));
                                    }
                                    else if (strURL.IndexOf(ProcessMemoryHelper.DecryptPayloadString(19460)) >= 0)
                                    {
                                        strCatID = strCatID.Replace(ProcessMemoryHelper.DecryptPayloadString(19472), ProcessMemoryHelper.DecryptPayloadString(19484));
                                        strURL = strURL.Replace(ProcessMemoryHelper.DecryptPayloadString(19496), "").Replace(ProcessMemoryHelper.DecryptPayloadString(19504), ProcessMemoryHelper.DecryptPayloadString(19516));
                                    }
                                }
                                else if (strCatName.Equals(ProcessMemoryHelper.DecryptPayloadString(19528)) && strURL.IndexOf(ProcessMemoryHelper.DecryptPayloadString(19544)) >= 0)
                                {
                                    // For the second category only one variant exists, and it
                                    // needs the URL to contain a marker.
                                    strCatID = strCatID.Replace(ProcessMemoryHelper.DecryptPayloadString(19560), ProcessMemoryHelper.DecryptPayloadString(19576)).Replace(ProcessMemoryHelper.DecryptPayloadString(19592), ProcessMemoryHelper.DecryptPayloadString(19610));
                                    strURL = strURL.Replace(ProcessMemoryHelper.DecryptPayloadString(19626), ProcessMemoryHelper.DecryptPayloadString(19642));
                                }
                                Application.DoEvents();
                                // The unrewritten copy is not kept; auctionNoc holds the block
                                // after any rewrite and is passed to IsPropertyHidden later.
                                auctionNoc = strCatID;
                                int manjian_WL;
                                // Flag passed to ParseScript: 1 when a marker appears anywhere in
                                // the page, otherwise 0.
                                if (sourceCode.IndexOf(ProcessMemoryHelper.DecryptPayloadString(19658)) < 0)
                                {
                                    manjian_WL = 0;
                                }
                                else
                                {
                                    manjian_WL = 1;
                                }

                                Application.DoEvents();
                                // ParseScript must return at least three entries: index 0 becomes
                                // strOnTime, index 1 strStock, index 2 strSendTime.
                                string[] list = ParseScript(strCatID, strCatName, manjian_WL);
                                Application.DoEvents();
                                Application.DoEvents();
                                step++;
                                //获取宝贝销售属性
                                strOnTime = list[0];
                                strSendTime = list[2];
                                strStock = list[1];
                                // An empty third entry also clears the stock text, so these two
                                // fields are always both present or both empty after this block.
                                if (strSendTime.Length < 1)
                                {
                                    strStock = "";
                                }
                                step++;
                            }
                            string propert_Price = "";
                            string baoyoubianhao = "";
                            // Fixed defaults for several output fields; propert_Price,
                            // baoyoubianhao, dcfw, ItemCatName, valFrom and valTo stay empty and
                            // are written as such.
                            string newCreateTime = ProcessMemoryHelper.DecryptPayloadString(19674);
                            string timingSale = ProcessMemoryHelper.DecryptPayloadString(19680);
                            DateTime dt = System.DateTime.Now;
                            // List time is the local time at the moment this item is processed, in
                            // a fixed format.
                            string strListTime = dt.ToString(ProcessMemoryHelper.DecryptPayloadString(19686));
                            string strejection = ProcessMemoryHelper.DecryptPayloadString(19728);
                            string dcfw = "";
                            string tempType = ProcessMemoryHelper.DecryptPayloadString(19738);
                            // Takes the description hash, so this field is empty when no main
                            // picture was found.
                            string parentCatid = descHash;
                            string outputSizeWeight = "";
                            string ItemCatName = "";
                            string strItem = "";
                            string valFrom = "";
                            string valTo = "";
                            string propJson = ProcessMemoryHelper.DecryptPayloadString(19744);
                            string Spid = ProcessMemoryHelper.DecryptPayloadString(19752);
                            // Last occurrence of a marker; the value 12 characters past it, up to
                            // a terminator and with two texts removed, is split in two by
                            // MapPrefixName.
                            sellerTypeIndex = sourceCode.LastIndexOf(ProcessMemoryHelper.DecryptPayloadString(19760));
                            if (sellerTypeIndex > 0)
                            {
                                strCatID = sourceCode.Substring(sellerTypeIndex + 12);
                                strCatID = strCatID.Substring(0, strCatID.IndexOf(ProcessMemoryHelper.DecryptPayloadString(19788))).Replace(ProcessMemoryHelper.DecryptPayloadString(19802), "").Replace(ProcessMemoryHelper.DecryptPayloadString(19814), "").Trim();
                                propJson = MapPrefixName(strCatID);
                                // An empty result from MapPrefixName sets both fields to fixed
                                // defaults.
                                if (propJson.Length < 1)
                                {
                                    propJson = ProcessMemoryHelper.DecryptPayloadString(19828);
                                    Spid = ProcessMemoryHelper.DecryptPayloadString(19836);
                                }
                                else
                                {
                                    // The second field is what follows the returned text, which
                                    // must be no longer than strCatID. If MapPrefixName returned
                                    // "ABC" for "ABC123" the second field would be "123"; for
                                    // "ABC" alone it falls back to "ABC".
                                    Spid = strCatID.Substring(propJson.Length);
                                    if (Spid.Length < 1)
                                    {
                                        Spid = propJson;
                                    }
                                }
                            }
                            // Accumulates entries for downloaded property pictures; appended after
                            // the extra pictures in the same output field.
                            string strPropImgList = "";

                            Application.DoEvents();
                            step = 3000;
                            //获得宝贝属性、图片、属性组合
                            sellerTypeIndex = sourceCode.IndexOf(ProcessMemoryHelper.DecryptPayloadString(19844));
                            // The whole variant section is in its own try with an empty catch: a
                            // failure part-way keeps what was already gathered and the line is
                            // still written.
                            try
                            {
                                // Variants are parsed only when their marker is found after
                                // position 0, the no-sell-props option is off and bCatNoSellProp
                                // does not exclude the category.
                                if ((sellerTypeIndex > 0) && (!noSellPropsCheck.Checked) && (!bCatNoSellProp(strCatName)))
                                {
                                    // Two kinds of section are removed from the status text first,
                                    // because the loop below appends the ids it finds.
                                    strOnTime = StripSections(strOnTime, ProcessMemoryHelper.DecryptPayloadString(19860));
                                    strOnTime = StripSections(strOnTime, ProcessMemoryHelper.DecryptPayloadString(19878));

                                    strCatID = sourceCode.Substring(sellerTypeIndex);
                                    // The variant block ends at the first of two possible end
                                    // markers; if neither is found Substring(0, -1) throws and
                                    // variant parsing stops.
                                    sellerTypeIndex = strCatID.IndexOf(ProcessMemoryHelper.DecryptPayloadString(19896));
                                    if (sellerTypeIndex < 0)
                                    {
                                        sellerTypeIndex = strCatID.IndexOf(ProcessMemoryHelper.DecryptPayloadString(19918));
                                    }
                                    strCatID = strCatID.Substring(0, sellerTypeIndex);
                                    sellerTypeIndex = strCatID.IndexOf(ProcessMemoryHelper.DecryptPayloadString(19928));
                                    step++;
                                    //组合图片
                                    int cnto = 0;
                                    // strSku and strCatName2 record ids already handled, so each
                                    // id is processed once per item. Membership is a substring
                                    // test on the joined text.
                                    string strSku = "";
                                    string strCatName2 = "";
                                    // Each pass reads one variant entry: two ids, a price and a
                                    // stock count, and then moves past the entry.
                                    while (sellerTypeIndex > 0)
                                    {
                                        strCatID = strCatID.Substring(sellerTypeIndex + 2);
                                        string kuchun = strCatID.Substring(0, strCatID.IndexOf(ProcessMemoryHelper.DecryptPayloadString(19936)));
                                        sellerTypeIndex = strCatID.IndexOf(ProcessMemoryHelper.DecryptPayloadString(19942));
                                        // The key is split at a separator into the first and
                                        // second id. The two tests below swap them so that ids
                                        // carrying particular markers land in a fixed variable.
                                        string tempgong = kuchun.Substring(0, sellerTypeIndex);
                                        string prizePolicy = "";
                                        kuchun = kuchun.Substring(sellerTypeIndex + 1);
                                        if (kuchun.Length > 0)
                                        {
                                            // With nothing after the separator the second id stays
                                            // empty.
                                            prizePolicy = kuchun.Substring(0, kuchun.IndexOf(ProcessMemoryHelper.DecryptPayloadString(19948)));
                                        }
                                        if (tempgong.IndexOf(ProcessMemoryHelper.DecryptPayloadString(19954)) >= 0)
                                        {
                                            string strTemp = prizePolicy;
                                            prizePolicy = tempgong;
                                            tempgong = strTemp;
                                        }
                                        if (prizePolicy.IndexOf(ProcessMemoryHelper.DecryptPayloadString(19974)) >= 0)
                                        {
                                            string strTemp = tempgong;
                                            tempgong = prizePolicy;
                                            prizePolicy = strTemp;
                                        }
                                        // Price sits 10 characters past its marker and runs up to
                                        // a terminator.
                                        strCatID = strCatID.Substring(strCatID.IndexOf(ProcessMemoryHelper.DecryptPayloadString(19992)) + 10);
                                        string skuPrice = strCatID.Substring(0, strCatID.IndexOf(ProcessMemoryHelper.DecryptPayloadString(20006)));
                                        // Same adjustment as the main price: the add applies only
                                        // when the sum stays positive, then the multiplier. For
                                        // example 50 with add 10 and multiplier 0.9 gives 54.
                                        if ((priceAdd != 0) || (priceMultiplier != 1))
                                        {
                                            try
                                            {
                                                float price = float.Parse(skuPrice);
                                                if ((price + priceAdd) > 0)
                                                {
                                                    price += priceAdd;
                                                }
                                                float price1 = price * priceMultiplier;
                                                skuPrice = price1.ToString();

                                            }
                                            catch (Exception) { }
                                        }
                                        // Price normalised by PadDecimals for the variant row.
                                        string tempstrPrice = PadDecimals(skuPrice);
                                        //验证库存数量
                                        strCatID = strCatID.Substring(strCatID.IndexOf(ProcessMemoryHelper.DecryptPayloadString(20012)) + 6);
                                        // Stock is the text after a marker and one more character,
                                        // up to a terminator.
                                        string kcStock = strCatID.Substring(strCatID.IndexOf(ProcessMemoryHelper.DecryptPayloadString(20026)) + 1);
                                        kcStock = kcStock.Substring(0, kcStock.IndexOf(ProcessMemoryHelper.DecryptPayloadString(20032)));
                                        Application.DoEvents();
                                        //如果还没有出现新的属性
                                        if (strSku.IndexOf(prizePolicy) < 0)
                                        {
                                            strSku = strSku + prizePolicy + ProcessMemoryHelper.DecryptPayloadString(20038);
                                            // If the page holds no entry for the id, no picture or
                                            // name is gathered, but the id is still marked as
                                            // seen.
                                            int begincnt = sourceCode.IndexOf(ProcessMemoryHelper.DecryptPayloadString(20044) + prizePolicy);
                                            if (begincnt >= 0)
                                            {
                                                string endsourceCodeTemo = sourceCode.Substring(begincnt);
                                                endsourceCodeTemo = endsourceCodeTemo.Substring(0, endsourceCodeTemo.IndexOf(ProcessMemoryHelper.DecryptPayloadString(20062)));
                                                // Property pictures are fetched only when the option
                                                // is on and fewer than MaxParts have been taken for
                                                // this item.
                                                if (propertyImagesCheck.Checked && cnto < MaxParts)
                                                {
                                                    begincnt = endsourceCodeTemo.IndexOf(ProcessMemoryHelper.DecryptPayloadString(20074));
                                                    if (begincnt > 0)
                                                    {
                                                        try
                                                        {
                                                            // Picture address starts 15 characters past its
                                                            // marker, up to a terminator, with one text
                                                            // rewritten. Its lower-case MD5 gives the file name,
                                                            // as for the other pictures.
                                                            string strTempGong = endsourceCodeTemo.Substring(begincnt + 15);
                                                            strTempGong = strTempGong.Substring(0, strTempGong.IndexOf(ProcessMemoryHelper.DecryptPayloadString(20108))).Replace(ProcessMemoryHelper.DecryptPayloadString(20114), ProcessMemoryHelper.DecryptPayloadString(20130));
                                                            string tempgong1 = GetMD5(strTempGong, "").ToLower();
                                                            string miaodesnew1 = miaoPath + ProcessMemoryHelper.DecryptPayloadString(20150) + tempgong1 + ProcessMemoryHelper.DecryptPayloadString(20156);
                                                            DownloadImageFile(strTempGong, miaodesnew1, tempProURL);
                                                            AppendLog(ProcessMemoryHelper.DecryptPayloadString(20168) + strTempGong, 1);

                                                            // Each entry pairs the picture hash with the id it
                                                            // belongs to; cnto rises only when no exception
                                                            // occurred.
                                                            strPropImgList = strPropImgList + tempgong1 + ProcessMemoryHelper.DecryptPayloadString(20194) + prizePolicy + ProcessMemoryHelper.DecryptPayloadString(20208);
                                                            cnto++;
                                                        }
                                                        catch (Exception) { }
                                                    }
                                                }
                                                string prop_IDd = "";
                                                // The display name is read after one of two markers,
                                                // 7 or 6 characters long, up to a terminator;
                                                // neither found leaves it empty.
                                                begincnt = endsourceCodeTemo.IndexOf(ProcessMemoryHelper.DecryptPayloadString(20216));
                                                if (begincnt >= 0)
                                                {
                                                    endsourceCodeTemo = endsourceCodeTemo.Substring(begincnt + 7);
                                                    prop_IDd = endsourceCodeTemo.Substring(0, endsourceCodeTemo.IndexOf(ProcessMemoryHelper.DecryptPayloadString(20232)));
                                                }
                                                else
                                                {
                                                    begincnt = endsourceCodeTemo.IndexOf(ProcessMemoryHelper.DecryptPayloadString(20238));
                                                    if (begincnt >= 0)
                                                    {
                                                        endsourceCodeTemo = endsourceCodeTemo.Substring(begincnt + 6);
                                                        prop_IDd = endsourceCodeTemo.Substring(0, endsourceCodeTemo.IndexOf(ProcessMemoryHelper.DecryptPayloadString(20254)));
                                                    }
                                                }
                                                // A name is added only for ids not yet in strItem,
                                                // longer than one character, with a non-empty name,
                                                // and when IsRecordUnique accepts the combination.
                                                if (strItem.IndexOf(prizePolicy) < 0 && prizePolicy.Length > 1 && prop_IDd.Length > 0)
                                                {
                                                    prop_IDd = prop_IDd.Replace(ProcessMemoryHelper.DecryptPayloadString(20272), ProcessMemoryHelper.DecryptPayloadString(20278)).Replace(ProcessMemoryHelper.DecryptPayloadString(20284), ProcessMemoryHelper.DecryptPayloadString(20290));
                                                    if (IsRecordUnique(strCatName, prizePolicy, prop_IDd))
                                                    {
                                                        // The name is shortened by TruncateText before it
                                                        // joins strItem.
                                                        strItem = strItem + prizePolicy + ProcessMemoryHelper.DecryptPayloadString(20296) + TruncateText(prop_IDd) + ProcessMemoryHelper.DecryptPayloadString(20302);
                                                        // When the id has a separator, the part before it is
                                                        // removed from the sale text and the name from the
                                                        // stock text, each followed by a separator rewrite,
                                                        // so the pair is not listed twice.
                                                        int index = prizePolicy.IndexOf(ProcessMemoryHelper.DecryptPayloadString(20308));
                                                        if (index >= 0)
                                                        {
                                                            string varfrom = prizePolicy.Substring(0, index);
                                                            if (strSendTime.IndexOf(varfrom) >= 0)
                                                            {
                                                                strSendTime = strSendTime.Replace(varfrom, "").Replace(ProcessMemoryHelper.DecryptPayloadString(20314), ProcessMemoryHelper.DecryptPayloadString(20322));
                                                                strStock = strStock.Replace(prop_IDd, "").Replace(ProcessMemoryHelper.DecryptPayloadString(20328), ProcessMemoryHelper.DecryptPayloadString(20336));
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        Application.DoEvents();
                                        // Same handling for the first id, with strCatName2 as its
                                        // seen set; no picture is downloaded for this id.
                                        if (strCatName2.IndexOf(tempgong) < 0)
                                        {
                                            strCatName2 = strCatName2 + tempgong + ProcessMemoryHelper.DecryptPayloadString(20342);
                                            int begincnt = sourceCode.IndexOf(ProcessMemoryHelper.DecryptPayloadString(20348) + tempgong);
                                            if (begincnt >= 0)
                                            {
                                                string endsourceCodeTmep = sourceCode.Substring(begincnt);
                                                // The name starts 6 characters past a marker, up to
                                                // a terminator.
                                                endsourceCodeTmep = endsourceCodeTmep.Substring(endsourceCodeTmep.IndexOf(ProcessMemoryHelper.DecryptPayloadString(20366)) + 6);
                                                string strTempJian = endsourceCodeTmep.Substring(0, endsourceCodeTmep.IndexOf(ProcessMemoryHelper.DecryptPayloadString(20382)));
                                                if (strItem.IndexOf(tempgong) < 0 && tempgong.Length > 1)
                                                {
                                                    strTempJian = strTempJian.Replace(ProcessMemoryHelper.DecryptPayloadString(20400), ProcessMemoryHelper.DecryptPayloadString(20406)).Replace(ProcessMemoryHelper.DecryptPayloadString(20412), ProcessMemoryHelper.DecryptPayloadString(20418));
                                                    if (IsRecordUnique(strCatName, tempgong, strTempJian))
                                                    {
                                                        strItem = strItem + tempgong + ProcessMemoryHelper.DecryptPayloadString(20424) + strTempJian + ProcessMemoryHelper.DecryptPayloadString(20430);
                                                        int index = tempgong.IndexOf(ProcessMemoryHelper.DecryptPayloadString(20436));
                                                        if (index >= 0)
                                                        {
                                                            string valfrom = tempgong.Substring(0, index);
                                                            if (strSendTime.IndexOf(valfrom) >= 0)
                                                            {
                                                                strSendTime = strSendTime.Replace(valfrom, "").Replace(ProcessMemoryHelper.DecryptPayloadString(20442), ProcessMemoryHelper.DecryptPayloadString(20450));
                                                                strStock = strStock.Replace(strTempJian, "").Replace(ProcessMemoryHelper.DecryptPayloadString(20456), ProcessMemoryHelper.DecryptPayloadString(20464));
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        // One row per variant: price, stock, and whichever ids are
                                        // non-empty, each followed by its own separator.
                                        outputSizeWeight = outputSizeWeight + tempstrPrice + ProcessMemoryHelper.DecryptPayloadString(20470) + kcStock + ProcessMemoryHelper.DecryptPayloadString(20476) + (prizePolicy.Length > 0 ? (prizePolicy + ProcessMemoryHelper.DecryptPayloadString(20484)) : "") + (tempgong.Length > 0 ? (tempgong + ProcessMemoryHelper.DecryptPayloadString(20490)) : "");
                                        // Ids missing from the status text are appended; the first
                                        // id only when longer than one character.
                                        if (strOnTime.IndexOf(prizePolicy) < 0)
                                        {
                                            strOnTime = strOnTime + prizePolicy + ProcessMemoryHelper.DecryptPayloadString(20496);
                                        }
                                        if ((strOnTime.IndexOf(tempgong) < 0) && (tempgong.Length > 1))
                                        {
                                            strOnTime = strOnTime + tempgong + ProcessMemoryHelper.DecryptPayloadString(20502);
                                        }
                                        // Next entry; the loop stops when the marker is absent or
                                        // at position 0.
                                        sellerTypeIndex = strCatID.IndexOf(ProcessMemoryHelper.DecryptPayloadString(20508));
                                    }
                                    Application.DoEvents();
                                    // Drops trailing ';' left by the last appended name.
                                    strItem = strItem.TrimEnd(';');
                                    step++;
                                }
                            }
                            catch (Exception) { }
                            //返回结果
                            strItem = TakeFirstParts(strItem);
                            // Two texts are removed from the status text only when at least one
                            // variant row exists.
                            if (outputSizeWeight.Length > 0)
                            {
                                strOnTime = strOnTime.Replace(ProcessMemoryHelper.DecryptPayloadString(20516), "").Replace(ProcessMemoryHelper.DecryptPayloadString(20554), "");
                            }
                            string amountDiscount = ProcessMemoryHelper.DecryptPayloadString(20596);
                            string wholeSetAmountDiscount = ProcessMemoryHelper.DecryptPayloadString(20602);
                            // IsPropertyHidden sees the category, variant rows and script block;
                            // when true the whole-set discount field is left empty.
                            if (IsPropertyHidden(strCatName, outputSizeWeight, auctionNoc))
                            {
                                wholeSetAmountDiscount = "";
                            }
                            Application.DoEvents();
                            //去除右侧分隔符;&
                            strSendTime = strSendTime.TrimEnd(';').TrimEnd(',');
                            strStock = strStock.TrimEnd(';').TrimEnd(',');
                            // Replacement applies only when the marker occurs after position 0.
                            if (strSendTime.IndexOf(ProcessMemoryHelper.DecryptPayloadString(20608)) > 0)
                            {
                                strSendTime = strSendTime.Replace(ProcessMemoryHelper.DecryptPayloadString(20614), ProcessMemoryHelper.DecryptPayloadString(20620));
                            }
                            //替换分类相关信息
                            if (strCatName.Equals(ProcessMemoryHelper.DecryptPayloadString(20626)))
                            {
                                outputSizeWeight = "";
                                strItem = "";
                            }
                            // The field order here must match the header row written at the start
                            // of the file. productInfo is appended unchanged as the final field.
                            strLine = strLine + ProcessMemoryHelper.DecryptPayloadString(20646) + strURL.Replace(ProcessMemoryHelper.DecryptPayloadString(20652), ProcessMemoryHelper.DecryptPayloadString(20658))
                                + ProcessMemoryHelper.DecryptPayloadString(20666) + strCatName
                                + ProcessMemoryHelper.DecryptPayloadString(20674) + sellerType
                                + ProcessMemoryHelper.DecryptPayloadString(20686) + propJson
                                + ProcessMemoryHelper.DecryptPayloadString(20694) + Spid
                                + ProcessMemoryHelper.DecryptPayloadString(20704) + userCandidate
                                + ProcessMemoryHelper.DecryptPayloadString(20714) + PadDecimals(strPrice)
                                + ProcessMemoryHelper.DecryptPayloadString(20722) + PadDecimals(strprice1)
                                + ProcessMemoryHelper.DecryptPayloadString(20728) + strWeight
                                + ProcessMemoryHelper.DecryptPayloadString(20734) + postageText
                                + ProcessMemoryHelper.DecryptPayloadString(20744) + PadDecimals(firstPost)
                                + ProcessMemoryHelper.DecryptPayloadString(20750) + PadDecimals(emsPost)
                                + ProcessMemoryHelper.DecryptPayloadString(20756) + PadDecimals(afterFirstPost)
                                + ProcessMemoryHelper.DecryptPayloadString(20762) + amountDiscount
                                + ProcessMemoryHelper.DecryptPayloadString(20768) + wholeSetAmountDiscount
                                + ProcessMemoryHelper.DecryptPayloadString(20774) + Distribution
                                + ProcessMemoryHelper.DecryptPayloadString(20792) + itemcatperv
                                + ProcessMemoryHelper.DecryptPayloadString(20850) + miaodesnew
                                + ProcessMemoryHelper.DecryptPayloadString(20858) + strOnTime
                                + ProcessMemoryHelper.DecryptPayloadString(20866) + propert_Price
                                + ProcessMemoryHelper.DecryptPayloadString(20874) + baoyoubianhao
                                + ProcessMemoryHelper.DecryptPayloadString(20880) + newCreateTime
                                + ProcessMemoryHelper.DecryptPayloadString(20886) + timingSale
                                + ProcessMemoryHelper.DecryptPayloadString(20892) + strListTime
                                + ProcessMemoryHelper.DecryptPayloadString(20900) + strejection
                                + ProcessMemoryHelper.DecryptPayloadString(20908) + dcfw
                                + ProcessMemoryHelper.DecryptPayloadString(20914) + tempType
                                + ProcessMemoryHelper.DecryptPayloadString(20920) + parentCatid + strImgF + strPropImgList
                                + ProcessMemoryHelper.DecryptPayloadString(20928) + valFrom
                                + ProcessMemoryHelper.DecryptPayloadString(20938) + outputSizeWeight
                                + ProcessMemoryHelper.DecryptPayloadString(20948) + strSendTime
                                + ProcessMemoryHelper.DecryptPayloadString(20958) + strStock.Replace(ProcessMemoryHelper.DecryptPayloadString(20968), ProcessMemoryHelper.DecryptPayloadString(20974))
                                + ProcessMemoryHelper.DecryptPayloadString(20982) + ItemCatName
                                + ProcessMemoryHelper.DecryptPayloadString(20992) + strItem.Replace(ProcessMemoryHelper.DecryptPayloadString(21002), ProcessMemoryHelper.DecryptPayloadString(21008))
                                + ProcessMemoryHelper.DecryptPayloadString(21016) + valTo.Replace(ProcessMemoryHelper.DecryptPayloadString(21030), ProcessMemoryHelper.DecryptPayloadString(21036))
                                + ProcessMemoryHelper.DecryptPayloadString(21044) + productInfo;
                            //写入数据
                            swResult.WriteLine(strLine);
                            // Records the exported id so a later run with the skip option finds
                            // it; any database failure is ignored and the line stays written.
                            if (tempproid.Length > 0)
                            {
                                try
                                {
                                    DataBase dataBase = new DataBase(ProcessMemoryHelper.DecryptPayloadString(21052));
                                    // The id is quoted the same way as in the lookup above.
                                    OleDbCommand cmd = new OleDbCommand(ProcessMemoryHelper.DecryptPayloadString(21076) + tempproid.Replace("'", "''") + ProcessMemoryHelper.DecryptPayloadString(21142));
                                    dataBase.ExecuteCmdNonQuery(cmd);
                                }
                                catch (Exception) { }
                            }
                            // Raised only after a successful write; skipped and failed items do
                            // not change the count.
                            nCount++;
                            Application.DoEvents();
                        }
                        catch (Exception exc)
                        {
                            // Any failure while fetching or parsing skips the item. The URL, the
                            // message and the step marker are logged, and nCount is not advanced.
                            AppendLog(ProcessMemoryHelper.DecryptPayloadString(21150) + strURL + ProcessMemoryHelper.DecryptPayloadString(21164) + tempProURL + ProcessMemoryHelper.DecryptPayloadString(21172) + exc.Message + ProcessMemoryHelper.DecryptPayloadString(21184) + step.ToString(), 1);
                            //判断验证码是否正确
                            if ((exc.Message.IndexOf(ProcessMemoryHelper.DecryptPayloadString(21200)) > 0) || (exc.Message.ToLower().IndexOf(ProcessMemoryHelper.DecryptPayloadString(21208)) > 0))
                            {
                                // When the exception message contains either of two texts, an
                                // extra log line follows the error line.
                                AppendLog(ProcessMemoryHelper.DecryptPayloadString(21226), 1);
                                intJP--;
                                if (intChk <= 0)
                                {
                                    i1--;
                                }
                            }
                            // The writer is closed here; the loop then reaches the stop check at
                            // its top, which closes it again and returns.
                            if (this.StopRequested)
                            {
                                AppendLog(ProcessMemoryHelper.DecryptPayloadString(21256), 1);
                                swResult.Close();
                            }
                        }
                    }
                }
                // Normal end: closes and flushes the file after all rows.
                swResult.Close();
                // Turns the next number into the count of written lines; for example three written
                // lines leave nCount at 4, which becomes 3.
                nCount--;
                // The written-line count is logged only on this normal path, not when a stop ends
                // the run.
                AppendLog(nCount + ProcessMemoryHelper.DecryptPayloadString(21348), 1);
            }
        }

        #endregion
    }
}
