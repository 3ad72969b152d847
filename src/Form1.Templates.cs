/*
 * Turns the HTML of a product page into three marker-tagged strings by matching each attribute on
 * the page against rows of an OLE DB table whose name is the shop flag. ParseScript first splits
 * the page's div blocks into name/value records. Each record carries a match state, and empty
 * values start as "kong". A fixed sequence of lookup passes then runs against the table. Each pass
 * selects records by their current state, appends table text to the outputs and moves matched
 * records to a new state, so the order of the passes matters. Final steps add section and header
 * markers that depend on the flag, and SqlText escapes the text placed inside quoted SQL literals.
 * The method also resets and sets the form's productInfo field and reads the noSellPropsCheck box.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Text.RegularExpressions;
using System.Text;
using System.Windows.Forms;
using System.Web;
using Microsoft.Win32;
using System.Management;
using MemoryAccess;




namespace CopyPP
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Returns three strings built from the page in str0. Every lookup uses the table whose
        /// name is flag, and isNowY == 1 drops a fixed set of attribute names. If the main parsing
        /// block throws, the error is logged with the last javastepnum value. The strings collected
        /// up to that point still go through the closing steps and are returned.
        /// </summary>
        private string[] ParseScript(string str0, string flag, int isNowY)
        {
            // Three outputs, all returned together: strs[0] collects template lines and image
            // lines, strs[1] collects the attribute text, and strs[2] collects the section
            // markers. Each starts empty once the template table is checked.
            string[] strs = new string[3]; //返回 值
            // This is taken from the raw input before any of the replacements below, so the
            // "WF008" test of the 模板 rows always sees the text as it arrived.
            string unescaped = UnescapeUnicode(str0);
            // productInfo is a form field. Resetting it on every call means a page without a style
            // block leaves it empty rather than keeping the previous page's value.
            productInfo = "";
            // Pages that carry a style block are also passed through ParseProductInfo. Its result
            // becomes productInfo, which is reset to empty just above.
            if (str0.IndexOf("<style") >= 0 || str0.IndexOf("<STYLE") >= 0)
            {
                productInfo = ParseProductInfo(str0);
            }
            str0 = str0.Replace(">　<","><");
            int qq=0;
            // qq is set only when this marker is present. The marker is removed from the text, and
            // qq later turns on the image lookup pass (qq == 1).
            if (str0.IndexOf("｛代码->文字｝") >= 0)
            {
                qq = 1;
                str0 = str0.Replace("｛代码->文字｝", "");
            }
            else if (flag.Equals("新品") && str0.IndexOf("加新品图片") < 0)
            {
                // The appended text lands after every div block, so the block parser below never
                // reads it. It still counts for the str0 checks near the end of the method, which
                // look for "&j" and "&5".
                str0 = str0 + "&加新品图片";
            }
            // This runs before str is copied, so both the parsed text and the str0 checks at the
            // end see the full-width bar instead of the entity.
            str0 = str0.Replace("&#38;", "｜");

            // str is the working copy that the parser cuts down block by block; str0 stays whole
            // for the checks after parsing.
            string str = str0.Substring(0);
            // One DataBase instance serves every query in the method, except the image lookup in
            // the section pass. Each query opens it, reads at most the first row and closes it
            // again.
            DataBase dataBase = new DataBase();
            OleDbCommand cmdd = new OleDbCommand();
            OleDbDataReader reader;
            int all = 0;

            try
            {
                // This only asks whether the table holds any row; a single Read sets all to 1.
                cmdd.CommandText = "select * from '" + flag + "' order by 序号";
                dataBase.Open();
                reader = dataBase.ExecuteCmd4Reader(cmdd);
                if (reader.Read()) all = 1;
                reader.Close();
                dataBase.Close();
                // An empty table gets three section rows with 序号 -1, -2 and -3, then one further
                // statement, and then ImportFromBaseUrl. Any exception here closes the connection
                // and is swallowed, so parsing carries on with whatever the table holds.
                if (all==0)
                {
                    cmdd.CommandText = "insert into '"+flag+"' (文字,描述,序号) values ('基本信息','','-1');";
                    dataBase.ExecuteCmdNonQuery(cmdd);
                    cmdd.CommandText = "insert into '" + flag + "' (文字,描述,序号) values ('附属信息','','-2');";
                    dataBase.ExecuteCmdNonQuery(cmdd);
                    cmdd.CommandText = "insert into '" + flag + "' (文字,描述,序号) values ('销售属性','','-3');";
                    dataBase.ExecuteCmdNonQuery(cmdd);
                    // This statement is assembled from pieces returned by DecryptPayloadString
                    // with flag placed between them; it runs after the three seed rows.
                    cmdd.CommandText = ProcessMemoryHelper.DecryptPayloadString(31676) + flag + ProcessMemoryHelper.DecryptPayloadString(31788) + flag + ProcessMemoryHelper.DecryptPayloadString(31802);
                    dataBase.ExecuteCmdNonQuery(cmdd);
                    ImportFromBaseUrl();
                }
            }
            catch (Exception er)
            {
                try
                {
                    dataBase.Close();
                }
                catch (Exception ers)
                {
                }
            }
           
            // The outputs are first set here. Apart from productInfo, nothing above this line
            // writes to strs.
            strs[0] = "";
            strs[1] = "";
            strs[2] = "";
            // javastepnum only records the last step reached, for the log message of the outer
            // catch. For example, a block without a colon fails at Substring and is logged as
            // "errorth:5" plus the message.
            int javastepnum = 0;
            // Paragraphs are turned into div blocks so that both are split the same way. Only
            // opening tags with attributes match "<p ", and a former paragraph's value still ends
            // at the next "</div>".
            str = str.Replace("<p ", "<div ");
            javastepnum = 111;
            // The record array is sized by CountListItems on the rewritten text. len counts the
            // records actually filled, and every loop below stops at len.
            int arrLen = CountListItems(str);
            javastepnum = 110;
            string[][] arrRY = new string[arrLen][];
            int len = 0;


            try
            {


                // Only "<div " with a trailing space is found, so a bare "<div>" is not treated as
                // the start of a block.
                int i = str.IndexOf("<div ");
                javastepnum = 1;
                // The loop continues while a further "<div " is found. Each pass cuts str down to
                // the text after the opening tag.
                while (i >= 0)
                {
                    str = str.Substring(i);
                    javastepnum = 2;
                    // Skips past the '>' of the opening tag and takes the text up to the next
                    // "</div>". The name is the text before the first ':' and the value the text
                    // after it, with every ';' removed. For example, `<div class="a">颜色: 红;</div>`
                    // gives the name "颜色" and the value "红".
                    str = str.Substring(str.IndexOf(">") + 1);
                    javastepnum = 3;
                    string temp = str.Substring(0, str.IndexOf("</div>"));
                    javastepnum = 4;
                    int j = temp.IndexOf(":");
                    javastepnum = 5;
                    string s1 = temp.Substring(0, j).Trim();
                    javastepnum = 6;
                    string s2 = temp.Substring(j + 1).Replace(";", "").Trim();
                    javastepnum = 7;
                    // Removes one leading &nbsp; entity (six characters), which Trim does not
                    // strip.
                    if (s2.StartsWith("&nbsp;")) s2 = s2.Substring(6);
                    javastepnum = 8;
                    // For the 精品 flag, any block whose name contains this string is dropped before
                    // it is stored.
                    if (flag.Equals("精品") && s1.IndexOf("淘宝") >= 0)
                    {
                        // Skipped blocks move i to the next opening tag, as stored ones do.
                        i = str.IndexOf("<div ");
                        continue;
                    }

                    // With isNowY set to 1, these attributes are never stored. 购买提示 and one
                    // further name are dropped only when noSellPropsCheck is unchecked.
                    if (isNowY==1 &&
                        (s1.Equals("描述") || s1.Equals("用户自定义评论") || (!noSellPropsCheck.Checked && (s1.Equals("购买提示") || s1.Equals(ProcessMemoryHelper.DecryptPayloadString(31950)))) || (s1.Equals("正品保证")) || (s1.Equals("颜色分类"))))
                    {
                        javastepnum = 10;
                        i = str.IndexOf("<div ");
                        continue;
                    }

                    // Names containing 商品性质 are also passed over without a record; only i moves
                    // on.
                    if (flag.Equals("精品") && s1.IndexOf("淘宝-商品名称") >= 0)
                    {
                        javastepnum = 11;
                        i = str.IndexOf("<div ");
                    }
                    else if (s1.IndexOf("商品性质") >= 0)
                    {
                        javastepnum = 12;
                        i = str.IndexOf("<div ");
                    }
                    else
                    {
                        javastepnum = 13;
                        // In freight text, two line breaks are put before "2、" so the second
                        // numbered item starts a new paragraph. Every other value loses its "<br
                        // />" tags instead.
                        if (s1.IndexOf("运费说明") >= 0)
                        {
                            s2 = s2.Replace("2、", "\r\n\r\n2、").Replace(ProcessMemoryHelper.DecryptPayloadString(32090), "").Trim();
                        }
                        else
                        {
                            s2 = s2.Replace("<br />", "").Trim();
                        }
                        javastepnum = 14;
                        // Each record is [name, value, state]. The passes below pick records by
                        // state: "kong" means not matched yet, "ok" and "ok2" mark hits, and "线"
                        // and "不要" are set only in the last pass.
                        arrRY[len] = new string[3];
                        arrRY[len][0] = s1.Replace(ProcessMemoryHelper.DecryptPayloadString(32112), ProcessMemoryHelper.DecryptPayloadString(32118));
                        javastepnum = 20;
                        // The value goes through a chain of replacements, then UnescapeUnicode,
                        // and then two removals. Each text comes from DecryptPayloadString.
                        arrRY[len][1] = UnescapeUnicode(s2.Replace(ProcessMemoryHelper.DecryptPayloadString(32126), ProcessMemoryHelper.DecryptPayloadString(32132)).Replace(ProcessMemoryHelper.DecryptPayloadString(32140), ProcessMemoryHelper.DecryptPayloadString(32152)).Replace(ProcessMemoryHelper.DecryptPayloadString(32158), ProcessMemoryHelper.DecryptPayloadString(32170))).Replace(ProcessMemoryHelper.DecryptPayloadString(32176), "").Replace(ProcessMemoryHelper.DecryptPayloadString(32186), "");
                        javastepnum = 21;
                        // Separator values are normalised. Exactly eleven full-width '＝' become
                        // seven; any other value containing four of them becomes seven full-width
                        // '－'.
                        if (arrRY[len][1].IndexOf("＝＝＝＝") >= 0)
                        {
                            if (arrRY[len][1] == "＝＝＝＝＝＝＝＝＝＝＝")
                            { arrRY[len][1] = "＝＝＝＝＝＝＝"; }
                            else
                                arrRY[len][1] = "－－－－－－－";
                        }
                      
                        javastepnum = 150;
                        if (flag.Equals("精品"))
                        {
                            if (arrRY[len][0].IndexOf("-制作空间") >= 0 && arrRY[len][1].Equals("-制作空间"))
                            {
                                arrRY[len][1] = "淘店";
                            }
                        }
                        else if (flag.Equals("新品")|| flag.Equals("丙店"))
                        {
                            // For 新品 and 丙店, "-导航链接" is cut from the name. If that tag is absent,
                            // a name containing "-描述" gets a line break added to its value.
                            if (arrRY[len][0].IndexOf("-导航链接") >= 0)
                            {
                                arrRY[len][0] = arrRY[len][0].Replace("-导航链接", "");
                            }
                            else
                            {
                                if (arrRY[len][0].IndexOf("-描述") >= 0)
                                {
                                    arrRY[len][1] = arrRY[len][1] + "\r\n";
                                }
                            }
                        }
                        javastepnum = 15;
                        // Empty values get "kong" and so are picked up by the lookup passes.
                        // Non-empty values get the state returned at this line.
                        if (arrRY[len][1].Length > 0)
                        {
                            arrRY[len][2] = ProcessMemoryHelper.DecryptPayloadString(32372);
                        }
                        else
                        {
                            arrRY[len][2] = "kong";
                        }
                        javastepnum = 16;


                        // For 甲店, the value 更大图尺寸 adds a CSS rule to strs[0] and sets the state
                        // "1_2", which no later loop tests.
                        if (flag.Equals("甲店"))
                        {
                            if (arrRY[len][1].Trim().Equals("更大图尺寸"))
                            {
                                strs[0] += "<style type='text/css'>.detail_img img{width:750px;}</style>\r\n";
                                arrRY[len][2] = "1_2";

                            }
                        
                        }
                        else if (flag.Equals("乙店") && arrRY[len][0].IndexOf("乙店-颜色2") >= 0)
                        {
                            // 乙店 colour rows get a trailing ';' after the semicolons were stripped
                            // above.
                            arrRY[len][1] = arrRY[len][1] +";" ;
                        }
                        else if (flag.Equals(ProcessMemoryHelper.DecryptPayloadString(32484)) || flag.Equals(ProcessMemoryHelper.DecryptPayloadString(32504)) || flag.Equals(ProcessMemoryHelper.DecryptPayloadString(32524)) || flag.Equals(ProcessMemoryHelper.DecryptPayloadString(32544)))
                        {
                            if (arrRY[len][0].IndexOf("号颜色") >= 0)
                            {
                                arrRY[len][1] = arrRY[len][1] + ";";
                                arrRY[len][1] = arrRY[len][1].Replace(ProcessMemoryHelper.DecryptPayloadString(32580), "").Replace(ProcessMemoryHelper.DecryptPayloadString(32586), ProcessMemoryHelper.DecryptPayloadString(32592));
                            }

                        }

                        javastepnum = 17;
                        // Only the first matching branch of this chain applies to a record. For
                        // example, any name containing 宝宝教育 is collapsed to exactly that word.
                        if (arrRY[len][0].IndexOf("宝宝教育") >= 0)
                        {
                            arrRY[len][0] = "宝宝教育";
                        }
                        else if (arrRY[len][0].IndexOf(ProcessMemoryHelper.DecryptPayloadString(32622)) >= 0 || arrRY[len][0].IndexOf(ProcessMemoryHelper.DecryptPayloadString(32644)) >= 0 || arrRY[len][0].IndexOf(ProcessMemoryHelper.DecryptPayloadString(32660)) >= 0 || arrRY[len][0].IndexOf(ProcessMemoryHelper.DecryptPayloadString(32672)) >= 0 || arrRY[len][0].IndexOf(ProcessMemoryHelper.DecryptPayloadString(32688)) >= 0
                            || (arrRY[len][0].IndexOf(ProcessMemoryHelper.DecryptPayloadString(32706)) >= 0 && !flag.Equals(ProcessMemoryHelper.DecryptPayloadString(32728)) || arrRY[len][0].IndexOf(ProcessMemoryHelper.DecryptPayloadString(32748)) >= 0 && !flag.Equals(ProcessMemoryHelper.DecryptPayloadString(32764))))
                        {
                            arrRY[len][1] = ProcessMemoryHelper.DecryptPayloadString(32784);
                        }
                        else if (arrRY[len][0].IndexOf("-模板") >= 0 && unescaped.IndexOf("WF008") > 0)
                        {
                            // The test uses > 0, so "WF008" at the very start of the unescaped
                            // page does not count.
                            arrRY[len][1] = "WF0008";
                        }
                        else if (arrRY[len][1].IndexOf("自定义链接") >= 0)
                        {
                            arrRY[len][1] = ProcessMemoryHelper.DecryptPayloadString(32852);
                        }
                        else if (arrRY[len][0].IndexOf("产地") >= 0)
                        {
                            javastepnum = 18;

                            arrRY[len][0] = "产地";

                            // For example, "广东／深圳" becomes "广东". A '／' at index 0 leaves the value
                            // unchanged, because the test is > 0.
                            if (arrRY[len][1].IndexOf("／") > 0)
                            { arrRY[len][1] = arrRY[len][1].Substring(0, arrRY[len][1].IndexOf("／")); }
                        }
                        else if (arrRY[len][0].IndexOf("0个") > 0)
                        {
                            javastepnum = 19;

                            if (arrRY[len][1].IndexOf("／") > 0)
                            {
                                arrRY[len][1] = arrRY[len][1].Replace("（一口价）","");
                            }
                        }
                        // len only advances for stored records, so skipped blocks leave no gap in
                        // arrRY.
                        len++;
                        javastepnum = 9;
                        i = str.IndexOf("<div ");
                    }
                }
                // For 精品, a 宝贝类型 record is swapped into slot 1 and a 尺码 record into slot 0. For
                // example, [A, B, 宝贝类型, C] becomes [A, 宝贝类型, B, C] when k reaches 2.
                if (flag.Equals("精品"))
                {
                    for (int k = 0; k < len; k++)
                     {

                         if (arrRY[k][0].Equals("宝贝类型"))
                         {
                             string atmp0 = arrRY[k][0];
                             string atmp1 = arrRY[k][1];
                             string atmp2 = arrRY[k][2];
                             arrRY[k][0] = arrRY[1][0];
                             arrRY[k][1] = arrRY[1][1];
                             arrRY[k][2] = arrRY[1][2];
                             arrRY[1][0] = atmp0;
                             arrRY[1][1] = atmp1;
                             arrRY[1][2] = atmp2;



                         }
                         else if (arrRY[k][0].Equals("尺码"))
                         {
                             string atmp0 = arrRY[k][0];
                             string atmp1 = arrRY[k][1];
                             string atmp2 = arrRY[k][2];
                             arrRY[k][0] = arrRY[0][0];
                             arrRY[k][1] = arrRY[0][1];
                             arrRY[k][2] = arrRY[0][2];
                             arrRY[0][0] = atmp0;
                             arrRY[0][1] = atmp1;
                             arrRY[0][2] = atmp2;



                         }
                     }
                }

                 string xy = "";
                string xxm = "";
                javastepnum = 1000;
                for (int k = 0; k < len; k++)
                {
                    // The image pass runs only when the page carried the code-to-text marker (qq
                    // == 1). It looks up a non-null 图片 for names that are still unmatched.
                    if (arrRY[k][2].Equals("kong") && qq == 1)
                    {
                        dataBase.Open();
                        cmdd.CommandText = "select Distinct 图片 from '" + flag + "' where 文字 like '%" + SqlText(arrRY[k][0]) + "%' and 图片 is not null";
                        reader = dataBase.ExecuteCmd4Reader(cmdd);
                        if (reader.Read())
                        {
                            // Only the first row read is used. Its image line goes to both strs[0]
                            // and strs[2], and the record's value goes to strs[1].
                            strs[0] += reader.GetString(0) + "\r\n";
                            strs[2] += reader.GetString(0) + "\r\n";
                            strs[1] += arrRY[k][1] + "\r\n";
                            arrRY[k][2] = "ok";
                            reader.Close();
                            dataBase.Close();
                        }
                        else
                        {
                            reader.Close();
                            dataBase.Close();
                        }

                    }
                }
                javastepnum = 2000;
                string oldstr = "每平方米";
                string eeString = ProcessMemoryHelper.DecryptPayloadString(33168);
                // oldstr and eeString carry over from row to row. The first unmatched row always
                // uses the second query, because "每平方米" does not start with "类目". A later row uses
                // the plain name-and-description query only if oldstr has by then been changed to
                // text starting with "类目".
                for (int k = 0; k < len; k++)
                {
                    if (arrRY[k][2].Equals("kong"))
                    {
                        if (oldstr.StartsWith("类目"))
                        {
                            cmdd.CommandText = "select * from '" + flag + "' where 文字 like '%" + SqlText(arrRY[k][0]) + "%' and 描述 like '%" + SqlText(arrRY[k][1]) + "%' order by 序号";
                        }
                        else
                        {
                            cmdd.CommandText = ProcessMemoryHelper.DecryptPayloadString(33378) + flag + ProcessMemoryHelper.DecryptPayloadString(33478) + SqlText(arrRY[k][0]) + ProcessMemoryHelper.DecryptPayloadString(33512) + SqlText(arrRY[k][1]) + ProcessMemoryHelper.DecryptPayloadString(33556) + flag + ProcessMemoryHelper.DecryptPayloadString(33658) + SqlText(eeString) + ProcessMemoryHelper.DecryptPayloadString(33698) + SqlText(oldstr) + ProcessMemoryHelper.DecryptPayloadString(33738);
                            oldstr = ProcessMemoryHelper.DecryptPayloadString(33746);
                        }
                        dataBase.Open();
                        reader = dataBase.ExecuteCmd4Reader(cmdd);
                        if (reader.Read())
                        {
                            if (reader.GetString(0).Equals(ProcessMemoryHelper.DecryptPayloadString(33752)) && oldstr.Equals(ProcessMemoryHelper.DecryptPayloadString(33766)))
                            {
                                // When the first column and oldstr both equal the compared texts,
                                // the row's two columns become the new oldstr and eeString, which
                                // the next query uses.
                                oldstr = reader.GetString(1);
                                eeString = reader.GetString(0);
                            }
                            strs[0] += reader.GetString(0) + ProcessMemoryHelper.DecryptPayloadString(33774) + reader.GetString(1) + ProcessMemoryHelper.DecryptPayloadString(33780);
                            arrRY[k][2] = "ok";
                        }
                        reader.Close();
                        dataBase.Close();

                    }
                }
                javastepnum = 3000;
                // This pass needs both the name and the value to match by LIKE. A hit becomes
                // "ok2", except that a value containing "QQ" stays "kong" so later passes can try
                // it again.
                for (int k = 0; k < len; k++)
                {
                    if (arrRY[k][2].Equals("kong"))
                    {
                        javastepnum = 3001;
                        cmdd.CommandText = "select * from '" + flag + "' where 文字 like '%" + SqlText(arrRY[k][0]) + "%' and 描述 like '%" + SqlText(arrRY[k][1]) + "%' order by 序号";
                        dataBase.Open();
                        javastepnum = 3002;
                        // The inner try closes the connection on a failing query and moves on to
                        // the next record instead of ending the whole parse.
                        try
                        {
                            reader = dataBase.ExecuteCmd4Reader(cmdd);
                            javastepnum = 3003;
                            if (reader.Read())
                            {
                                javastepnum = 3004;
                                strs[0] += reader.GetString(0) + ProcessMemoryHelper.DecryptPayloadString(33994) + reader.GetString(1) + ProcessMemoryHelper.DecryptPayloadString(34000);
                                
                                if (arrRY[k][1].IndexOf("QQ") < 0) arrRY[k][2] = "ok2";
                            }
                            reader.Close();
                            dataBase.Close();
                        }
                        catch (Exception er2nd)
                        {
                            dataBase.Close();
                        }
                    }
                }
                javastepnum = 3005;
                for (int k = 0; k < len; k++)
                {
                    // "ok2" records are queried again with the description required to be equal. A
                    // hit appends a second line. A record without an exact match keeps "ok2",
                    // which no later loop selects.
                    if (arrRY[k][2].Equals("ok2"))
                    {
                        cmdd.CommandText = "select * from '" + flag + "' where 文字 like '%" + SqlText(arrRY[k][0]) + "%' and 描述 = '" + SqlText(arrRY[k][1]) + "' order by 序号";
                        dataBase.Open();
                        try
                        {
                            reader = dataBase.ExecuteCmd4Reader(cmdd);
                            if (reader.Read())
                            {
                                strs[0] += reader.GetString(0) + ProcessMemoryHelper.DecryptPayloadString(34228) + reader.GetString(1) + ProcessMemoryHelper.DecryptPayloadString(34234);
                                if (arrRY[k][1].IndexOf(ProcessMemoryHelper.DecryptPayloadString(34240)) < 0) arrRY[k][2] = ProcessMemoryHelper.DecryptPayloadString(34252);
                            }
                            reader.Close();
                            dataBase.Close();
                        }
                        catch (Exception er2nd)
                        {
                            dataBase.Close();
                        }


                    }
                }
                javastepnum = 7000;
                for (int k = 0; k < len; k++)
                {
                    if (arrRY[k][2].Equals("kong"))
                    {
                        // This pass ignores the name and matches records that are still unmatched
                        // by their value alone.
                        cmdd.CommandText = "select * from '" + flag + "' where  描述 like '%" + SqlText(arrRY[k][1]) + "%' order by 序号";
                        dataBase.Open();
                        reader = dataBase.ExecuteCmd4Reader(cmdd);
                        if (reader.Read())
                        {
                            strs[0] += reader.GetString(0) + ProcessMemoryHelper.DecryptPayloadString(34438) + reader.GetString(1) + ProcessMemoryHelper.DecryptPayloadString(34444);
                            arrRY[k][2] = "ok";
                        }
                        reader.Close();
                        dataBase.Close();
                    }
                }
                javastepnum = 9000;
                for (int k = 0; k < len; k++)
                {
                    // Category paths are split on '＞', which must come after the first character.
                    // For example, "A＞B＞C" gives three queries with the same name, and each hit
                    // appends one more line.
                    if (arrRY[k][2].Equals("ok") && arrRY[k][1].IndexOf("＞") > 0)
                    {
                        string[] catestr = System.Text.RegularExpressions.Regex.Split(arrRY[k][1], "＞", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                        foreach (string catename in catestr)
	                    {
                            cmdd.CommandText = "select * from '" + flag + "' where 文字 like '%" + SqlText(arrRY[k][0]) + "%' and 描述 like '%" + SqlText(catename.Trim()) + "%' order by 序号";
                            dataBase.Open();
                            reader = dataBase.ExecuteCmd4Reader(cmdd);
                            if (reader.Read())
                            {
                                strs[0] += reader.GetString(0) + ProcessMemoryHelper.DecryptPayloadString(34688) + reader.GetString(1) + ProcessMemoryHelper.DecryptPayloadString(34694);
                                arrRY[k][2] = "ok";
                            }
                            reader.Close();
                            dataBase.Close();
                        }

                    }
                }
                javastepnum = 10000;
                for (int k = 0; k < len; k++)
                {
                    // Values listing options with " | " are split and each part is looked up; the
                    // state ends as "ok" whether or not any part matched.
                    if (arrRY[k][2].Equals("ok") && arrRY[k][1].IndexOf(" | ") > 0)
                    {
                        string[] catestr = System.Text.RegularExpressions.Regex.Split(arrRY[k][1], " \\| ", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                        foreach (string catename in catestr)
                        {
                            cmdd.CommandText = ProcessMemoryHelper.DecryptPayloadString(34744) + flag + ProcessMemoryHelper.DecryptPayloadString(34840) + SqlText(catename.Trim()) + ProcessMemoryHelper.DecryptPayloadString(34884);
                            dataBase.Open();
                            reader = dataBase.ExecuteCmd4Reader(cmdd);
                            if (reader.Read())
                            {
                                strs[0] += reader.GetString(0) + ProcessMemoryHelper.DecryptPayloadString(34894) + reader.GetString(1) + ProcessMemoryHelper.DecryptPayloadString(34900);
                                arrRY[k][2] = "ok";
                            }
                            arrRY[k][2] = "ok";
                            reader.Close();
                            dataBase.Close();
                        }
                    }
                }
                javastepnum = 12000;
                int addinfoNum = 0;
                for (int k = 0; k < len; k++)
                {
                    if (arrRY[k][2].Equals("kong"))
                    {
                        // The first column of the first row with exactly this name becomes xxm,
                        // the key used by the rest of this pass. With no such row, the record is
                        // left alone.
                        cmdd.CommandText = "select * from '" + flag + "' where 文字 = '" + SqlText(arrRY[k][0]) + "'";
                        dataBase.Open();
                        reader = dataBase.ExecuteCmd4Reader(cmdd);
                        if (reader.Read())
                        {
                            xxm = reader.GetString(0);
                            reader.Close();
                            dataBase.Close();
                        }
                        else
                        {
                            reader.Close();
                            dataBase.Close();
                            continue;
                        }
                        if (!xxm.Equals("关键字"))
                        {
                            oldstr = "";
                            xy = "";
                            // Searches all records for the first one whose name and value match a
                            // table row that lies before xxm. The nearest such row is taken by
                            // descending 序号. That row's first column and the record's value are
                            // kept, and the record is marked "ok" so later passes skip it.
                            for (int w = 0; w < len; w++)
                            {
                                cmdd.CommandText = "select * from '" + flag + "' where 序号 < '" + SqlText(xxm) + "' and 文字 like '%" + SqlText(arrRY[w][0]) + "%' and 描述 like '%" + SqlText(arrRY[w][1]) + "%' order by 序号 Desc";
                                dataBase.Open();
                                reader = dataBase.ExecuteCmd4Reader(cmdd);
                                if (reader.Read())
                                {
                                    oldstr = reader.GetString(0);
                                    xy = arrRY[w][1];
                                    reader.Close();
                                    dataBase.Close();
                                    arrRY[w][2] = "ok";
                                    break;
                                }
                                reader.Close();
                                dataBase.Close();
                            }
                            if (oldstr.Length < 1)
                            {
                                // With no hit, oldstr falls back to fixed text, and a second
                                // search by name only just picks xy from the first record that has
                                // an earlier row.
                                oldstr = " aa befaft94";
                                for (int w = 0; w < len; w++)
                                {
                                    cmdd.CommandText = "select Distinct 描述 from '" + flag + "' where 序号 < '" + SqlText(xxm) + "' and 文字 like '%" + SqlText(arrRY[w][0]) + "%' order by 序号 Desc";
                                    dataBase.Open();
                                    reader = dataBase.ExecuteCmd4Reader(cmdd);
                                    if (reader.Read())
                                    {
                                        xy = arrRY[w][1];
                                        reader.Close();
                                        dataBase.Close();
                                        arrRY[w][2] = "ok";
                                        break;
                                    }
                                    reader.Close();
                                    dataBase.Close();
                                }
                            }

                            // The final query combines xxm, oldstr and the record's name, and its
                            // text is logged at level 3 before it runs.
                            cmdd.CommandText = ProcessMemoryHelper.DecryptPayloadString(35498) + flag + ProcessMemoryHelper.DecryptPayloadString(35626) + SqlText(xxm) + ProcessMemoryHelper.DecryptPayloadString(35666) + SqlText(oldstr) + ProcessMemoryHelper.DecryptPayloadString(35706) + SqlText(arrRY[k][0]) + ProcessMemoryHelper.DecryptPayloadString(35734);
                            dataBase.Open();
                            AppendLog(cmdd.CommandText, 3);
                            reader = dataBase.ExecuteCmd4Reader(cmdd);
                            string lastname = "";
                            if (reader.Read())
                            {
                                lastname = reader.GetString(0);
                            }
                            else
                            {
                                lastname = "deleted ";
                            }
                            reader.Close();
                            dataBase.Close();
                            strs[0] += lastname + "&5\r\n";
                            // addinfoNum allows at most one section marker per call from this
                            // pass. With an empty strs[2] and xxm "K", the marker is "&0K". If the
                            // image pass had left "img\r\n" in strs[2], it becomes "img\r\n&1K&"
                            // instead.
                            if (strs[2].Length < 1 && addinfoNum == 0)
                            {
                                strs[2] = "&0" + xxm;
                                addinfoNum = 1;
                            }
                            else if (strs[2].IndexOf("&0" + xxm) < 0 && strs[2].IndexOf("&1") < 0 && addinfoNum == 0)
                            {
                                AppendLog("old " + strs[2], 3);
                                strs[2] += "&1" + xxm + "&";
                                AppendLog("new " + strs[2], 3);
                                addinfoNum = 1;
                            }
                            AppendLog("now " + strs[1], 3);
                            // The group header "&g" + xy + "&" is added once, unless strs[1]
                            // already holds that xy tagged with &e, &f or &g.
                            if (strs[1].IndexOf("&e" + xy + "&") < 0
                                && strs[1].IndexOf("&f" + xy + "&") < 0
                                &&strs[1].IndexOf("&g"+xy+"&")<0)
                            {
                                strs[1] += "&g" + xy + "&";
                                AppendLog("goyhe " + strs[1], 3);
                            }
                            AppendLog("Trin " +strs[1], 3);
                            // Trailing ',' and ';' are trimmed before ",name:value," is appended.
                            // For example, "&gred&" becomes "&gred&,颜色:红,".
                            strs[1] = strs[1].TrimEnd(',', ';') + "," + UnescapeUnicode(arrRY[k][0]) + ":" + UnescapeUnicode(arrRY[k][1]) + ",";
                            AppendLog("end" + strs[1], 3);


                            arrRY[k][2] = "ok";
                        }

                    }
                }
                // This pass does not update javastepnum, so an error here is logged as step 12000.
                // The row read supplies a line name, a section and a key, in that order.
                for (int k = 0; k < len; k++)
                {
                    if (arrRY[k][2].Equals("kong"))
                    {

                        cmdd.CommandText = ProcessMemoryHelper.DecryptPayloadString(35994) + SqlText(arrRY[k][0]) + ProcessMemoryHelper.DecryptPayloadString(36150);
                        dataBase.Open();
                        reader = dataBase.ExecuteCmd4Reader(cmdd);
                        if (reader.Read())
                        {
                            string linename = reader.GetString(0);
                            string lwxm = reader.GetString(1);
                            string lxm = reader.GetString(2);
                            reader.Close();
                            dataBase.Close();
                            strs[0] += linename+"&5\r\n";
                            // In the 基本信息 section, names containing 类目 go to the front of strs[1]
                            // with the label 类目名称. For example, "&gA,b:c," becomes
                            // ",类目名称:X&gA,b:c".
                            if (lwxm.Equals("基本信息"))
                            {
                                if (arrRY[k][0].IndexOf("类目") >= 0)
                                {
                                    strs[1] = ",类目名称:" + UnescapeUnicode(arrRY[k][1]) + strs[1].TrimEnd(';', ',');
                                }
                                else
                                {
                                    strs[1] = strs[1].TrimEnd(';', ',') + ProcessMemoryHelper.DecryptPayloadString(36204) + UnescapeUnicode(arrRY[k][1]) + ProcessMemoryHelper.DecryptPayloadString(36210);
                                }
                                // A line name of 没有序号 adds nothing to strs[2].
                                if (!linename.Equals("没有序号"))
                                {
                                    strs[2] = strs[2].TrimEnd(';', ',') + ProcessMemoryHelper.DecryptPayloadString(36222) + linename + "&";
                                }

                            }
                            else
                            {
                                // Other sections look up an image through a separate DataBase
                                // instance, where both 文字 and 类目补 must equal the key. If there is
                                // no hit, the image text is empty and only "&h" tags the
                                // attribute.
                                DataBase dd = new DataBase();
                                OleDbCommand cc = new OleDbCommand("select Distinct 图片 from '" + flag + "' where 文字 = '" + SqlText(lxm) + "' and 类目补 = '" + SqlText(lxm) + "'");
                                string strimg = "";
                                dd.Open();
                                OleDbDataReader rr = dd.ExecuteCmd4Reader(cc);
                                if (rr.Read())
                                {
                                    strimg = rr.GetString(0)+"\r\n";
                                }
                                rr.Close();
                                dd.Close();
                                strs[1] = strs[1].TrimEnd(';', ',') +  "&h"+ strimg + UnescapeUnicode(arrRY[k][0]) + ":" + UnescapeUnicode(arrRY[k][1]) + ",";
                                // xxm here still holds the key from the lookup pass above, and stays
                                // empty if that pass matched nothing.
                                if (!xxm.Equals("附属信息"))
                                {
                                    // An empty strs[2] becomes "&h" followed by xxm, with no
                                    // closing '&'. Otherwise xxm and '&' are appended.
                                    if (strs[2].Length < 1)
                                    {
                                        strs[2] = "&h" + strs[2] + xxm;
                                    }
                                    else
                                    {
                                        strs[2] = strs[2] + xxm + "&";
                                    }
                                }
                            }
                            arrRY[k][2] = "ok";

                        }
                        else
                        {
                            reader.Close();
                            dataBase.Close();
                        }
                    }
                }

                javastepnum = 14000;
                // The last pass handles only "ok" records and writes the two special names into
                // the outputs.
                for (int k = 0; k < len; k++)
                {
                    if (arrRY[k][2].Equals("ok"))
                    {
                        if (arrRY[k][0].Equals("&5之形型"))
                        {
                            // With more than one character already in strs[2], the shape row adds
                            // "&6" and a name:value entry. Otherwise it adds "&3" and only its
                            // value followed by '&'.
                            if (strs[2].Length > 1)
                            {
                                strs[0] += "&6";
                                strs[2] += "&6";
                                strs[1] = strs[1] + arrRY[k][0] + ":" + arrRY[k][1] + ",";
                                arrRY[k][2] = "线";
                            }
                            else
                            {
                                strs[0] += "&3";
                                strs[2] += "&3";
                                strs[1] = strs[1] + arrRY[k][1] + "&";
                                arrRY[k][2] = "不要";
                            }

                        }
                        else if (arrRY[k][0].Equals("线条"))
                        {
                            // 线条 is appended after the separator without a closing comma, once any
                            // trailing comma has been trimmed.
                            strs[1] = strs[1].TrimEnd(',') + ProcessMemoryHelper.DecryptPayloadString(36596) + arrRY[k][0] + ":" + arrRY[k][1];
                        }
                        else
                        {
                            // Every other "ok" row is set back to "kong". Nothing after this loop
                            // reads the match states, apart from the last branch of this method, which
                            // reads only names and values.
                            arrRY[k][2] = "kong";
                        }
                    }
                }

            }
            catch (Exception er)
            {
                // The log at level 1 joins the step number directly to the message. Whatever the
                // passes added before the failure stays in strs.
                AppendLog("errorth:" + javastepnum.ToString() + er.Message, 1);
            }
            // These 新品 tests read str0 after the replacements at the top, not the outputs. "&j" is
            // put in front if the input lacked it, and "&6" is appended if the input lacked "&5".
            if (flag.Equals("新品"))
            {
                if (str0.IndexOf("&j") < 0)
                {
                    strs[0] = "&j" + strs[0];
                }
                if (str0.IndexOf("&5") < 0)
                {
                    strs[0] = strs[0] + "&6";
                }
            }
            // Both strings are given their leading tags. Commas are trimmed before semicolons, so
            // "a;," ends as "a" while "a,;" ends as "a,".
            if (!strs[1].StartsWith("&g")) strs[1] = "&g" + strs[1];
            if (!strs[2].StartsWith("&0")) strs[2] = "&0" + strs[2];
            strs[1] = strs[1].TrimEnd(',');
            strs[2] = strs[2].TrimEnd(',');
            strs[1] = strs[1].TrimEnd(';');
            strs[2] = strs[2].TrimEnd(';');
            // If a 新品 item has no section markers at all, the text from its last "&1", if any, is
            // moved to the front of strs[1].
            if (flag.Equals("新品")&&strs[2].Equals("&0"))
            {
                strs[2] = "&0&1";
                string sbs;
                if (strs[1].LastIndexOf("&1") >= 0)
                {
                    sbs = strs[1].Substring(strs[1].LastIndexOf("&1"));
                    // Because strs[1] now starts with "&g", a last "&g" is always found. For
                    // example, "&gX,&1Y" becomes "&1Y", since the text before the last "&g" is
                    // empty.
                    strs[1] = sbs + strs[1].Substring(0, strs[1].LastIndexOf("&g")).TrimStart(',');
                }
            }
            // Any section list holding "&1" needs the "&j" header at the front of strs[0].
            if (strs[2].IndexOf("&1") >= 0 && strs[0].IndexOf("&j") < 0)
            {
                strs[0] ="&j" + strs[0];
            }
            // For example, "&0X&1Y&1" has eight characters and is cut to "&0".
            if (strs[2].StartsWith("&0") && strs[2].EndsWith("&1") && strs[2].Length >= 6)
            {
                // This drops the last six characters of a marker list that begins "&0" and ends
                // "&1"; the bare "&0&1" set above is kept.
                strs[2] = strs[2].Substring(0,strs[2].Length-6);
            }
            // For example, "&0AB&3CD&2" is ten characters long and becomes "&2&0AB".
            if (strs[2].EndsWith("&2") &&strs[2].IndexOf("&3")>0)
            {
                strs[2] = "&2" + strs[2].Substring(0, strs[2].Length - 6);
            }
            // Each known shop flag gets its own header marker at the front of strs[0], added only
            // once, and then returns at once. The last branch is therefore tried only for
            // other flags.
            if (flag.Equals("乙店"))
            {
                if (strs[0].IndexOf("&i") < 0)
                {
                    strs[0] = "&i" + strs[0];
                }
                return strs;
            }
            else if (flag.Equals("精品"))
            {
                if (strs[0].IndexOf("&k") < 0)
                {
                    strs[0] = "&k" + strs[0];
                }   
                return strs;
            }
            else if (flag.Equals("甲店"))
            {
                if (strs[0].IndexOf("&t") < 0)
                {
                    strs[0] = "&t" + strs[0];
                }     
                return strs;
            }
            else if (flag.Equals("弟弟"))
            {
                if (strs[0].IndexOf("&g") < 0)
                {
                    strs[0] = "&g" + strs[0];
                }
                return strs;
            }
            else if (flag.Equals("丙店"))
            {
                if (strs[0].IndexOf("&f") < 0)
                {strs[0] = "&f" + strs[0];}
                return strs;
            }
            else if (flag.Equals(ProcessMemoryHelper.DecryptPayloadString(37372)) && strs[1].IndexOf(ProcessMemoryHelper.DecryptPayloadString(37392)) > 0 && strs[2].Length < 3)
            {
                for (int k = 0; k < len; k++)
                {
                    if (arrRY[k][0].Equals(ProcessMemoryHelper.DecryptPayloadString(37400)))
                    {
                        strs[2] = ProcessMemoryHelper.DecryptPayloadString(37410);
                        cmdd.CommandText = ProcessMemoryHelper.DecryptPayloadString(37430) + flag + ProcessMemoryHelper.DecryptPayloadString(37502) + flag + ProcessMemoryHelper.DecryptPayloadString(37704) + SqlText(arrRY[k][0]) + ProcessMemoryHelper.DecryptPayloadString(37746) + SqlText(arrRY[k][1]) + ProcessMemoryHelper.DecryptPayloadString(37790);
                        dataBase.Open();
                        reader = dataBase.ExecuteCmd4Reader(cmdd);
                        if (reader.Read())
                        {
                            string picture = reader.GetString(0);
                            // After a hit, the record's value goes in front of strs[1] with its
                            // leading commas removed, and the picture text is appended to strs[0]
                            // twice, each time with its own surrounding texts.
                            strs[1] = ProcessMemoryHelper.DecryptPayloadString(37800) + arrRY[k][1] + ProcessMemoryHelper.DecryptPayloadString(37806) + strs[1].TrimStart(',');
                            strs[0] += picture + ProcessMemoryHelper.DecryptPayloadString(37812) + picture + ProcessMemoryHelper.DecryptPayloadString(37840);
                        }
                        else if (arrRY[k][1].Equals(ProcessMemoryHelper.DecryptPayloadString(37868)))
                        {
                            strs[1] = ProcessMemoryHelper.DecryptPayloadString(37876) + strs[1].TrimStart(',');
                            strs[0] += ProcessMemoryHelper.DecryptPayloadString(37894);
                        }
                        else
                        {
                            strs[1] = ProcessMemoryHelper.DecryptPayloadString(37974) + arrRY[k][1] + ProcessMemoryHelper.DecryptPayloadString(37980) + strs[1].TrimStart(',');
                            strs[0] += ProcessMemoryHelper.DecryptPayloadString(37986);
                        }
                        reader.Close();
                        dataBase.Close();
                    }
                }
            }
            // Flags other than the five named shops end here, whether or not the last branch ran.
            return strs;
        }

        /// <summary>
        /// Doubles each single quote for text placed inside a '...' SQL literal; for example,
        /// "O'Neil" becomes "O''Neil". A null value stays null, and joining null into a string adds
        /// nothing.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
