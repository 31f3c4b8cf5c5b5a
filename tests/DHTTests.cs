/*
 * Drives the real form end to end against the stub JV-Link and a SQLite DHT.mdb. The constructor
 * points JVLINK_DATA at a new temp folder, rebuilds the database from DHT.sql and shows the form
 * so Load runs. Each test writes record files, clicks through Fetch and checks the text box and
 * table rows through Query. Every test uses the same DB path in the startup folder, which Dispose
 * deletes along with the Log folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Mono.Data.Sqlite;
using Xunit;

namespace DHT.Tests
{
    /// <summary>
    /// メイン画面からJV-Link代替のレコードを取得し、DHT.mdbに格納されることを確認する
    /// </summary>
    public class DHTTests : IDisposable
    {
        /// <summary>
        /// Placed at positions 11–24 of every record and typed in as the race key.
        /// </summary>
        private const string conStrKey = "20250110060106";
        private readonly string _strDataDir = Path.Combine(Path.GetTempPath(), "dht-" + Guid.NewGuid().ToString("N"));
        private readonly string _strDbPath = Path.Combine(Application.StartupPath, "DHT.mdb");
        private readonly DHTMainForm _form = new DHTMainForm();

        public DHTTests()
        {
            Directory.CreateDirectory(_strDataDir);
            // The stub reads this variable on every JVRTOpen, so it must be set before any fetch.
            Environment.SetEnvironmentVariable("JVLINK_DATA", _strDataDir);
            // The form's connection refuses a missing file, so Query recreates the file first.
            // Query's own connection has no FailIfMissing.
            File.Delete(_strDbPath);
            Query(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DHT.sql")));
            // Showing the form raises Load, which calls JVInit and creates the connection. It also
            // makes the button selectable, which PerformClick requires.
            _form.Show();
        }

        public void Dispose()
        {
            _form.Dispose();
            Directory.Delete(_strDataDir, true);
            // テストホストのフォルダ(Application.StartupPath)に作ったDBとログを消す
            File.Delete(_strDbPath);
            if (Directory.Exists(Path.Combine(Application.StartupPath, "Log")))
            {
                Directory.Delete(Path.Combine(Application.StartupPath, "Log"), true);
            }
        }

        /// <summary>
        /// O1レコード(962バイトからCR LFを除いたもの)を作る。馬は{馬番,単勝オッズ,人気,複勝最低,複勝最高}
        /// </summary>
        private static string O1(string strType, string strKubun, string strRaceNo, string strHappyo, int[][] horses)
        {
            StringBuilder sbTan = new StringBuilder();
            StringBuilder sbFuku = new StringBuilder();
            foreach (int[] h in horses)
            {
                // For horse {2,120,5,30,55}, the win slot is "02012005" and the place slot is
                // "020030005505".
                sbTan.AppendFormat("{0:00}{1:0000}{2:00}", h[0], h[1], h[2]);
                sbFuku.AppendFormat("{0:00}{1:0000}{2:0000}{3:00}", h[0], h[3], h[4], h[2]);
            }
            // The 43-character header ends with counts 16 and 15 and flags 7, 7, 3 and 1. Then
            // come 224=28×8 win characters, 336=28×12 place characters, 324 zeros and three
            // 11-digit totals, 960 characters in all.
            return strType + strKubun + "20250110" + conStrKey + strRaceNo + strHappyo + "1615" + "7731"
                + sbTan.ToString().PadRight(224) + sbFuku.ToString().PadRight(336) + new string('0', 324)
                + "00000012345" + "00000067890" + "00000011111";
        }

        private static readonly int[][] Horses = { new[] { 1, 35, 2, 12, 20 }, new[] { 2, 120, 5, 30, 55 }, new[] { 3, 21, 1, 10, 14 } };

        private void WriteRecords(string strRaceNo, params string[] records)
        {
            // Uses the stub's <dataspec>_<key>.txt naming, with one record per line.
            File.WriteAllText(Path.Combine(_strDataDir, "0B41_2025011006" + strRaceNo + ".txt"), string.Join("\r\n", records) + "\r\n");
        }

        /// <summary>
        /// 画面にレースキーとレース番号を入力して取得ボタンを押し、表示内容を返す
        /// </summary>
        private string Fetch(string strRace, int iRaceNo)
        {
            // The designer fields are private, so controls are found by name, searching child
            // controls.
            _form.Controls.Find("txtRace", true)[0].Text = strRace;
            ((NumericUpDown)_form.Controls.Find("nudRaceNo", true)[0]).Value = iRaceNo;
            ((Button)_form.Controls.Find("btnGet", true)[0]).PerformClick();
            return _form.Controls.Find("rtbData", true)[0].Text;
        }

        private List<string> Query(string strSql)
        {
            List<string> rows = new List<string>();
            using (SqliteConnection con = new SqliteConnection("Data Source=" + _strDbPath))
            {
                con.Open();
                using (SqliteDataReader reader = new SqliteCommand(strSql, con).ExecuteReader())
                {
                    while (reader.Read())
                    {
                        object[] values = new object[reader.FieldCount];
                        reader.GetValues(values);
                        // Column values are joined with "|" in table order, matching the expected
                        // strings below.
                        rows.Add(string.Join("|", values));
                    }
                }
            }
            return rows;
        }

        [Fact]
        public void FetchStoresEachHorseOfEachAnnouncement()
        {
            // Two announcements of three horses each give 6 rows.
            WriteRecords("01", O1("O1", "1", "01", "01100930", Horses), O1("O1", "2", "01", "01101000", Horses));

            string strText = Fetch(conStrKey, 1);

            Assert.Equal(6, Query("SELECT * FROM T_速報オッズ単複").Count);
            // Horse 2 at 01101000 carries win 0120, popularity 05 and place 0030/0055, plus the
            // two totals from the record.
            Assert.Equal(new List<string> { "20250110|2|2025|110|06|1|6|1|2|01101000|16|15|7|0120|05|00000012345|7|1|0030|0055|05|00000067890" },
                Query("SELECT * FROM T_速報オッズ単複 WHERE 馬番 = 2 AND 発表月日時分 = '01101000'"));
            Assert.Contains("処理時間:", strText);
            Assert.EndsWith("正常終了しました0\n", strText.Replace("\r", ""));
        }

        [Fact]
        public void FetchingAgainAddsNothing()
        {
            WriteRecords("01", O1("O1", "1", "01", "01100930", Horses));
            Fetch(conStrKey, 1);

            string strText = Fetch(conStrKey, 1);

            // A second fetch of the same record reports its 3 rows as already held, and the count
            // stays 3.
            Assert.Contains("データ3件は既に取得済み", strText);
            Assert.Equal(3, Query("SELECT * FROM T_速報オッズ単複").Count);
        }

        [Fact]
        public void RaceZeroFetchesUntilTheFirstRaceWithoutRecords()
        {
            WriteRecords("01", O1("O1", "1", "01", "01100930", Horses));
            WriteRecords("02", O1("O1", "1", "02", "01100930", Horses));
            WriteRecords("04", O1("O1", "1", "04", "01100930", Horses));

            // Race 0 goes on from race 1. The missing race 3 file gives RC=-1, so race 4 is never
            // stored.
            string strText = Fetch(conStrKey, 0);

            Assert.Contains("JVRTOpenエラー。RC=-1", strText);
            Assert.Equal(new List<string> { "1", "2" }, Query("SELECT DISTINCT レース番号 FROM T_速報オッズ単複 ORDER BY 1"));
        }

        [Fact]
        public void OtherRecordsAndAnEmptyKeyStoreNothing()
        {
            WriteRecords("01", O1("O2", "1", "01", "01100930", Horses));

            Assert.Contains("JVRead EndOfFile", Fetch(conStrKey, 1));
            // An empty race key raises ArgumentOutOfRangeException, which the click handler
            // catches and prints.
            Assert.Contains("ArgumentOutOfRangeException", Fetch("", 1));
            Assert.Empty(Query("SELECT * FROM T_速報オッズ単複"));
        }

        [Fact]
        public void ErrorsAreWrittenToTheDaysLogs()
        {
            WriteRecords("01", O1("O1", "1", "01", "01100930", Horses));
            // With the table gone the DB update fails, so the click writes the race key to the
            // application error log.
            Query("DROP TABLE T_速報オッズ単複");

            Fetch(conStrKey, 1);
            new LogWriter().WriteLogFileSysError("system error");

            string strDay = DateTime.Now.ToString("yyMMdd");
            string strLog = Path.Combine(Application.StartupPath, "Log");
            // The log files are named by today's yyMMdd and read as UTF-16.
            Assert.Contains(conStrKey, File.ReadAllText(Path.Combine(strLog, "AppErrorLOG", "AppEr-" + strDay + ".log"), Encoding.Unicode));
            Assert.Contains("system error", File.ReadAllText(Path.Combine(strLog, "SystemErrorLOG", "SysEr-" + strDay + ".log"), Encoding.Unicode));
        }

        [Fact]
        public void ClosingWithoutAControlReportsTheFailure()
        {
            Assert.Equal("_axJVLinkオブジェクト生成失敗", new JVData(null).JVClosing());
        }
    }
}
