// Access (Jet OLE DB) エンジンの代替。Mono では OleDb が実装されていないため、
// 接続文字列の Data Source のファイルを SQLite データベースとして Mono.Data.Sqlite で開く。
// DHT.exe に組み込まれ、DHT が呼ぶメンバのみを持つ。? のパラメータは追加順に結び付く。
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    /// <summary>
    /// 接続の代替
    /// </summary>
    public class OleDbConnection
    {
        internal readonly SqliteConnection _connection;

        public OleDbConnection(string connectionString)
        {
            // Only Data Source is taken from the connection string here. Provider and every other
            // key are ignored, whereas the real OleDbConnection loads the provider that Provider
            // names.
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = connectionString;
            // SQLite のファイル操作は MONO_IOMAP を通らないため \ を区切り文字に直す
            string strPath = ((string)builder["Data Source"]).Replace('\\', Path.DirectorySeparatorChar);
            SqliteConnectionStringBuilder sqlite = new SqliteConnectionStringBuilder();
            sqlite.DataSource = strPath;
            // Access と同じく、ファイルが無ければ開けない
            sqlite.FailIfMissing = true;
            _connection = new SqliteConnection(sqlite.ConnectionString);
        }

        public void Open()
        {
            _connection.Open();
        }

        public void Close()
        {
            _connection.Close();
        }
    }

    /// <summary>
    /// コマンドの代替
    /// </summary>
    public class OleDbCommand
    {
        internal readonly SqliteCommand _command;

        public OleDbCommand(string cmdText, OleDbConnection connection)
        {
            _command = new SqliteCommand(cmdText, connection._connection);
        }

        public SqliteParameterCollection Parameters
        {
            get { return _command.Parameters; }
        }
    }

    /// <summary>
    /// データアダプタの代替
    /// </summary>
    public class OleDbDataAdapter
    {
        internal readonly SqliteDataAdapter _adapter = new SqliteDataAdapter();
        private OleDbCommand _selectCommand;

        public OleDbCommand SelectCommand
        {
            get { return _selectCommand; }
            set
            {
                _selectCommand = value;
                _adapter.SelectCommand = value._command;
            }
        }

        public int Fill(DataSet dataSet, string srcTable)
        {
            return _adapter.Fill(dataSet, srcTable);
        }

        public int Update(DataSet dataSet, string srcTable)
        {
            return _adapter.Update(dataSet, srcTable);
        }
    }

    /// <summary>
    /// コマンドビルダの代替:Update が送る INSERT を作る
    /// </summary>
    public class OleDbCommandBuilder
    {
        private readonly SqliteCommandBuilder _builder;

        public OleDbCommandBuilder(OleDbDataAdapter adapter)
        {
            _builder = new SqliteCommandBuilder(adapter._adapter);
        }
    }
}
