/*
 * Wraps a System.Diagnostics.Stopwatch so callers can start and stop timing and read the elapsed
 * time as milliseconds, a TimeSpan, raw ticks or fractional seconds. The inner stopwatch is
 * created in the constructor and is never reset, so a second StopwatchStart after StopwatchEnd
 * keeps adding to the earlier total.
 */
using System;
using System.Diagnostics;

namespace DHT
{
    /// <summary>
    /// 処理時間計測用のストップウォッチクラス
    /// </summary>
    class DHTStopWatch : IDisposable
    {
        #region フィールド
        /// <summary>
        /// ストップウォッチクラスのインスタンス
        /// </summary>
        private Stopwatch _sw = null;        

        #endregion

        #region フィールドプロパティ
        /// <summary>
        /// 処理時間（ミリ秒）プロパティ
        /// </summary>
        public long OutputMilliseconds
        {
            get { return _sw.ElapsedMilliseconds; }
        }
        /// <summary>
        /// 処理時間(時間、分、秒、ティック)プロパティ
        /// </summary>
        public TimeSpan OutputElapsed
        {
            get { return _sw.Elapsed; }
        }
        /// <summary>
        /// 小数桁ストップウォッチが使えるOSかどうか
        /// </summary>
        public bool IsHighResolution
        {
            get { return Stopwatch.IsHighResolution; }
        }
        /// <summary>
        /// 処理時間（ティック）
        /// </summary>
        public long OutputElapsedTicks
        {
            get { return _sw.ElapsedTicks; }
        }
        /// <summary>
        /// 1秒間のティックの頻度
        /// </summary>
        public long OutputFrequency
        {
            get { return Stopwatch.Frequency; }
        }

        public double OutputMoreDetails
        {
            get
            {
                // Converts ticks to seconds by dividing by the tick rate; for example 2,500,000
                // ticks at a frequency of 10,000,000 per second gives 0.25.
                return (double)_sw.ElapsedTicks / Stopwatch.Frequency;
            }
        }

        #endregion

        #region コンストラクタ
        /// <summary>
        /// DHTStopWatchのコンストラクタ
        /// </summary>
        public DHTStopWatch()
        {
            _sw = new Stopwatch();
        }
        #endregion

        #region インターフェイスメンバ
        /// <summary>
        /// 解放処理
        /// </summary>
        #region IDisposable メンバ
        void IDisposable.Dispose()
        {
            
        }
        #endregion

        /// <summary>
        /// Both Dispose methods do no work; the wrapped Stopwatch holds nothing that needs
        /// releasing.
        /// </summary>
        public void Dispose()
        {
            
        }


        #endregion

        #region ストップウォッチ始動メソッド
        /// <summary>
        /// ストップウォッチ開始		
        /// </summary>
        public void StopwatchStart()
        {
            // Start resumes from the time already counted rather than from zero.
            _sw.Start();
        }
        #endregion

        #region ストップウォッチ停止メソッド
        /// <summary>
        /// ストップウォッチ停止
        /// </summary>
        public void StopwatchEnd()
        {
            _sw.Stop();
        }
        #endregion
    }
}
