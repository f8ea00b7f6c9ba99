using System;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Windows.Forms;
using Resources2;

namespace App.Data
{
    /// <summary>
    /// Класс представляет собой общую реализацию интерфейса подключения к базе данных SQLite.
    /// </summary>
    public class SqliteDatabase
    {
        private static readonly string _dbFileExtension = PayloadLoader.DecodePayloadText(22492);
        private static readonly string _createTableFileName = PayloadLoader.DecodePayloadText(22502);

        private SQLiteCommand _dbCommand;
        private SQLiteConnection _dbConnection;
        private SQLiteTransaction _dbTransaction;
        private string _dbPath;
        private string _createTableSyntaxPath;
        private int _transactionLevel;

        public SQLiteConnection Connection
        {
            get { return _dbConnection; }
        }

        /// <summary>
        /// Запоминает путь к файлу БД и путь к скрипту создания таблиц.
        /// </summary>
        /// <param name="dbDirectory">Папка с файлом БД.</param>
        /// <param name="dbFileName">Имя файла бд.</param>
        public SqliteDatabase(string dbDirectory, string dbFileName)
        {
            // dbFileName is given without an extension, because the configured extension is
            // appended after the combine. For example, "stock" in directory D becomes D\stock plus
            // that extension.
            _dbPath = Path.Combine(dbDirectory, dbFileName) + _dbFileExtension;
            // The setup script is resolved against the application directory, not dbDirectory. So
            // every database instance uses the same script.
            _createTableSyntaxPath = Path.Combine(DeviceTools.DeviceHelper.GetAppDirectory(), _createTableFileName);
        }

        /// <summary>
        /// Удаляет старый файл БД, если он существует, и создает новый пустой файл.
        /// </summary>
        public void Recreate()
        {
            if (File.Exists(_dbPath))
            {
                try
                {
                    File.Delete(_dbPath);
                }
                catch (IOException ex)
                {
                    // Only IOException is wrapped here. Other delete failures, such as access
                    // denial, propagate unchanged.
                    throw new Exception(PayloadLoader.DecodePayloadText(21788) + ex.Message);
                }
            }

            try
            {
                string dir = Path.GetDirectoryName(_dbPath);
                // This does nothing if the directory already exists. It must run before
                // CreateFile, which does not create missing folders.
                Directory.CreateDirectory(dir);
                SQLiteConnection.CreateFile(_dbPath);
            }
            catch (Exception ex)
            {
                throw new Exception(PayloadLoader.DecodePayloadText(21880) + ex.Message);
            }
        }

        /// <summary>
        /// Закрывает подключение, удаляет файл БД и инициализирует базу заново.
        /// </summary>
        public void Reset()
        {
            // The connection is closed first so the file is not held open when it is deleted.
            CloseConnection();
            File.Delete(_dbPath);
            // The file is now gone, so Initialize takes its create path and runs the setup script
            // again.
            Initialize();
        }

        /// <summary>
        /// Создает и открывает новое подключение к базе данных и создает к нему команду.
        /// </summary>
        public SQLiteConnection OpenConnection()
        {
            var connection = new SQLiteConnection(PayloadLoader.DecodePayloadText(21950) + _dbPath);
            connection.Open();
            _dbConnection = connection;
            // This must follow the assignment to _dbConnection, because CreateCommand reads
            // Connection.
            _dbCommand = CreateCommand();

            if (Directory.Exists(PayloadLoader.DecodePayloadText(21982)))
            {
                // Execute uses the shared _dbCommand, so this has to come after it is created.
                Execute(string.Format(PayloadLoader.DecodePayloadText(22012), PayloadLoader.DecodePayloadText(22088)), null);
            }

            return connection;
        }

        /// <summary>
        /// Уничтожает текущую связку подключение-команда.
        /// </summary>
        public void CloseConnection()
        {
            // Calling this when already closed, or never opened, does nothing.
            if (_dbConnection == null)
            {
                return;
            }

            _dbCommand.Dispose();
            _dbCommand = null;
            _dbConnection.Close();
            _dbConnection.Dispose();
            _dbConnection = null;
        }

        public bool IsConnected()
        {
            return _dbConnection != null;
        }

        /// <summary>
        /// Если файла БД нет, создает его, открывает подключение и загружает таблицы.
        /// Если подключения нет, открывает его.
        /// </summary>
        public void Initialize()
        {
            if (!DatabaseFileExists())
            {
                // The setup script runs only against a freshly created file. An existing file is
                // opened as is.
                Recreate();
                OpenConnection();
                RunScript();
            }

            // After the create path this is already connected, so the connection is never opened
            // twice.
            if (!IsConnected())
            {
                OpenConnection();
            }
        }

        /// <summary>
        /// Инициализирует и создает команду.
        /// </summary>
        /// <returns>SQLiteCommand: Команду созданную из текущего подключения.</returns>
        public SQLiteCommand CreateCommand()
        {
            // This requires an open connection; otherwise Connection is null.
            var command = Connection.CreateCommand();
            // The transaction is captured at creation time. A transaction begun later is not
            // attached to this command.
            command.Transaction = _dbTransaction;
            return command;
        }

        /// <summary>
        /// Увеличение глубины транзакции. Если глубина транзакции была равна 0, то 
        /// создает объект транзакции.
        /// </summary>
        public void BeginTransaction()
        {
            // Only the outermost call starts a real transaction. Nested calls just deepen the
            // count.
            if (_transactionLevel == 0)
            {
                _dbTransaction = Connection.BeginTransaction();
            }
            _transactionLevel++;
        }

        /// <summary>
        /// Уменьшение глубины транзакции. Если глубина транзакции была равна 1, то 
        /// транзакция подтверждается и уничтожается.
        /// </summary>
        public void CommitTransaction()
        {
            if (_transactionLevel == 0)
            {
                throw new Exception(PayloadLoader.DecodePayloadText(22118));
            }

            // Inner commits only decrement the depth. Nothing is written until the outermost
            // commit.
            if (_transactionLevel == 1)
            {
                _dbTransaction.Commit();
                _dbTransaction.Dispose();
                _dbTransaction = null;
            }

            _transactionLevel--;
        }

        /// <summary>
        /// Уменьшение глубины транзакции. Если глубина транзакции была равна 1, то 
        /// транзакция откатывается и уничтожается.
        /// </summary>
        public void RollbackTransaction()
        {
            if (_transactionLevel == 0)
            {
                throw new Exception(PayloadLoader.DecodePayloadText(22170));
            }

            // An inner rollback undoes nothing by itself. The work is discarded only when the
            // outermost level rolls back, and kept if it commits.
            if (_transactionLevel == 1)
            {
                _dbTransaction.Rollback();
                _dbTransaction.Dispose();
                _dbTransaction = null;
            }

            _transactionLevel--;
        }

        public bool DatabaseFileExists()
        {
            return File.Exists(_dbPath);
        }

        private SQLiteCommand CreateCommandText(string queryText, object[] args)
        {
            string argumentName;
            int argumentCounter;

            // One shared command is reused. Each call overwrites its text, parameters and
            // transaction, so an earlier returned command reflects the latest call.
            _dbCommand.Transaction = _dbTransaction;
            _dbCommand.CommandText = queryText;
            _dbCommand.Parameters.Clear();

            if (args == null)
            {
                return _dbCommand;
            }

            for (argumentCounter = 0; argumentCounter < args.GetLength(0); argumentCounter += 1)
            {
                // Names are the prefix plus the argument index, for example prefix0, prefix1.
                // Queries must refer to arguments by position.
                argumentName = PayloadLoader.DecodePayloadText(22226) + argumentCounter.ToString();

                if (args[argumentCounter] != null)
                {
                    _dbCommand.Parameters.AddWithValue(argumentName, args[argumentCounter]);
                }
                else
                {
                    // ADO.NET passes SQL NULL as DBNull.Value, not as a C# null.
                    _dbCommand.Parameters.AddWithValue(argumentName, DBNull.Value);
                }
            }

            return _dbCommand;
        }

        /// <summary>
        /// Выполняет подготовительную команду и возвращает текстом значение первой колонки первой строки.
        /// </summary>
        public string QueryScalarText(string queryText, bool silent)
        {
            SQLiteCommand command;

            Execute(PayloadLoader.DecodePayloadText(22232), null);

            command = CreateCommand();
            command.CommandText = queryText;

            using (command)
            {
                return command.ExecuteScalar().ToString();
            }
        }

        public string QueryScalar(string queryText)
        {
            return QueryScalarText(queryText, false);
        }

        public int QueryInt(string queryText)
        {
            string query = PayloadLoader.DecodePayloadText(22358);
            SQLiteCommand command;
            object[] args = new object[1];
            args[0] = queryText;
            command = CreateCommandText(query, args);
            // SQLite returns integers as long. An empty result gives null and fails to unbox, and
            // values beyond int range wrap.
            return (int)(long)command.ExecuteScalar();
        }

        public int Execute(string queryText, object[] args)
        {
            return CreateCommandText(queryText, args).ExecuteNonQuery();
        }

        /// <summary>
        /// Сбор информации из колонок исходя из запроса.
        /// </summary>
        /// <param name="queryText">Строка запроса.</param>
        /// <param name="args">параметры.</param>
        /// <returns>DataTable: Заполненная таблица.</returns>
        public System.Data.DataTable QueryTableWithParams(string queryText, object[] args)
        {
            System.Data.DataTable dataTable = null;
            SQLiteDataAdapter dataAdapter = null;

            dataTable = new System.Data.DataTable();
            dataAdapter = new SQLiteDataAdapter(CreateCommandText(queryText, args));
            dataAdapter.Fill(dataTable);
            return dataTable;
        }

        /// <summary>
        /// Выполняет запрос без параметров и возвращает результат таблицей.
        /// </summary>
        public System.Data.DataTable QueryTable(string queryText)
        {
            return QueryTableWithParams(queryText, null);
        }

        /// <summary>
        /// Загружает в базу данных файл sql-скрипта в кодировке Windows-1251.
        /// Команды разделяются символом ';', пустые команды пропускаются.
        /// </summary>
        /// <param name="filePath">Путь к файлу со скриптом.</param>
        public void ExecuteScriptFile(string filePath)
        {
            if (!File.Exists(filePath))
            {
                throw new Exception(string.Concat(PayloadLoader.DecodePayloadText(22454), filePath, PayloadLoader.DecodePayloadText(22468)));
            }

            StreamReader streamBase;
            string[] sqlCommands;
            string sqlCommand;

            streamBase = new StreamReader(filePath, System.Text.Encoding.GetEncoding(1251));
            // Every ';' ends a statement, including one inside a string literal or trigger body.
            sqlCommands = streamBase.ReadToEnd().Split(';');
            streamBase.Close();

            // Statements run one by one. If one fails, the rest are skipped, and those already run
            // stay applied unless a transaction is open.
            using (SQLiteCommand dataBaseCommand = CreateCommand())
            {
                for (int index = 0; index < sqlCommands.Length; index += 1)
                {
                    sqlCommand = sqlCommands[index];
                    dataBaseCommand.CommandText = sqlCommand.Trim();

                    // Empty pieces come from a trailing ';' or from whitespace between separators.
                    if (dataBaseCommand.CommandText != string.Empty)
                    {
                        dataBaseCommand.ExecuteNonQuery();
                    }
                }
            }
        }

        /// <summary>
        /// загрузить таблицы
        /// </summary>
        public void RunScript()
        {
            ExecuteScriptFile(_createTableSyntaxPath);
        }
    }
}
