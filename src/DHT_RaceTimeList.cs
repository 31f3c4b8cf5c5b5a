/*
 * Fetches real-time odds through the JVLink control, for one race or for races 1 through 12 of a
 * meeting. Each returned record is read, and records of type O1 become rows of the OleDb table
 * T_速報オッズ単複. GetRacesTimeList calls RaceStart once per race. RaceStart opens the stream, copies
 * the meeting key into the Kaisai and Race properties, then reads and closes. Each O1 record is
 * written by SB06_OddsTanFukuwakuUpdate, which uses those properties as its search key, so they
 * must be set before it runs. Connection and RTDData must be assigned before any call, since
 * progress and errors are written to RTDData.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;
using AxJVDTLabLib;

namespace DHT
{
    /// <summary>
    /// 速報オッズ(単複枠)を取得するクラス
    /// </summary>
    public class DHT_RaceTimeList : IDisposable
    {
        // 現在のファイルタイムスタンプ用の文字列
        private string FileTimeStamp = string.Empty;

        // データ種別
        private const string conStrDataSpec = "0B41";

        // レース年
        private string _strKaisaiNen = string.Empty;

        /// <summary>
        /// 開催年取得クラス
        /// </summary>
        public string KaisaiNen
        {
            get { return _strKaisaiNen; }
            set { _strKaisaiNen = value; }
        }

        // レース月日
        private string _strKaisaiGappi = string.Empty;

        /// <summary>
        /// 開催月日取得クラス
        /// </summary>
        public string KaisaiGappi
        {
            get { return _strKaisaiGappi; }
            set { _strKaisaiGappi = value; }
        }
        // レース場
        private string _strRaceStageNo = string.Empty;

        /// <summary>
        /// レース場取得クラス
        /// </summary>

        public string RaceStageNo
        {
            get { return _strRaceStageNo; }
            set { _strRaceStageNo = value; }
        }

        // レース回
        private string _strRaceKai = string.Empty;

        /// <summary>
        /// レース回取得クラス
        /// </summary>
        public string RaceKai
        {
            get { return _strRaceKai; }
            set { _strRaceKai = value; }
        }

        // レース日目
        private string _strRaceHiMe = string.Empty;

        /// <summary>
        /// レース日目取得クラス
        /// </summary>

        public string RaceHiMe
        {
            get { return _strRaceHiMe; }
            set { _strRaceHiMe = value; }
        }

        // レース番号
        private string _strRaceNo = string.Empty;

        /// <summary>
        /// レース番号取得クラス
        /// </summary>
        public string RaceNo
        {
            get { return _strRaceNo; }
            set { _strRaceNo = value; }
        }

        /// <summary>
        /// The JVLink control supplied to the constructor; every open, read, skip and close in this
        /// class goes through it.
        /// </summary>
        private AxJVDTLabLib.AxJVLink _axJVLink;

        // DBインスタンス
        private System.Data.OleDb.OleDbConnection _mdbCon;

        /// <summary>
        /// Must be assigned before reading starts; it is opened and closed again around each O1
        /// record's database update.
        /// </summary>
        public System.Data.OleDb.OleDbConnection Connection
        {
            get { return _mdbCon; }
            set { _mdbCon = value; }
        }

        /// <summary>
        /// 表示用のテキストボックスに表示する為のクラス
        /// </summary>
        public System.Windows.Forms.RichTextBox RTDData
        {
            get { return _rtbData; }
            set { _rtbData = value; }
        }

        /// <summary>
        /// 表示用のテキストボックスに表示する為のクラス
        /// </summary>
        private System.Windows.Forms.RichTextBox _rtbData;

        /// <summary>
        /// 更新時に更新されているかどうかに使用する変数
        /// DBが更新できない場合はTrueを返す
        /// 更新できた場合はFalseを返却する
        /// </summary>
        private bool _bUpdateError;

        /// <summary>
        /// DBが更新できない場合はTrueを返す
        /// 更新できた場合はFalseを返却する
        /// </summary>
        public bool UpdateErrorFlag
        {
            // Set to true whenever a database update fails; nothing in this class sets it back to
            // false, so after a batch it tells whether any record failed.
            get { return _bUpdateError; }
            set { _bUpdateError = value; }
        }

        public DHT_RaceTimeList(AxJVDTLabLib.AxJVLink axJVLink)
        {
            _axJVLink = axJVLink;
        }
        #region IDisposable メンバ

        void IDisposable.Dispose()
        {

        }

        /// <summary>
        /// Disposing does not close the JVLink control or the connection; whoever supplied them
        /// still owns them.
        /// </summary>
        public void Dispose()
        {

        }

        #endregion

        /// <summary>
        /// 速報オッズデータを取得する
        /// </summary>
        /// <returns>処理を継続するかどうかのBool値</returns>
        public bool GetRacesTimeList(string strRace, int iRace)
        {
            try
            {
                // iRaceが０ならレース12Rまで総当り
                if (iRace == 0)
                {
                    // An iRace of 0 requests races 1 to 12 in turn; the first race whose RaceStart
                    // returns false stops the loop, so later races are not fetched.
                    for (int i = 1; i < 13; i++)
                    {
                        if (!RaceStart(strRace, i))
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    // 指定されたレースを取得する
                    if (!RaceStart(strRace, iRace))
                    {
                        return false;
                    }
                }

                return true;
            }
            catch (Exception e)
            {
                // Exceptions are shown in RTDData and end the run with false, the same result as a
                // failed race.
                RTDData.AppendText(e.ToString());
                return false;
            }
        }

        /// <summary>
        /// 指定にレースの速報オッズ情報を取得する
        /// </summary>
        /// <param name="strRace">レース[20050110160912204]</param>
        /// <param name="i">レース番号</param>
        /// <returns></returns>
        public bool RaceStart(string strRace, int i)
        {
            int returnCode = 0;
            // レースNoを格納
            string strRaceNo = string.Empty;
            // 終了コード格納用文字列
            string strEndCode = string.Empty;

            // The race number is padded to two digits and appended to the first ten characters of
            // strRace to form the JVRTOpen key; for race 7 the key ends in 07 and is twelve
            // characters long.
            try
            {
                // レース番号を２桁に変換
                strRaceNo = string.Format("{0:00}", i);

                // 速報オッズ情報の取得
                returnCode = _axJVLink.JVRTOpen(conStrDataSpec, strRace.Substring(0, 10) + strRaceNo);

                // 読込み開始
                if (returnCode != 0)
                {
                    // On a nonzero JVRTOpen code the close is still issued, and both the open
                    // error and the close result are shown before returning false, which stops
                    // GetRacesTimeList from trying further races.
                    strEndCode = "JVRTOpenエラー。RC=" + returnCode.ToString() + "\r\n";
                    // JVLinkを閉じる
                    strEndCode += JV_RaceTimeListClosing();
                    // コンソールに表示
                    RTDData.AppendText(strEndCode);

                    return false;
                }

                // strRace must hold at least 14 characters, read as four for the year, four for
                // the month and day, then two each for the course, the meeting round and the
                // meeting day; a shorter string throws and lands in the catch below. These
                // properties become the search key used by SB06_OddsTanFukuwakuUpdate.
                KaisaiNen = strRace.Substring(0, 4);
                KaisaiGappi = strRace.Substring(4, 4);
                RaceStageNo = strRace.Substring(8, 2);
                RaceKai = strRace.Substring(10, 2);
                RaceHiMe = strRace.Substring(12, 2);
                RaceNo = strRaceNo;

                // Reading catches its own exceptions, so control normally reaches the close after
                // a successful open, and the race counts as done even if some database updates
                // failed; those failures show only in UpdateErrorFlag.
                JV_RaceTimeListReading();
                strEndCode = JV_RaceTimeListClosing();
                return true;
            }
            catch (Exception e)
            {
                RTDData.AppendText(e.ToString());
                return false;
            }

        }

        /// <summary>
        /// Pulls records from the open stream until JVRead returns 0 or a negative code other than
        /// -1. A positive code means a record is in buff, whose first two characters give the
        /// record type; -1 marks a switch to the next file and only logs its name.
        /// </summary>
        private void JV_RaceTimeListReading()
        {
            // JVLink用の引数
            // データバッファ
            string buff = string.Empty;
            // データファイル最大行値
            int buffSize = 0;
            //readCountはlReadreturnCodeが0以上のとき取得成功レコード数,0のときすべてのレコードを読み込んだ
            int readCount = 0;
            // returnCodeはJVReadやJVGets、JVFGetsの戻り値を格納
            int lReadreturnCode = 0;
            // ファイル名
            string strJVLinkFileName = string.Empty;

            // 配列データバイト数を設定
            buffSize = 963;

            try
            {
                do
                {
                    // Lets the form process pending messages on each pass so the window keeps
                    // repainting and responding while a long read runs on the UI thread.
                    System.Windows.Forms.Application.DoEvents();
                    // JVRead
                    // データがなくなるまで回す
                    lReadreturnCode = _axJVLink.JVRead(out buff, out buffSize, out strJVLinkFileName);

                    if (lReadreturnCode > 0)
                    {
                        // ファイルタイムスタンプを格納
                        FileTimeStamp = _axJVLink.m_CurrentFileTimeStamp;

                        // レコード種別
                        string strDataKubun = buff.Substring(0, 2);

                        // Only O1 records are parsed into the odds structure and written to the
                        // database; every other record type is passed over with JVSkip.
                        if (strDataKubun == "O1")
                        {
                            JVLink_Stluct.JV_O1_ODDS_TANFUKUWAKU RACE_O1 = new JVLink_Stluct.JV_O1_ODDS_TANFUKUWAKU();
                            JVLink_Stluct.SetData_O1(buff, ref RACE_O1);

                            SB06_OddsTanFukuwakuUpdate(RACE_O1);

                        }
                        else
                        {
                            // 読み込んだデータをスキップして次のデータを読む
                            _axJVLink.JVSkip();
                        }

                        readCount++;
                    }
                    else if (lReadreturnCode == -1)
                    {
                        // -1はファイル切り替わり
                        // 表示する
                        RTDData.AppendText("\r\n" + strJVLinkFileName + "\r\n");
                        RTDData.AppendText("JVRead File :" + lReadreturnCode + "\r\n");

                        // 取得成功したレコード数をカウントする
                        readCount++;

                        RTDData.AppendText("データ読込み中．．．(" + readCount + "/" + readCount + ")");
                        RTDData.ScrollToCaret();

                    }
                    else
                    {
                        // Any other code, 0 for end of data or a negative error, leaves the loop;
                        // the check below reports which one it was.
                        break;
                    }
                } while (true);

                // returnCodeによって以降のフローが変わる
                // returnCodeが0の場合は全て読み込んだ場合(EOFを返した場合)
                // returnCodeが負の場合はエラー
                if (lReadreturnCode == 0)
                {
                    // 0 is the normal end of data; negative codes other than -1 are reported as
                    // read errors.
                    RTDData.AppendText("JVRead EndOfFile :" + lReadreturnCode + "\r\n");
                    RTDData.ScrollToCaret();
                }
                else if (lReadreturnCode < 0)
                {
                    RTDData.AppendText("JVReadエラー:" + lReadreturnCode + "\r\n");
                    RTDData.ScrollToCaret();
                }
                else
                {
                    RTDData.AppendText("JVReadエラー:判断できないエラーを検出\r\n");
                    RTDData.ScrollToCaret();
                }
            }
            catch (Exception e)
            {
                // An exception, including one from parsing a record or from
                // SB06_OddsTanFukuwakuUpdate's key parsing, ends the whole read for this race;
                // remaining records are not read.
                RTDData.AppendText(e.ToString() + "\r\n");
                RTDData.ScrollToCaret();
            }
            finally
            {
                RTDData.AppendText("正常終了\r\n");
                RTDData.ScrollToCaret();

            }
        }

        /// <summary>
        /// リアルタイムデータストアを終了する
        /// </summary>
        /// <returns>終了結果の文字列</returns>
        private string JV_RaceTimeListClosing()
        {
            // Closes the real-time stream and turns the JVClose code into a message: any nonzero
            // code gives an error line containing the code.
            int returnCode;
            returnCode = _axJVLink.JVClose();

            if (returnCode != 0)
            {
                return "JVCloseエラー:" + returnCode.ToString() + "\r\n";
            }
            else
            {
                return "正常終了しました\r\n";
            }
        }

        /// <summary>
        /// O1:単複枠オッズのデーターベース用更新処理
        /// </summary>
        /// <param name="RACE_O1">オッズ単・複・枠データ</param>
        /// <returns></returns>
        private bool SB06_OddsTanFukuwakuUpdate(JVLink_Stluct.JV_O1_ODDS_TANFUKUWAKU RACE_O1)
        {
            // 処理中に異常を見つけた場合はTrueをセット
            bool blnRetTemp = false;
            // 発表月+発表日+発表時+発表分
            string strHappyoTime = RACE_O1.HappyoTime.Month + RACE_O1.HappyoTime.Day + RACE_O1.HappyoTime.Hour + RACE_O1.HappyoTime.Minute;
            // 検索条件
            int iKaisaiNen = int.Parse(KaisaiNen);
            // These parses run before the try block, so a key property that is not a number throws
            // out of this method and stops the caller's read loop instead of setting
            // UpdateErrorFlag.
            int iKaisaiGappi = int.Parse(KaisaiGappi);
            int iRaceKai = int.Parse(RaceKai);
            int iRaceHiMe = int.Parse(RaceHiMe);
            int iRaceNo = int.Parse(RaceNo);
            // SELECT文格納変数
            string strSql = "SELECT * FROM T_速報オッズ単複 where 開催年 = ? and 開催月日 = ? and 競馬場コード = ? and 開催回 = ? and 開催日目 = ? and レース番号 = ? and 発表月日時分 = ?";

            try
            {
                OleDbDataAdapter oraAdp = new OleDbDataAdapter();
                DataSet dst = new DataSet();
                OleDbCommand odpCmd = new OleDbCommand(strSql, Connection);
                // OleDb binds ? placeholders by position, not by name, so these parameters must
                // stay in the same order as the conditions in strSql.
                odpCmd.Parameters.AddWithValue("@開催年", iKaisaiNen);
                odpCmd.Parameters.AddWithValue("@開催月日", iKaisaiGappi);
                odpCmd.Parameters.AddWithValue("@競馬場コード", (object)RaceStageNo ?? DBNull.Value);
                odpCmd.Parameters.AddWithValue("@開催回", iRaceKai);
                odpCmd.Parameters.AddWithValue("@開催日目", iRaceHiMe);
                odpCmd.Parameters.AddWithValue("@レース番号", iRaceNo);
                odpCmd.Parameters.AddWithValue("@発表月日時分", strHappyoTime);

                // Open
                Connection.Open();

                // The connection is opened explicitly before Fill, so Fill leaves it open and the
                // finally block closes it. The command builder attached next derives the insert
                // command from this SELECT, which Update relies on.
                oraAdp.SelectCommand = odpCmd;

                // レース情報を取得
                oraAdp.Fill(dst, "T_速報オッズ単複");

                // CommandBuilder作成
                OleDbCommandBuilder odpBld = new OleDbCommandBuilder(oraAdp);

                // 該当データを抽出
                DataRow[] Rows = dst.Tables["T_速報オッズ単複"].Select(null);

                // インデックス
                int k = 0;

                // 更新日を取得
                string strMakeDate = RACE_O1.head.MakeDate.Year + RACE_O1.head.MakeDate.Month + RACE_O1.head.MakeDate.Day;

                // 既に更新済みか？
                if (Rows.Length > 0)
                {
                    // Rows already present for this race and announcement time mean the record was
                    // stored on an earlier pass, so nothing is inserted and only a notice is
                    // shown.
                    RTDData.AppendText("\r\nレース番号=[" + RACE_O1.id.RaceNum + "]発表月日時分=[" + strHappyoTime.Substring(0, 2) + "月" + strHappyoTime.Substring(2, 2) + "日" + strHappyoTime.Substring(4, 2) + "時" + strHappyoTime.Substring(6, 2) + "分]データ" + Rows.Length + "件は既に取得済み");
                    RTDData.ScrollToCaret();
                }
                else
                {
                    DataTable dtTable = dst.Tables["T_速報オッズ単複"];
                    // Builds at most 27 rows, one per entry position, reading the win and place
                    // odds arrays at the same index k.
                    for (k = 0; k < 27; k++)
                    {
                        DataRow dtRow = dtTable.NewRow();
                        if (dtRow != null)
                        {
                            // break判定用に馬番をチェック
                            if (string.IsNullOrEmpty(RACE_O1.OddsTansyoInfo[k].Umaban.Trim()))
                            {
                                // The first entry with a blank Umaban ends the loop, so k equals
                                // the number of rows added: a blank at index 5 leaves five rows,
                                // and with none all 27 are added.
                                break;
                            }

                            // データ作成年月日
                            dtRow["データ作成年月日"] = strMakeDate;
                            // データ区分
                            dtRow["データ区分"] = RACE_O1.head.DataKubun;
                            // 開催年
                            dtRow["開催年"] = RACE_O1.id.Year;
                            // 開催月日
                            dtRow["開催月日"] = RACE_O1.id.MonthDay;
                            // 競馬場コード
                            dtRow["競馬場コード"] = RACE_O1.id.JyoCD;
                            // 開催回
                            dtRow["開催回"] = RACE_O1.id.Kaiji;
                            // 開催日目
                            dtRow["開催日目"] = RACE_O1.id.Nichiji;
                            // レース番号
                            dtRow["レース番号"] = RACE_O1.id.RaceNum;
                            // 馬番
                            if (!string.IsNullOrEmpty(RACE_O1.OddsTansyoInfo[k].Umaban))
                            {
                                // int.Parse accepts the surrounding spaces that the Trim check
                                // above let through.
                                dtRow["馬番"] = int.Parse(RACE_O1.OddsTansyoInfo[k].Umaban);
                            }

                            // 発表月日時分
                            dtRow["発表月日時分"] = strHappyoTime;
                            // 登録頭数
                            if (!string.IsNullOrEmpty(RACE_O1.TorokuTosu))
                            {
                                dtRow["登録頭数"] = RACE_O1.TorokuTosu;
                            }
                            // 出走頭数
                            if (!string.IsNullOrEmpty(RACE_O1.SyussoTosu))
                            {
                                dtRow["出走頭数"] = RACE_O1.SyussoTosu;
                            }
                            // 単勝発売フラグ
                            if (!string.IsNullOrEmpty(RACE_O1.TansyoFlag))
                            {
                                dtRow["発売フラグ_単勝"] = RACE_O1.TansyoFlag;
                            }
                            // 単勝オッズ
                            dtRow["単勝オッズ"] = RACE_O1.OddsTansyoInfo[k].Odds;
                            // 単勝人気順
                            dtRow["単勝人気順"] = RACE_O1.OddsTansyoInfo[k].Ninki;
                            // 単勝票数合計
                            dtRow["単勝票数合計"] = RACE_O1.TotalHyosuTansyo;
                            // 複勝発売フラグ
                            if (!string.IsNullOrEmpty(RACE_O1.FukusyoFlag))
                            {
                                dtRow["発売フラグ_複勝"] = RACE_O1.FukusyoFlag;
                            }
                            // 複勝着払い
                            if (!string.IsNullOrEmpty(RACE_O1.FukuChakuBaraiKey))
                            {
                                dtRow["複勝着払キー"] = RACE_O1.FukuChakuBaraiKey;
                            }

                            // 複勝オッズ最低
                            dtRow["複勝最低オッズ"] = RACE_O1.OddsFukusyoInfo[k].OddsLow;
                            // 複勝オッズ最高
                            dtRow["複勝最高オッズ"] = RACE_O1.OddsFukusyoInfo[k].OddsHigh;
                            // 複勝人気順
                            dtRow["複勝人気順"] = RACE_O1.OddsFukusyoInfo[k].Ninki;
                            // 複勝票数合計
                            dtRow["複勝票数合計"] = RACE_O1.TotalHyosuFukusyo;

                            // データ追加
                            dtTable.Rows.Add(dtRow);
                        }
                    }

                    // Update sends each added row through the builder-generated INSERT; until this
                    // call the rows exist only in the DataTable.
                    oraAdp.Update(dst, "T_速報オッズ単複");
                    // The announcement time is shown as four two-character pieces, so
                    // strHappyoTime must be at least eight characters long or Substring throws
                    // into the catch below.
                    RTDData.AppendText("\r\nレース番号=[" + RACE_O1.id.RaceNum + "]発表月日時分=[" + strHappyoTime.Substring(0, 2) + "月" + strHappyoTime.Substring(2, 2) + "日" + strHappyoTime.Substring(4, 2) + "時" + strHappyoTime.Substring(6, 2) + "分]更新完了。" + k + "件のレコードを追加");
                    RTDData.ScrollToCaret();
                }
            }
            catch (Exception e)
            {
                RTDData.AppendText(e.Message);
                // Any failure in the query, insert or message is reported by message only, flagged
                // in UpdateErrorFlag, and returned as true.
                UpdateErrorFlag = true;
                blnRetTemp = true;
            }
            finally
            {
                // Closing here leaves the connection closed for the next record, which opens it
                // again.
                Connection.Close();
            }

            return blnRetTemp;
        }

    }

}
