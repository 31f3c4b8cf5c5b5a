/*
 * Cuts one fixed-width O1 odds record, held as a string, into nested structs by character
 * position. Every field keeps the raw characters as text, with no trimming or number conversion.
 * SetData_O1 fills a struct the caller passes by ref and allocates both 28-slot arrays on every
 * call. The last position it reads is 948, so a record shorter than 949 characters makes Substring
 * throw ArgumentOutOfRangeException.
 */
namespace DHT
{
    /// <summary>
    /// JV-Dataのレコード構造体とレコード分解処理を持つクラス
    /// </summary>
    public class JVLink_Stluct
    {
        #region 共通構造体
        /// <summary>
        /// 年月日
        /// </summary>
        public struct YMD
        {
            public string Year;
            public string Month;
            public string Day;
        }

        /// <summary>
        /// 月日時分
        /// </summary>
        public struct MDHM
        {
            public string Month;
            public string Day;
            public string Hour;
            public string Minute;
        }

        /// <summary>
        /// レコードヘッダ
        /// </summary>
        public struct RECORD_ID
        {
            // データ区分
            public string DataKubun;
            // データ作成年月日
            public YMD MakeDate;
        }

        /// <summary>
        /// 競走識別情報
        /// </summary>
        public struct RACE_ID
        {
            // 開催年
            public string Year;
            // 開催月日
            public string MonthDay;
            // 競馬場コード
            public string JyoCD;
            // 開催回
            public string Kaiji;
            // 開催日目
            public string Nichiji;
            // レース番号
            public string RaceNum;
        }
        #endregion

        #region O1:オッズ(単複枠)
        /// <summary>
        /// 単勝オッズ
        /// </summary>
        public struct ODDS_TANSYO_INFO
        {
            /// <summary>
            /// Read from an 8-character slot: a 2-character horse number, 4-character odds and
            /// 2-character popularity. For example, "02012005" gives 02, 0120 and 05.
            /// </summary>
            public string Umaban;
            public string Odds;
            public string Ninki;
        }

        /// <summary>
        /// 複勝オッズ
        /// </summary>
        public struct ODDS_FUKUSYO_INFO
        {
            /// <summary>
            /// The place slot is 12 characters, but its leading 2-character horse number is
            /// skipped. A place entry therefore pairs with a horse only through its array index.
            /// </summary>
            public string OddsLow;
            public string OddsHigh;
            public string Ninki;
        }

        /// <summary>
        /// O1:オッズ(単複枠)レコード
        /// </summary>
        public struct JV_O1_ODDS_TANFUKUWAKU
        {
            public RECORD_ID head;
            public RACE_ID id;
            // 発表月日時分
            public MDHM HappyoTime;
            public string TorokuTosu;
            public string SyussoTosu;
            public string TansyoFlag;
            public string FukusyoFlag;
            public string FukuChakuBaraiKey;
            // 単勝オッズ(28頭分)
            public ODDS_TANSYO_INFO[] OddsTansyoInfo;
            // 複勝オッズ(28頭分)
            public ODDS_FUKUSYO_INFO[] OddsFukusyoInfo;
            public string TotalHyosuTansyo;
            public string TotalHyosuFukusyo;
        }

        /// <summary>
        /// O1レコードを構造体に分解する(位置は0始まり)
        /// </summary>
        /// <param name="strBuff">JVReadで読み込んだレコード</param>
        /// <param name="RACE_O1">格納先の構造体</param>
        public static void SetData_O1(string strBuff, ref JV_O1_ODDS_TANFUKUWAKU RACE_O1)
        {
            // レコードヘッダ
            RACE_O1.head.DataKubun = strBuff.Substring(2, 1);
            // The data kubun is at position 2 and the make date at 3–10. Positions 0–1, the record
            // type, are not stored.
            RACE_O1.head.MakeDate.Year = strBuff.Substring(3, 4);
            RACE_O1.head.MakeDate.Month = strBuff.Substring(7, 2);
            RACE_O1.head.MakeDate.Day = strBuff.Substring(9, 2);

            // 競走識別情報
            RACE_O1.id.Year = strBuff.Substring(11, 4);
            // Positions 11–24 hold the 14-character race key. For example, 20250110060106 splits
            // into 2025, 0110, 06, 01 and 06, and the race number follows at 25–26.
            RACE_O1.id.MonthDay = strBuff.Substring(15, 4);
            RACE_O1.id.JyoCD = strBuff.Substring(19, 2);
            RACE_O1.id.Kaiji = strBuff.Substring(21, 2);
            RACE_O1.id.Nichiji = strBuff.Substring(23, 2);
            RACE_O1.id.RaceNum = strBuff.Substring(25, 2);

            // 発表月日時分
            RACE_O1.HappyoTime.Month = strBuff.Substring(27, 2);
            RACE_O1.HappyoTime.Day = strBuff.Substring(29, 2);
            RACE_O1.HappyoTime.Hour = strBuff.Substring(31, 2);
            RACE_O1.HappyoTime.Minute = strBuff.Substring(33, 2);

            RACE_O1.TorokuTosu = strBuff.Substring(35, 2);
            RACE_O1.SyussoTosu = strBuff.Substring(37, 2);
            RACE_O1.TansyoFlag = strBuff.Substring(39, 1);
            // Positions 35–40 hold the registered and starting counts (2 characters each) and then
            // the win and place flags.
            RACE_O1.FukusyoFlag = strBuff.Substring(40, 1);
            // 41は枠連発売フラグ(未使用)
            RACE_O1.FukuChakuBaraiKey = strBuff.Substring(42, 1);

            // 単勝オッズ:43から8桁×28
            RACE_O1.OddsTansyoInfo = new ODDS_TANSYO_INFO[28];
            // 複勝オッズ:267から12桁×28(先頭2桁の馬番は未使用)
            RACE_O1.OddsFukusyoInfo = new ODDS_FUKUSYO_INFO[28];
            // All 28 slots are always read, whatever SyussoTosu says, so slots past the last horse
            // hold whatever padding the record carries.
            for (int i = 0; i < 28; i++)
            {
                // Win slot i starts at 43+8i. For example, i=1 gives 51, and slot 27 ends at 266,
                // just before the place block at 267.
                int iTan = 43 + 8 * i;
                RACE_O1.OddsTansyoInfo[i].Umaban = strBuff.Substring(iTan, 2);
                RACE_O1.OddsTansyoInfo[i].Odds = strBuff.Substring(iTan + 2, 4);
                RACE_O1.OddsTansyoInfo[i].Ninki = strBuff.Substring(iTan + 6, 2);

                // Place slot i starts at 267+12i, and the +2 skips the horse number. Slot 27 ends
                // at 602, just before the unused block at 603.
                int iFuku = 267 + 12 * i;
                RACE_O1.OddsFukusyoInfo[i].OddsLow = strBuff.Substring(iFuku + 2, 4);
                RACE_O1.OddsFukusyoInfo[i].OddsHigh = strBuff.Substring(iFuku + 6, 4);
                RACE_O1.OddsFukusyoInfo[i].Ninki = strBuff.Substring(iFuku + 10, 2);
            }

            // 枠連オッズ(603から9桁×36)は未使用
            RACE_O1.TotalHyosuTansyo = strBuff.Substring(927, 11);
            // 603+9×36=927, so the win total sits at 927–937 and the place total at 938–948.
            // Characters from 949 on are not read.
            RACE_O1.TotalHyosuFukusyo = strBuff.Substring(938, 11);
        }
        #endregion
    }
}
