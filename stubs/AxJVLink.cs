// JV-Link ActiveX コントロール (Windows の COM サーバ) の代替。
// 提供元のサーバから取得する代わりに、フォルダ JVLINK_DATA (未設定時はプログラムのフォルダの JVData) の
// ファイル <データ種別>_<キー>.txt の各行を1レコードとして返す。DHT が呼ぶメンバのみを持つ。
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace AxJVDTLabLib
{
    /// <summary>
    /// JV-Link コントロールの代替
    /// </summary>
    public class AxJVLink : Control
    {
        // JVInit済みか
        private bool _bInit;
        // 読み込み待ちのレコード
        private Queue<string> _records = new Queue<string>();
        // 現在のファイル
        private string _strFilePath = string.Empty;

        /// <summary>
        /// 現在のファイルのタイムスタンプ(yyyyMMddHHmmss)
        /// </summary>
        public string m_CurrentFileTimeStamp
        {
            get { return File.GetLastWriteTime(_strFilePath).ToString("yyyyMMddHHmmss"); }
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public int JVInit(string sid)
        {
            _bInit = true;
            return 0;
        }

        /// <summary>
        /// 速報系データを開く。-201:JVInit未実行、-1:該当データなし
        /// </summary>
        public int JVRTOpen(string dataspec, string key)
        {
            if (!_bInit)
            {
                return -201;
            }
            string strFolder = Environment.GetEnvironmentVariable("JVLINK_DATA");
            if (string.IsNullOrEmpty(strFolder))
            {
                strFolder = Path.Combine(Application.StartupPath, "JVData");
            }
            string strPath = Path.Combine(strFolder, dataspec + "_" + key + ".txt");
            if (!File.Exists(strPath))
            {
                return -1;
            }
            _strFilePath = strPath;
            _records = new Queue<string>(File.ReadAllLines(strPath));
            return 0;
        }

        /// <summary>
        /// 次のレコードを読む。戻り値はレコード長(CR LF込み)、全て読み終えたら0
        /// </summary>
        public int JVRead(out string buff, out int size, out string filename)
        {
            filename = Path.GetFileName(_strFilePath);
            if (_records.Count == 0)
            {
                buff = string.Empty;
                size = 0;
                // This stub returns 0 only once every line of its single file is read and never
                // returns -1. JV-Link itself returns -1 each time reading moves on to the next
                // file.
                return 0;
            }
            buff = _records.Dequeue();
            size = buff.Length + 2;
            return size;
        }

        /// <summary>
        /// 現在のファイルの残りを読み飛ばす
        /// </summary>
        public void JVSkip()
        {
            _records.Clear();
        }

        /// <summary>
        /// 読み込みを終了する
        /// </summary>
        public int JVClose()
        {
            _records.Clear();
            return 0;
        }
    }
}
