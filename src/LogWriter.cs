using System;
using System.Text;

namespace DHT
{
    /// <summary>
    /// ログファイルの作成をするクラス
    /// </summary>
    public class LogWriter : IDisposable
    {
        #region 解放処理

        void IDisposable.Dispose()
        {

        }

        public void Dispose()
        {

        }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// LogWriterの初期化
        /// </summary>
        public LogWriter()
        {

        }
        #endregion

        #region ログファイル作成メソッド

        /// <summary>
        /// system Error log file Writer
        /// </summary>
        /// <param name="strMessage">ログファイル書き込み文字列
        /// </param>
        public void WriteLogFileSysError(string strMessage)
        {
            // Each day gets its own system error log file, named by the yyMMdd date. For example,
            // 250110 produces SysEr-250110.log. The folder under the startup path is created if missing.
            string folderPath = System.Windows.Forms.Application.StartupPath + @"\Log\SystemErrorLOG\";
            System.IO.Directory.CreateDirectory(folderPath);
            string filePath = folderPath + @"\SysEr-" + System.DateTime.Now.ToString("yyMMdd") + ".log";

            // The file is written in UTF-16 (Encoding.Unicode), so a reader must open it with that
            // encoding and not with Shift-JIS or UTF-8.
            WriteLogFile(filePath, System.Text.Encoding.Unicode.CodePage, strMessage);

        }

        /// <summary>
        /// apprication Error log file writer
        /// </summary>
        /// <param name="strMessage">ログファイル書き込み文字列</param>
        public void WriteLogFileAppError(string strMessage)
        {
            // Application errors get their own daily file, AppEr-yyMMdd.log, in a separate folder.
            string folderPath = System.Windows.Forms.Application.StartupPath + @"\Log\AppErrorLOG\";
            System.IO.Directory.CreateDirectory(folderPath);
            string filePath = folderPath + @"\AppEr-" + System.DateTime.Now.ToString("yyMMdd") + ".log";

            WriteLogFile(filePath, System.Text.Encoding.Unicode.CodePage, strMessage);

        }

        /// <summary>
        /// ログ書き込みメソッド
        /// </summary>
        /// <param name="filePath">ファイルパス</param>
        /// <param name="codePage">文字コード</param>
        /// <param name="strMessage">書き込み文字列</param>
        private void WriteLogFile(string filePath, int codePage, string strMessage)
        {
            // ログファイル書き込み文字列を編集する。
            strMessage = Environment.NewLine + "***************************************" + Environment.NewLine + DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + Environment.NewLine + strMessage;

            // ファイルに書き込む。
            System.IO.StreamWriter sw = new System.IO.StreamWriter(filePath, true, System.Text.Encoding.GetEncoding(codePage));
            // The writer was opened in append mode, so each call adds one entry to the end of the
            // day's file. An entry is a separator line, a timestamp, then the message.
            sw.WriteLine(strMessage);

            // 閉じる
            sw.Close();
        }
        #endregion
    }
}
