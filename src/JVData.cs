/*
 * Holds the JVLink control passed in by the caller and closes it through JVClosing, turning the
 * numeric result into a message string for display.
 */
using System;
using System.Windows.Forms;

namespace DHT
{
    /// <summary>
    /// DHTで利用する各情報を取得するクラスです。
    /// </summary>
    public class JVData : IDisposable
    {
        private AxJVDTLabLib.AxJVLink _axJVLink;
        #region IDisposable メンバ

        void IDisposable.Dispose()
        {

        }

        public void Dispose()
        {

        }

        #endregion

        public JVData(AxJVDTLabLib.AxJVLink axJVLink)
        {
            _axJVLink = axJVLink;
        }
        #region JVLink終了処理
        /// <summary>
        /// JVLink終了処理
        /// </summary>
        /// <returns>JVLink終了コード</returns>
        public string JVClosing()
        {
            // 終了コードを格納
            long lReturnCode = 0;

            // A null control passed to the constructor yields a failure message instead of a call;
            // on success the message ends with the code, which is then 0.
            if (_axJVLink != null)
            {
                lReturnCode = _axJVLink.JVClose();                
                if (lReturnCode != 0)
                {
                    return "JVCloseエラー:" + lReturnCode.ToString();
                }
                else
                {
                    return "正常終了しました" + lReturnCode.ToString();
                }
            }
            else
            {
                return "_axJVLinkオブジェクト生成失敗";
            }
        }
        #endregion
    }
}
