using System;
using System.Windows.Forms;
using System.Diagnostics;

namespace DHT
{
    /// <summary>
    /// アプリケーションのメイン エントリ ポイントです。
    /// </summary>
    static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // The message loop runs on this STA thread. The JVLink ActiveX control hosted by the
            // form needs that STA thread.
            Application.Run(new DHTMainForm());
        }

        /// <summary>
        /// 多重起動時チェック
        /// </summary>
        /// <returns>
        /// true:既に起動している
        /// false:起動していない
        /// </returns>
        public static bool PrevInstance()
        {
            // 現在実行しているプロセス名を取得
            string procName = Process.GetCurrentProcess().ProcessName;
            // 現在実行中のプロセスのカウント
            if (Process.GetProcessesByName(procName).Length > 1)
            {
                // このプロセスが2以上なら既に起動中
                return true;
            }
            return false;
        }
    }
}
