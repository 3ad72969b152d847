/*
 * Imports item data for the pending rows of tb_shopinit. Each row's id is fetched as an HTML page
 * over HTTP, the page is cut apart with IndexOf and Substring, and the pieces are stored as SKU
 * rows in tb_shopsku and picture rows in tb_productpic. ImportFromBaseUrl and ImportFromDirectUrl
 * follow the same path and differ in the URL some ids use, in extra logging, in how the picture
 * description is cleaned, and in whether one failed row ends the run. Both keep one reader open
 * over the pending rows while separate DataBase objects run the writes, and both record progress
 * in the checkflag column. Both run on the calling thread and call Application.DoEvents and
 * Thread.Sleep between steps, so window messages are processed and requests are spaced out.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Data;
using System.Windows.Forms;
using System.Threading;
using System.Management;
using System.Data.OleDb;
using System.Web;
using System.Runtime.CompilerServices;

namespace CopyPP
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Walks the pending rows and imports each one. A row that throws is logged, its page is
        /// saved to error.html and its checkflag is set to 1, and the run goes on with the next
        /// row. The ids nike, anta and adidasneo are fetched from the shop endpoint with the form's
        /// baseUrl; every other id uses the item detail endpoint. NoInlining stops the JIT from
        /// inlining the method, so it keeps its own frame in stack traces.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ImportFromBaseUrl()
        {
            // db and rdr hold the list of pending rows open for the whole run. Every write below
            // uses another DataBase object, and rdr stays open until the end.
            DataBase db = new DataBase();
            System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand();
            // checkflag 0 marks pending rows. Every exit path below but the one for an item without
            // colours and sizes writes 1 or 2, so a finished row is not selected again on a later
            // run.
            cmd.CommandText = "select tb_num_id,itemiddesc from tb_shopinit where checkflag=0";
            db.Open();
            System.Data.OleDb.OleDbDataReader rdr = db.ExecuteCmd4Reader(cmd);
            // ErrorCode is declared once for the run, not per row, and goes into the error log to
            // show how far parsing got. It grows by one at each checkpoint and carries over from
            // row to row. It is set to 10000 when picture parsing starts, so a logged value above
            // 10000 points into the picture loop of the failing row.
            int ErrorCode = 0;
            while (rdr.Read())
            {
                // Set by the exits that leave a row without the 500 ms pause at the bottom of the
                // outer loop.
                bool skipPause = false;
                // The inner loop exists so that "break" can move to the next row from any stage.
                // The trailing break makes one pass the normal case.
                while (true)
                {
                    // strTbProducts is declared outside the try so the catch block can write the
                    // page text that was fetched, or the empty string if the fetch itself failed.
                    string strTbProducts = "";
                    string tb_num_id, itemiddesc;
                    try
                    {
                        tb_num_id = rdr.GetString(0);
                        itemiddesc = rdr.GetString(1);
                        // InsertDb and InsertCmd carry the writes for this row. The command is
                        // reused, so each use first sets CommandText and clears its parameters.
                        DataBase InsertDb = new DataBase();
                        System.Data.OleDb.OleDbCommand InsertCmd = new System.Data.OleDb.OleDbCommand();
                        AppendLog("抓取[" + tb_num_id + "]" + itemiddesc + "宝贝", 1);
                        // Only these three exact ids, compared case-sensitively, take the shop
                        // endpoint. Both branches read the whole response body as UTF-8.
                        if (tb_num_id.Equals("nike") || tb_num_id.Equals("anta") || tb_num_id.Equals("adidasneo"))
                        {
                            HttpWebRequest wr = (HttpWebRequest)WebRequest.Create("http://shop.example/jsonp.aspx?shop_id=" + baseUrl + "&num_id=" + tb_num_id + "&page_no=1");
                            // GetResponse throws a WebException on a failed request or an error
                            // status. That lands in the catch block with strTbProducts still
                            // empty.
                            HttpWebResponse ws = (HttpWebResponse)wr.GetResponse();
                            StreamReader R = new StreamReader(ws.GetResponseStream(), Encoding.UTF8);
                            strTbProducts = R.ReadToEnd();
                            R.Close();
                            ws.Close();
                        }
                        else
                        {
                            HttpWebRequest wr = (HttpWebRequest)WebRequest.Create("http://item.example/detail/?id=" + tb_num_id + "&page_no=1");
                            HttpWebResponse ws = (HttpWebResponse)wr.GetResponse();
                            StreamReader R = new StreamReader(ws.GetResponseStream(), Encoding.UTF8);
                            strTbProducts = R.ReadToEnd();
                            R.Close();
                            ws.Close();
                        }
                        // IndexOf > 0 treats a match at position 0 as absent. An item without
                        // colours and sizes is logged and the run moves on to the next row.
                        if (strTbProducts.IndexOf("Y.BuyData.totalCount = 0") > 0)
                        {
                            Application.DoEvents();
                            AppendLog("[" + tb_num_id + "]" + itemiddesc + "宝贝没有颜色尺寸", 1);
                            Thread.Sleep(1000);
                            Application.DoEvents();
                            break;
                        }
                        // A page with both markers is marked checkflag 1 and skipped without
                        // parsing, and skipPause leaves out the pause before the next row.
                        if (strTbProducts.IndexOf("<div class=\"grid-s1n\">") > 0 && strTbProducts.IndexOf("class=\"big-n\"") > 0)
                        {
                            InsertCmd.CommandText = "update tb_shopinit set checkflag=1 where tb_num_id=?";
                            InsertCmd.Parameters.Clear();
                            InsertCmd.Parameters.AddWithValue("?", tb_num_id);
                            InsertDb.ExecuteCmdNonQuery(InsertCmd);
                            skipPause = true;
                            break;
                        }
                        int iIndex;
                        // Only the text before the thumbnail list is searched for SKU blocks.
                        iIndex = strTbProducts.IndexOf("<ul class=\"tb-thumb\"");
                        if (iIndex < 0)
                        {
                            // Without a thumbnail list, the cut keeps all but the last character:
                            // a 5000-character page gives Substring(0, 4999).
                            iIndex = strTbProducts.Length - 1;
                        }
                        string strImgs = strTbProducts.Substring(0, iIndex);
                        ErrorCode++;
                        string strSubString = "";
                        int iPIdBegin = strImgs.IndexOf("<img data-src");
                        // Each pass handles one SKU block, the text from one "<img data-src" up to
                        // the next "</li>". A page with no such marker inserts no SKU rows and
                        // goes straight to the picture part.
                        while (iPIdBegin > 0)
                        {
                            Application.DoEvents();
                            // Dropping two characters puts the current marker out of reach, so the
                            // search at the end of the loop finds the following block. strImgs
                            // only shrinks, so the loop ends when no marker is left.
                            strImgs = strImgs.Substring(iPIdBegin + 2);
                            // strSubString limits every field search to the current block. A
                            // missing "</li>" makes IndexOf return -1, and Substring then throws.
                            strSubString = strImgs.Substring(0, strImgs.IndexOf("</li>"));

                            // Each field search finds the first match of its marker in the block
                            // and skips a fixed count from the marker's start, so the count
                            // includes the marker itself. For "src=" the count of 14 starts the
                            // text 10 characters past the marker, and the image text ends just
                            // before "_50x50.jpg", which is dropped.
                            string strImgSrc = strSubString.Substring(strSubString.IndexOf("src=") + 14);
                            strImgSrc = strImgSrc.Substring(0, strImgSrc.IndexOf("_50x50.jpg"));
                            // Every field ends at the encoded CR LF "&#13;&#10;". A field with no
                            // terminator throws and fails the whole row.
                            string sSale = strSubString.Substring(strSubString.IndexOf("stock=") + 15);
                            // "stock=" is six characters long and the count is 15, so sSale starts
                            // nine characters past the marker and runs to the first terminator
                            // after that point.
                            sSale = sSale.Substring(0, sSale.IndexOf("&#13;&#10;"));
                            string strPrice = strSubString.Substring(strSubString.IndexOf("price=") + 9);
                            strPrice = strPrice.Substring(0, strPrice.IndexOf("&#13;&#10;"));
                            string sProductId = strSubString.Substring(strSubString.IndexOf("productid=") + 12);
                            sProductId = sProductId.Substring(0, sProductId.IndexOf("&#13;&#10;"));
                            string sSKuId = strSubString.Substring(strSubString.IndexOf("skuid=") + 14);
                            sSKuId = sSKuId.Substring(0, sSKuId.IndexOf("&#13;&#10;"));
                            string strPerperty = strSubString.Substring(strSubString.IndexOf("perperty=") + 12);
                            strPerperty = strPerperty.Substring(0, strPerperty.IndexOf("&#13;&#10;"));
                            string sDef = strSubString.Substring(strSubString.IndexOf("def=") + 6);
                            sDef = sDef.Substring(0, sDef.IndexOf("&#13;&#10;"));
                            string strColor = strSubString.Substring(strSubString.IndexOf("color=") + 6);
                            strColor = strColor.Substring(0, strColor.IndexOf("&#13;&#10;"));
                            string strSize = strSubString.Substring(strSubString.IndexOf("size=") + 7);
                            // Only "&amp;" is decoded in the size text here; the span tags are
                            // removed further down.
                            strSize = strSize.Substring(0, strSize.IndexOf("&#13;&#10;"))
                                .Replace("&amp;", "&");
                            string strProp = strSubString.Substring(strSubString.IndexOf("strProp=") + 12);
                            strProp = strProp.Substring(0, strProp.IndexOf("&#13;&#10;"));

                            string strNum = strSubString.Substring(strSubString.IndexOf("num=") + 7);
                            strNum = strNum.Substring(0, strNum.IndexOf("&#13;&#10;"));

                            string strSizeId = strSubString.Substring(strSubString.IndexOf("sizeId=") + 14);
                            strSizeId = strSizeId.Substring(0, strSizeId.IndexOf("&#13;&#10;"));

                            string strColorId = strSubString.Substring(strSubString.IndexOf("colorId=") + 15);
                            strColorId = strColorId.Substring(0, strColorId.IndexOf("&#13;&#10;"));
                            string strPropId = strSubString.Substring(strSubString.IndexOf("strPropId=") + 13);
                            strPropId = strPropId.Substring(0, strPropId.IndexOf("&#13;&#10;"));

                            // Span tags are stripped only after "&amp;" is decoded, so an encoded
                            // "&lt;span&gt;" would stay as text.
                            strSize = strSize.Replace("<span>", "").Replace("</span>", "");
                            // The thirteen values bind by position to the thirteen "?" marks, so
                            // the AddWithValue calls must stay in column order. The row id goes
                            // into tb_shopinit_num_id.
                            InsertCmd.CommandText = "INSERT INTO tb_shopsku (tb_shopinit_num_id,tb_def,tb_color_id,tb_sku_id,tb_sale,tb_img_src,tb_prop_id,tb_size_id,tb_num,tb_color,tb_size,tb_prop,tb_perperty) VALUES (?,?,?,?,?,?,?,?,?,?,?,?,?)";
                            // Clear is needed because InsertCmd is reused for every block. Without
                            // it, parameters would pile up from one block to the next.
                            InsertCmd.Parameters.Clear();
                            InsertCmd.Parameters.AddWithValue("?", tb_num_id);
                            InsertCmd.Parameters.AddWithValue("?", sDef);
                            InsertCmd.Parameters.AddWithValue("?", strColorId);
                            InsertCmd.Parameters.AddWithValue("?", sSKuId);
                            InsertCmd.Parameters.AddWithValue("?", sSale);
                            InsertCmd.Parameters.AddWithValue("?", strImgSrc);
                            InsertCmd.Parameters.AddWithValue("?", strPropId);
                            InsertCmd.Parameters.AddWithValue("?", strSizeId);
                            InsertCmd.Parameters.AddWithValue("?", strNum);
                            InsertCmd.Parameters.AddWithValue("?", strColor);
                            InsertCmd.Parameters.AddWithValue("?", strSize);
                            InsertCmd.Parameters.AddWithValue("?", strProp);
                            InsertCmd.Parameters.AddWithValue("?", strPerperty);
                            try
                            {
                                // A failed SKU insert is dropped without logging, and the loop
                                // goes on to the next block, so one bad block does not fail the
                                // row.
                                InsertDb.ExecuteCmdNonQuery(InsertCmd);
                            }
                            catch (Exception Ex)
                            {
                            }
                            // The next block starts at the next "<img data-src"; none ends the loop.
                            iPIdBegin = strImgs.IndexOf("<img data-src");
                        }

                        ErrorCode++;
                        // Picture parsing searches the full page again from the picture list, not
                        // the cut text used for SKUs.
                        iIndex = strTbProducts.IndexOf("<div class=\"pic-list tm-clear\">");

                        // Without a picture list the row ends here with its SKU rows already
                        // inserted. No checkflag is written on this exit, so the row is still
                        // pending on a later run, and skipPause drops the pause.
                        if (iIndex < 0)
                        {
                            skipPause = true;
                            break;
                        }
                        strImgs = strTbProducts.Substring(iIndex);
                        int iProductIdBegin = strImgs.IndexOf("<img data-src");
                        // Each picture block adds 13 to ErrorCode. A failure at the "_310x310.jpg"
                        // cut logs 10004 in the first block and 10017 in the second.
                        ErrorCode = 10000;
                        // Each pass reads one picture block in a fixed order of markers, and every
                        // step moves strImgs forward. A marker missing from its place makes
                        // IndexOf return -1 and the Substring throw, which fails the row.
                        while (iProductIdBegin > 0)
                        {
                            Application.DoEvents();
                            ErrorCode++;
                            // Moving seven characters into the current marker makes the search at
                            // the end of the loop find the next block.
                            strImgs = strImgs.Substring(iProductIdBegin + 7);
                            ErrorCode++;
                            // The image text runs up to "_300x300.jpg", which is dropped, and has
                            // "&#13;" removed.
                            string strImgSrcDesc = strImgs.Substring(0, strImgs.IndexOf("_300x300.jpg"))
                                .Replace("&#13;", "");
                            // The description is built as CRLF, image text, CRLF, alt text, CRLF.
                            // Each part has "&#13;" removed.
                            strImgs = strImgs.Substring(strImgs.IndexOf("<img alt=\"") + 13);
                            // With image text "A" and alt text "B", the description becomes
                            // "\r\nA\r\nB\r\n".
                            strImgSrcDesc = "\r\n" + strImgSrcDesc + "\r\n" + strImgs.Substring(0, strImgs.IndexOf("\" border=0 />"))
                                .Replace("&#13;", "")
                                + "\r\n";
                            ErrorCode++;
                            // Skipping five characters leaves strImgs starting at "space=", so
                            // strImgSrcAdd begins with that marker text. The search on the step
                            // after it finds the same marker again at index 0.
                            strImgs = strImgs.Substring(strImgs.IndexOf("<img space=") + 5);
                            ErrorCode++;
                            string strImgSrcAdd = strImgs.Substring(0, strImgs.IndexOf("_310x310.jpg"));
                            ErrorCode++;
                            // The offset of 12 from index 0 starts the colour text six characters
                            // past the end of "space=". The colour text then runs to the next "\"
                            // height=".
                            strImgs = strImgs.Substring(strImgs.IndexOf("space=") + 12);
                            ErrorCode++;
                            string strColorExistance = strImgs.Substring(0, strImgs.IndexOf("\" height="))
                                .Replace("&#13;", "");
                            ErrorCode++;
                            strImgs = strImgs.Substring(strImgs.IndexOf("src=") + 12);
                            ErrorCode++;
                            strImgs.Substring(0, strImgs.IndexOf("/>"));
                            ErrorCode++;
                            strImgs = strImgs.Substring(strImgs.IndexOf("<p >") + 9);
                            ErrorCode++;
                            strImgs.Substring(0, strImgs.IndexOf("</p>"));
                            ErrorCode++;
                            // The product id starts five characters from the start of the first
                            // "<p>" after the "<p >" element and runs to the next "</p>".
                            strImgs = strImgs.Substring(strImgs.IndexOf("<p>") + 5);
                            ErrorCode++;
                            string strProductId = strImgs.Substring(0, strImgs.IndexOf("</p>"));
                            ErrorCode++;
                            // Only this import passes the colour text and the description through
                            // ReplaceKanaWithAscii before the insert.
                            strColorExistance = ReplaceKanaWithAscii(strColorExistance);
                            strImgSrcDesc = ReplaceKanaWithAscii(strImgSrcDesc);
                            // A new command for each block starts with an empty parameter list, so
                            // no Clear call is needed here.
                            System.Data.OleDb.OleDbCommand cmdInsert = new System.Data.OleDb.OleDbCommand();
                            cmdInsert.CommandText = "INSERT INTO tb_productpic (tb_num_id,tb_product_desc,tb_product_id,tb_color_existance,tb_productpic_file) VALUES (?,?,?,?,?)";
                            cmdInsert.Parameters.AddWithValue("?", tb_num_id);
                            // Values bind by position: tb_product_desc takes strImgSrcAdd and
                            // tb_productpic_file takes the decoded description.
                            cmdInsert.Parameters.AddWithValue("?", strImgSrcAdd);
                            cmdInsert.Parameters.AddWithValue("?", strProductId);
                            cmdInsert.Parameters.AddWithValue("?", strColorExistance);
                            // "&amp;" is decoded first, so "&amp;lt;" becomes "<" and not "&lt;".
                            cmdInsert.Parameters.AddWithValue("?", strImgSrcDesc.Replace("&amp;", "&").Replace("&lt;", "<").Replace("&gt;", ">"));
                            try
                            {
                                // As with SKU rows, a failed picture insert is ignored and the
                                // loop moves on.
                                InsertDb.ExecuteCmdNonQuery(cmdInsert);
                            }
                            catch (Exception Ex)
                            {

                            }
                            iProductIdBegin = strImgs.IndexOf("<img data-src");
                        }

                        // Reached after both loops. checkflag 2 marks a completed row, and the
                        // database's getdate() stamps lastgetdate.
                        InsertCmd.CommandText = "update tb_shopinit set checkflag=2,shopsku=1,shoppic=1,lastgetdate=getdate() where tb_num_id=?";
                        InsertCmd.Parameters.Clear();
                        InsertCmd.Parameters.AddWithValue("?", tb_num_id);
                        InsertDb.ExecuteCmdNonQuery(InsertCmd);

                        // The left join returns this row's picture rows only when tb_shopsku has
                        // no row whose tb_num_id equals the row id. The loop below copies SKU rows
                        // for each one returned.
                        InsertCmd.CommandText = " select a.tb_num_id, a.tb_product_id, a.tb_color_id from tb_productpic a left outer join tb_shopsku b on a.tb_num_id = b.tb_num_id where b.tb_num_id is null and a.tb_num_id=?";
                        InsertCmd.Parameters.Clear();
                        InsertCmd.Parameters.AddWithValue("?", tb_num_id);
                        // InsertDb is opened before the reader is taken and closed after drInsert
                        // is closed.
                        InsertDb.Open();
                        System.Data.OleDb.OleDbDataReader drInsert = InsertDb.ExecuteCmd4Reader(InsertCmd);

                        //插入sku
                        DataBase InsertDb1 = new DataBase();
                        // InsertDb1 runs the copy inserts while drInsert is still open on
                        // InsertDb.
                        System.Data.OleDb.OleDbCommand InsertCmd1 = new System.Data.OleDb.OleDbCommand();
                        while (drInsert.Read())
                        {
                            string strNumId = drInsert.GetString(0);
                            string strTempNum_Product_Id = drInsert.GetString(1);
                            string strTempColorId = drInsert.GetString(2);
                            // Copies every tb_shopsku row of the item whose tb_product_id is '0'
                            // and whose tb_color_id matches the picture row, and gives the copies
                            // the picture's product id. The parameters bind in the order product
                            // id, colour id, row id. This insert has no try of its own, so a
                            // failure goes to the outer catch after checkflag 2 was written, and
                            // the catch sets checkflag to 1.
                            InsertCmd1.CommandText = "insert into tb_shopsku(tb_num_id,tb_product_id,tb_sku_id,tb_num,tb_color_id,tb_color,tb_color_size,tb_def,tb_size,tb_size_id,tb_prop,tb_prop_id)select tb_num_id, ?,tb_sku_id, tb_num, tb_color_id, tb_color, tb_color_size, tb_def, tb_size, tb_size_id, tb_prop, tb_prop_id from tb_shopsku where tb_product_id = '0' and tb_color_id = ? and tb_num_id=?";
                            InsertCmd1.Parameters.Clear();
                            InsertCmd1.Parameters.AddWithValue("?", strTempNum_Product_Id);
                            InsertCmd1.Parameters.AddWithValue("?", strTempColorId);
                            InsertCmd1.Parameters.AddWithValue("?", strNumId);
                            InsertDb1.ExecuteCmdNonQuery(InsertCmd1);
                        }
                        drInsert.Close();
                        InsertDb.Close();
                    }
                    catch (Exception eError)
                    {
                        // rdr still points at the current row, so the catch re-reads the id and
                        // description from it. The log line joins them with ErrorCode and the
                        // exception message.
                        AppendLog("抓取[" + rdr.GetString(0) + "]宝贝" + rdr.GetString(1) +
                            "出现错误:" + ErrorCode.ToString() + eError.Message, 1);
                        // false makes StreamWriter overwrite error.html, a relative path in the
                        // working directory, so only the page of the latest failing row is kept.
                        StreamWriter swDisplay = new StreamWriter("error.html", false);
                        swDisplay.WriteLine(strTbProducts);
                        swDisplay.Close();
                        DataBase DisplayDb = new DataBase();
                        System.Data.OleDb.OleDbCommand DisplayCmd = new System.Data.OleDb.OleDbCommand();
                        // checkflag 1 takes the row out of the checkflag=0 selection, so it is not
                        // retried on a later run.
                        DisplayCmd.CommandText = "UPDATE tb_shopinit SET checkflag=1 WHERE tb_num_id=?";
                        DisplayCmd.Parameters.AddWithValue("?", rdr.GetString(0));
                        DisplayDb.ExecuteCmdNonQuery(DisplayCmd);
                    }
                    // Reached after a full pass or after the catch, and ends the inner loop for
                    // this row.
                    break;
                }
                // skipPause goes straight to the next row. Otherwise window messages are processed
                // and the run waits 500 ms before the next request.
                if (skipPause)
                {
                    continue;
                }
                Application.DoEvents();
                Thread.Sleep(500);
            }
            // The outer reader and its connection are closed only after the last pending row.
            rdr.Close();
            db.Close();
        }

        /// <summary>
        /// Runs the same import as ImportFromBaseUrl, with these differences: every id uses the
        /// item detail endpoint, and each SKU size and each picture is logged. The description
        /// keeps "&amp;#13;" and gets a host prefix in place of "TB2", and no kana replacement is
        /// applied. Span tags stay in the size text. The first failing row ends the whole run after
        /// its checkflag is set to 1.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ImportFromDirectUrl()
        {
            DataBase db = new DataBase();
            System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand();
            cmd.CommandText = "SELECT tb_num_id,itemiddesc FROM tb_shopinit WHERE checkflag=0";
            db.Open();
            System.Data.OleDb.OleDbDataReader rdr = db.ExecuteCmd4Reader(cmd);
            // As in the other import, ErrorCode carries over from row to row and is reset to 10000
            // only for picture parsing.
            int ErrorCode = 0;
            while (rdr.Read())
            {
                bool skipPause = false;
                while (true)
                {
                    string strTbProducts = "";
                    string tb_num_id, itemiddesc;
                    try
                    {
                        tb_num_id = rdr.GetString(0);
                        itemiddesc = rdr.GetString(1);
                        DataBase InsertDb = new DataBase();
                        System.Data.OleDb.OleDbCommand InsertCmd = new System.Data.OleDb.OleDbCommand();
                        AppendLog("抓取[" + tb_num_id + "]" + itemiddesc + "宝贝", 1);
                        // No id takes the shop endpoint here, so baseUrl is not used by this
                        // import.
                        HttpWebRequest wr = (HttpWebRequest)WebRequest.Create("http://item.example/detail/?id=" + tb_num_id + "&page_no=1");
                        HttpWebResponse ws = (HttpWebResponse)wr.GetResponse();
                        StreamReader R = new StreamReader(ws.GetResponseStream(), Encoding.UTF8);
                        strTbProducts = R.ReadToEnd();
                        R.Close();
                        ws.Close();
                        // Same rule as the other import: a match at 0 counts as absent, and the
                        // run moves on to the next row.
                        if (strTbProducts.IndexOf("Y.BuyData.totalCount = 0") > 0)
                        {
                            Application.DoEvents();
                            AppendLog("[" + tb_num_id + "]" + itemiddesc + "宝贝没有颜色尺寸", 1);
                            Thread.Sleep(1000);
                            Application.DoEvents();
                            break;
                        }
                        // A page with both markers is marked checkflag 1 and skipped without the
                        // pause, as in the other import.
                        if (strTbProducts.IndexOf("<div class=\"grid-s1n\">") > 0 && strTbProducts.IndexOf("class=\"big-n\"") > 0)
                        {
                            InsertCmd.CommandText = "update tb_shopinit set checkflag=1 where tb_num_id=?";
                            InsertCmd.Parameters.Clear();
                            InsertCmd.Parameters.AddWithValue("?", tb_num_id);
                            InsertDb.ExecuteCmdNonQuery(InsertCmd);
                            skipPause = true;
                            break;
                        }
                        int iIndex;
                        iIndex = strTbProducts.IndexOf("<ul class=\"tb-thumb\"");
                        if (iIndex < 0)
                        {
                            // Without a thumbnail list the whole page except its last character is
                            // searched for SKU blocks.
                            iIndex = strTbProducts.Length - 1;
                        }
                        string strImgs = strTbProducts.Substring(0, iIndex);
                        ErrorCode++;
                        string strSubString = "";
                        int iPIdBegin = strImgs.IndexOf("<img data-src");
                        // Same SKU block loop as the other import, with the same markers and
                        // offsets for each field.
                        while (iPIdBegin > 0)
                        {
                            Application.DoEvents();
                            strImgs = strImgs.Substring(iPIdBegin + 2);
                            strSubString = strImgs.Substring(0, strImgs.IndexOf("</li>"));

                            string strImgSrc = strSubString.Substring(strSubString.IndexOf("src=") + 14);
                            strImgSrc = strImgSrc.Substring(0, strImgSrc.IndexOf("_50x50.jpg"));
                            string sSale = strSubString.Substring(strSubString.IndexOf("stock=") + 15);
                            sSale = sSale.Substring(0, sSale.IndexOf("&#13;&#10;"));
                            string strPrice = strSubString.Substring(strSubString.IndexOf("price=") + 9);
                            strPrice = strPrice.Substring(0, strPrice.IndexOf("&#13;&#10;"));
                            string sProductId = strSubString.Substring(strSubString.IndexOf("productid=") + 12);
                            sProductId = sProductId.Substring(0, sProductId.IndexOf("&#13;&#10;"));
                            string sSKuId = strSubString.Substring(strSubString.IndexOf("skuid=") + 14);
                            sSKuId = sSKuId.Substring(0, sSKuId.IndexOf("&#13;&#10;"));
                            string strPerperty = strSubString.Substring(strSubString.IndexOf("perperty=") + 12);
                            strPerperty = strPerperty.Substring(0, strPerperty.IndexOf("&#13;&#10;"));
                            string sDef = strSubString.Substring(strSubString.IndexOf("def=") + 6);
                            sDef = sDef.Substring(0, sDef.IndexOf("&#13;&#10;"));
                            string strColor = strSubString.Substring(strSubString.IndexOf("color=") + 6);
                            strColor = strColor.Substring(0, strColor.IndexOf("&#13;&#10;"));
                            string strSize = strSubString.Substring(strSubString.IndexOf("size=") + 7);
                            strSize = strSize.Substring(0, strSize.IndexOf("&#13;&#10;"))
                                .Replace("&amp;", "&");
                            string strProp = strSubString.Substring(strSubString.IndexOf("strProp=") + 12);
                            strProp = strProp.Substring(0, strProp.IndexOf("&#13;&#10;"));
                            string strNum = strSubString.Substring(strSubString.IndexOf("num=") + 7);
                            strNum = strNum.Substring(0, strNum.IndexOf("&#13;&#10;"));
                            string strSizeId = strSubString.Substring(strSubString.IndexOf("sizeId=") + 14);
                            strSizeId = strSizeId.Substring(0, strSizeId.IndexOf("&#13;&#10;"));
                            string strColorId = strSubString.Substring(strSubString.IndexOf("colorId=") + 15);
                            strColorId = strColorId.Substring(0, strColorId.IndexOf("&#13;&#10;"));
                            string strPropId = strSubString.Substring(strSubString.IndexOf("strPropId=") + 13);
                            strPropId = strPropId.Substring(0, strPropId.IndexOf("&#13;&#10;"));
                            // The thirteen values again bind by position, so the AddWithValue
                            // order must match the column list.
                            InsertCmd.CommandText = "INSERT INTO tb_shopsku (tb_shopinit_num_id,tb_def,tb_color_id,tb_sku_id,tb_sale,tb_img_src,tb_prop_id,tb_size_id,tb_num,tb_color,tb_size,tb_prop,tb_perperty) VALUES (?,?,?,?,?,?,?,?,?,?,?,?,?)";
                            InsertCmd.Parameters.Clear();
                            InsertCmd.Parameters.AddWithValue("?", tb_num_id);
                            InsertCmd.Parameters.AddWithValue("?", sDef);
                            InsertCmd.Parameters.AddWithValue("?", strColorId);
                            InsertCmd.Parameters.AddWithValue("?", sSKuId);
                            InsertCmd.Parameters.AddWithValue("?", sSale);
                            InsertCmd.Parameters.AddWithValue("?", strImgSrc);
                            InsertCmd.Parameters.AddWithValue("?", strPropId);
                            InsertCmd.Parameters.AddWithValue("?", strSizeId);
                            InsertCmd.Parameters.AddWithValue("?", strNum);
                            InsertCmd.Parameters.AddWithValue("?", strColor);
                            InsertCmd.Parameters.AddWithValue("?", strSize);
                            InsertCmd.Parameters.AddWithValue("?", strProp);
                            InsertCmd.Parameters.AddWithValue("?", strPerperty);
                            try
                            {
                                InsertDb.ExecuteCmdNonQuery(InsertCmd);
                            }
                            catch (Exception Ex)
                            {
                            }
                            // Each SKU block logs its size after the insert attempt, whether or
                            // not the insert succeeded.
                            AppendLog("抓取[" + tb_num_id + "]" + itemiddesc + "宝贝SKU尺寸:" + strSize, 1);
                            Application.DoEvents();
                            iPIdBegin = strImgs.IndexOf("<img data-src");
                        }
                        ErrorCode++;
                        iIndex = strTbProducts.IndexOf("<div class=\"pic-list tm-clear\">");
                        // As in the other import, this exit writes no checkflag and keeps the SKU
                        // rows already inserted.
                        if (iIndex < 0)
                        {
                            skipPause = true;
                            break;
                        }
                        strImgs = strTbProducts.Substring(iIndex);
                        int iProductIdBegin = strImgs.IndexOf("<img data-src");
                        // The counts match the other import: 13 per picture block, starting from
                        // 10000.
                        ErrorCode = 10000;
                        while (iProductIdBegin > 0)
                        {
                            Application.DoEvents();
                            ErrorCode++;
                            strImgs = strImgs.Substring(iProductIdBegin + 7);
                            ErrorCode++;
                            // Here the cut text gets a fixed host prefix in place of "TB2", and
                            // "&#13;" is left in.
                            string strImgSrcDesc = strImgs.Substring(0, strImgs.IndexOf("_300x300.jpg"))
                                .Replace("TB2", "http://img03.taobaocdn.com/imgextra/tfscom/");
                            strImgs = strImgs.Substring(strImgs.IndexOf("<img alt=\"") + 13);
                            // The alt text still has "&#13;" removed.
                            strImgSrcDesc = "\r\n" + strImgSrcDesc + "\r\n" + strImgs.Substring(0, strImgs.IndexOf("\" border=0 />")).Replace("&#13;", "") + "\r\n";
                            ErrorCode++;
                            strImgs = strImgs.Substring(strImgs.IndexOf("<img space=") + 5);
                            ErrorCode++;
                            string strImgSrcAdd = strImgs.Substring(0, strImgs.IndexOf("_310x310.jpg"));
                            ErrorCode++;
                            strImgs = strImgs.Substring(strImgs.IndexOf("space=") + 12);
                            ErrorCode++;
                            string strColorExistance = strImgs.Substring(0, strImgs.IndexOf("\" height=")).Replace("&#13;", "");
                            ErrorCode++;
                            strImgs = strImgs.Substring(strImgs.IndexOf("src=") + 12);
                            ErrorCode++;
                            strImgs.Substring(0, strImgs.IndexOf("/>"));
                            ErrorCode++;
                            strImgs = strImgs.Substring(strImgs.IndexOf("<p >") + 9);
                            ErrorCode++;
                            strImgs.Substring(0, strImgs.IndexOf("</p>"));
                            ErrorCode++;
                            strImgs = strImgs.Substring(strImgs.IndexOf("<p>") + 5);
                            ErrorCode++;
                            string strProductId = strImgs.Substring(0, strImgs.IndexOf("</p>"));
                            ErrorCode++;
                            // A fresh command for each block keeps the parameter list from
                            // growing.
                            System.Data.OleDb.OleDbCommand cmdInsert = new System.Data.OleDb.OleDbCommand();
                            cmdInsert.CommandText = "INSERT INTO tb_productpic (tb_num_id,tb_product_desc,tb_product_id,tb_color_existance,tb_productpic_file) VALUES (?,?,?,?,?)";
                            cmdInsert.Parameters.AddWithValue("?", tb_num_id);
                            cmdInsert.Parameters.AddWithValue("?", strImgSrcAdd);
                            cmdInsert.Parameters.AddWithValue("?", strProductId);
                            cmdInsert.Parameters.AddWithValue("?", strColorExistance);
                            // Unlike the other import, "&gt;" is not decoded here.
                            cmdInsert.Parameters.AddWithValue("?", strImgSrcDesc.Replace("&amp;", "&").Replace("&lt;", "<"));
                            try
                            {
                                InsertDb.ExecuteCmdNonQuery(cmdInsert);
                            }
                            catch (Exception Ex)
                            {

                            }
                            // The log line includes the whole description with its line breaks.
                            AppendLog("抓取[" + tb_num_id + "]" + itemiddesc + "宝贝颜色[" + strColorExistance + "]图片:" + strImgSrcDesc, 1);
                            iProductIdBegin = strImgs.IndexOf("<img data-src");
                        }

                        // checkflag 2 marks the row complete once both loops finish.
                        InsertCmd.CommandText = "update tb_shopinit set checkflag=2,shopsku=1,shoppic=1,lastgetdate=getdate() where tb_num_id=?";
                        InsertCmd.Parameters.Clear();
                        InsertCmd.Parameters.AddWithValue("?", tb_num_id);
                        InsertDb.ExecuteCmdNonQuery(InsertCmd);

                        // Same left join as the other import: picture rows of this item whose id
                        // has no tb_shopsku row.
                        InsertCmd.CommandText = " select a.tb_num_id, a.tb_product_id, a.tb_color_id from tb_productpic a left outer join tb_shopsku b on a.tb_num_id = b.tb_num_id where b.tb_num_id is null and a.tb_num_id=?";
                        InsertCmd.Parameters.Clear();
                        InsertCmd.Parameters.AddWithValue("?", tb_num_id);
                        InsertDb.Open();
                        System.Data.OleDb.OleDbDataReader drInsert = InsertDb.ExecuteCmd4Reader(InsertCmd);

                        //插入sku
                        DataBase InsertDb1 = new DataBase();
                        // InsertDb1 carries the copy inserts while drInsert stays open on
                        // InsertDb.
                        System.Data.OleDb.OleDbCommand InsertCmd1 = new System.Data.OleDb.OleDbCommand();
                        while (drInsert.Read())
                        {
                            string strNumId = drInsert.GetString(0);
                            string strTempNum_Product_Id = drInsert.GetString(1);
                            string strTempColorId = drInsert.GetString(2);
                            // Same copy of '0' SKU rows for each matching colour id, tagged with
                            // the picture's product id.
                            InsertCmd1.CommandText = "insert into tb_shopsku(tb_num_id,tb_product_id,tb_sku_id,tb_num,tb_color_id,tb_color,tb_color_size,tb_def,tb_size,tb_size_id,tb_prop,tb_prop_id)select tb_num_id, ?,tb_sku_id, tb_num, tb_color_id, tb_color, tb_color_size, tb_def, tb_size, tb_size_id, tb_prop, tb_prop_id from tb_shopsku where tb_product_id = '0' and tb_color_id = ? and tb_num_id=?";
                            InsertCmd1.Parameters.Clear();
                            InsertCmd1.Parameters.AddWithValue("?", strTempNum_Product_Id);
                            InsertCmd1.Parameters.AddWithValue("?", strTempColorId);
                            InsertCmd1.Parameters.AddWithValue("?", strNumId);
                            InsertDb1.ExecuteCmdNonQuery(InsertCmd1);
                        }
                        drInsert.Close();
                        InsertDb.Close();
                    }
                    catch (Exception eError)
                    {
                        AppendLog("抓取[" + rdr.GetString(0) + "]宝贝" + rdr.GetString(1) +
                            "出现错误:" + ErrorCode.ToString() + eError.Message, 1);
                        // Overwrites error.html with the page of the failing row.
                        StreamWriter swDisplay = new StreamWriter("error.html", false);
                        swDisplay.WriteLine(strTbProducts);
                        swDisplay.Close();
                        DataBase DisplayDb = new DataBase();
                        System.Data.OleDb.OleDbCommand DisplayCmd = new System.Data.OleDb.OleDbCommand();
                        DisplayCmd.CommandText = "UPDATE tb_shopinit SET checkflag=1 WHERE tb_num_id=?";
                        DisplayCmd.Parameters.AddWithValue("?", rdr.GetString(0));
                        DisplayDb.ExecuteCmdNonQuery(DisplayCmd);
                        // Unlike ImportFromBaseUrl, the reader and connection are closed here and
                        // the method returns. Rows after the failing one keep checkflag 0 and wait
                        // for a later run.
                        rdr.Close();
                        db.Close();
                        return;
                    }
                    // Ends the inner loop after a full pass for this row.
                    break;
                }
                // skipPause goes straight to the next row. Otherwise the run waits 500 ms before
                // the next request.
                if (skipPause)
                {
                    continue;
                }
                Application.DoEvents();
                Thread.Sleep(500);
            }
            // Reached only when every pending row was read without an error ending the run.
            rdr.Close();
            db.Close();
        }
    }
}
