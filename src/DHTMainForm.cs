/*
 * Handles the main window of the fast-odds fetcher. On load it stops a second instance,
 * initialises the JV-Link control and builds an OleDb connection to DHT.mdb in the startup folder
 * without opening it. Each click of the fetch button hands the control, that connection and the
 * rich text box to DHT_RaceTimeList. It passes in the typed race key and race number, then reports
 * the elapsed time, logs a failed DB update and closes JV-Link through JVData. The click depends
 * on Load having run, since _mdbCon is only assigned there.
 */
using System;
using System.Data.OleDb;
using System.Windows.Forms;

namespace DHT
{
    /// <summary>
    /// 速報オッズ(単複枠)取得のメイン画面
    /// </summary>
    public partial class DHTMainForm : Form
    {
        #region フィールド
        /// <summary>
        /// DBインスタンス
        /// </summary>
        private OleDbConnection _mdbCon;

        /// <summary>
        /// ログ出力
        /// </summary>
        private LogWriter _logWriter = new LogWriter();
        #endregion

        #region コンストラクタ
        /// <summary>
        /// DHTMainFormのコンストラクタ
        /// </summary>
        public DHTMainForm()
        {
            InitializeComponent();
        }
        #endregion

        #region 画面ロード
        /// <summary>
        /// 多重起動チェック、JVLink初期化、DB接続の作成
        /// </summary>
        private void DHTMainForm_Load(object sender, EventArgs e)
        {
            // 多重起動チェック
            if (Program.PrevInstance())
            {
                MessageBox.Show("DHTは既に起動しています。", "DHT");
                // Returning right after Close skips JVInit and the DB connection for the duplicate
                // instance.
                this.Close();
                return;
            }

            // JVLink初期化(ソフトウェアIDは未登録のためUNKNOWN)
            int iReturnCode = axJVLink1.JVInit("UNKNOWN");
            // A nonzero code is only shown in the box. Loading goes on and the connection is still
            // created.
            if (iReturnCode != 0)
            {
                rtbData.AppendText("JVInitエラー。RC=" + iReturnCode.ToString() + "\r\n");
            }

            // DB接続
            _mdbCon = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Application.StartupPath + @"\DHT.mdb");
        }
        #endregion

        #region 取得ボタン
        /// <summary>
        /// 指定されたレースの速報オッズを取得する
        /// </summary>
        private void btnGet_Click(object sender, EventArgs e)
        {
            // Everything after this point, including JVClosing, is skipped once an exception is
            // thrown. The exception text then goes both to the box and to the system error log.
            try
            {
                // 処理時間計測開始
                DHTStopWatch sw = new DHTStopWatch();
                sw.StopwatchStart();

                DHT_RaceTimeList raceTimeList = new DHT_RaceTimeList(axJVLink1);
                raceTimeList.Connection = _mdbCon;
                raceTimeList.RTDData = rtbData;
                raceTimeList.GetRacesTimeList(txtRace.Text, (int)nudRaceNo.Value);

                // 処理時間計測終了
                sw.StopwatchEnd();
                // Appended after whatever the fetch wrote to the same box.
                rtbData.AppendText("\r\n処理時間:" + sw.OutputMoreDetails.ToString() + "秒\r\n");

                // DB更新に失敗したレースを記録する
                if (raceTimeList.UpdateErrorFlag)
                {
                    _logWriter.WriteLogFileAppError("DB更新エラー。レース=" + txtRace.Text);
                }

                // JVClosing's message is put on its own line at the end of the output.
                rtbData.AppendText(new JVData(axJVLink1).JVClosing() + "\r\n");
            }
            catch (Exception ex)
            {
                rtbData.AppendText(ex.ToString());
                _logWriter.WriteLogFileSysError(ex.ToString());
            }
        }
        #endregion
    }
}
