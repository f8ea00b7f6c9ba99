/*
 * Implements a single shared access point to the application's settings file, SQLite database and
 * object factory. Initialize must run first: it loads the settings file from the application
 * directory, opens the database at the location those settings give, picks a StandardFactory or
 * LegacyFactory from a settings value, and records the result of a file signature check. The
 * remaining methods read and write page rows through that database, with parameterized queries
 * and, for multi-statement changes, explicit transactions. Shutdown writes the settings back and
 * closes the connection.
 */
using System;
using System.IO;
using System.Data;
using App.Data;
using App.Ini;
using App.Text;
using Checks;
using DeviceTools;
using Factories;
using Legacy;
using Resources2;
using Standard;

namespace App.Storage
{
    public sealed partial class PageStore
    {
        //variable pour la mise en place de singleton
        private static readonly PageStore instance = new PageStore();
        //attributs singleton
        private SqliteDatabase database;
        /// <summary>
        /// Created and loaded in Initialize and saved in Shutdown, so every getter and query before
        /// Initialize sees null.
        /// </summary>
        private IniFile iniFile;
        private AppFactory factory;
        /// <summary>
        /// Result of the signature check in Initialize; UpdatePage reads it to decide whether new
        /// rows are limited.
        /// </summary>
        private bool isVerified;
        //__________________________________________________________________________________________________
        //                           déclaration
        //__________________________________________________________________________________________________
        private PageStore()
        {
        }
        /// <summary>
        /// Builds all shared state in order: the settings must be loaded before the database,
        /// because the database folder is read from them, with the application directory as the
        /// default when the key is absent.
        /// </summary>
        public void Initialize()
        {
            // initialise l'accès aux données
            string myAdrDtb = DeviceHelper.GetAppDirectory();
            iniFile = new IniFile(Path.Combine(myAdrDtb, EncodedStrings.BaseFileName + PayloadLoader.DecodePayloadText(938)));
            iniFile.Load();
            database = new SqliteDatabase(iniFile.GetValueOrDefault(PayloadLoader.DecodePayloadText(950), PayloadLoader.DecodePayloadText(966), myAdrDtb), EncodedStrings.BaseFileName);
            database.Initialize();
            string myType = iniFile.GetValueOrDefault(PayloadLoader.DecodePayloadText(982), PayloadLoader.DecodePayloadText(998), PayloadLoader.DecodePayloadText(1024));
            // Any value other than the single compared one, including the default returned for a
            // missing key, selects StandardFactory.
            if (myType != PayloadLoader.DecodePayloadText(1046))
            {
                factory = new StandardFactory();
            }
            else
            {
                factory = new LegacyFactory();
            }
            isVerified = SignatureVerifier.VerifyFileSignature();
        }
        /// <summary>
        /// Persists settings before closing the database; calling it before Initialize fails on the
        /// null fields.
        /// </summary>
        public void Shutdown()
        {
            iniFile.Save();
            database.CloseConnection();
        }
        //__________________________________________________________________________________________________
        //                         ATTRIBUTS
        //__________________________________________________________________________________________________
        //-------------------------------GETTER----------------------------------------------
        public SqliteDatabase Database()
        {
            return database;
        }
        public IniFile Settings()
        {
            return iniFile;
        }
        public AppFactory Factory()
        {
            return factory;
        }
        //__________________________________________________________________________________________________
        //                        COMMUNES
        //__________________________________________________________________________________________________
        public object LookupValue(string tableName, string keyName, object keyValue, string fieldName)
        {
            //selecteur d'une valeur
            System.Data.DataTable result = database.QueryTableWithParams(
                            string.Format(PayloadLoader.DecodePayloadText(1056),
                                fieldName, tableName, keyName),
                            new object[] {keyValue});
            // A lookup with no matching row returns null rather than throwing; callers such as
            // IsEnabled treat null as "not found".
            if (result.Rows.Count <= 0)
            {
                return null;
            }
            else
            {
                // Only the first row is used, so a key that matches several rows silently yields
                // the first one the query returns.
                return result.Rows[0][PayloadLoader.DecodePayloadText(1140)];
            }
        }
        /// <summary>
        /// Runs a script file from the application directory against the database, and does nothing
        /// when that file does not exist.
        /// </summary>
        public void ImportFile()
        {
            string scriptPath = Path.Combine(DeviceHelper.GetAppDirectory(), PayloadLoader.DecodePayloadText(1150));
            if (File.Exists(scriptPath))
            {
                database.ExecuteScriptFile(scriptPath);
            }
        }
        /// <summary>
        /// The instance is built once when the type is initialized, so every caller shares the same
        /// database, settings and factory.
        /// </summary>
        public static PageStore Instance()
        {
            return instance;
        }
        public bool MatchesFolder(string folder)
        {
            // Compares the stored settings value to the folder with ordinal string equality; a
            // missing value never matches a non-null folder.
            return iniFile.GetValue(PayloadLoader.DecodePayloadText(1178), PayloadLoader.DecodePayloadText(1194)) == folder;
        }
        //__________________________________________________________________________________________________
        //                        INVENTAIRE
        //__________________________________________________________________________________________________
        //-------------------------------Requetes----------------------------------------------
        public DataTable ReadPages()
        {
            //Charger les valeurs
            return database.QueryTable(PayloadLoader.DecodePayloadText(1214));
        }
        //-------------------------------INSERTION----------------------------------------------
        public int InsertPage(string name, bool flag)
        {
            // Duplicate names are rejected with an exception before any insert, so the insert
            // below is reached only for a name PageExists did not find.
            if (PageExists(name))
            {
                throw new System.Exception(string.Format(PayloadLoader.DecodePayloadText(1306), name));
            }
            //insérer une collection
            database.Execute(PayloadLoader.DecodePayloadText(1382),
                        new object[] {name, flag});
            // The returned integer comes from a second, separate query run after the insert.
            return database.QueryInt(PayloadLoader.DecodePayloadText(1494));
        }
        public bool PageExists(string name)
        {
            //Vérifier si une collection existe
            return database.QueryTableWithParams(PayloadLoader.DecodePayloadText(1516),
                        new object[] {name}).Rows.Count > 0;
        }
        public void DeletePage(string name)
        {
            // Both deletions run in one transaction, so either both statements take effect or, on
            // any exception, neither does and the exception is rethrown unchanged.
            database.BeginTransaction();
            try
            {
                database.Execute(PayloadLoader.DecodePayloadText(1598), new object[] {name});
                database.Execute(PayloadLoader.DecodePayloadText(1674), new object[] {name});
                database.CommitTransaction();
            }
            catch
            {
                database.RollbackTransaction();
                throw;
            }
        }
        public void UpdatePage(string name, string description, double quantity)
        {
            // A zero quantity is a no-op, so neither an update nor an insert happens; for example,
            // quantity 0 with any description returns here.
            if (quantity == 0)
            {
                return;
                //nbr à ajouter null, on return
            }
            // A description made only of spaces, such as "   ", trims to length 0 and is ignored
            // like an empty one.
            if (description.Trim().Length == 0)
            {
                return;
            }
            //vérifier l'existance préalable de l'élement
            System.Data.DataTable rows = database.QueryTableWithParams(PayloadLoader.DecodePayloadText(1746), new object[] {name, description});
            // When a row with this name and description already exists, it is changed with two
            // statements and no new row is added; these two statements are not wrapped in a
            // transaction.
            if (rows.Rows.Count > 0)
            {
                database.Execute(PayloadLoader.DecodePayloadText(1860),
                                new object[] {quantity, name, description});
                database.Execute(PayloadLoader.DecodePayloadText(2040),
                                new object[] {name, description});
                return;
            }
            // When the signature check failed, a new row is added only while the numeric field
            // read from the first row of a per-name query is below 10; for example, a value of 10
            // or more returns without inserting.
            if (!isVerified)
            {
                rows = database.QueryTableWithParams(PayloadLoader.DecodePayloadText(2244), new object[] {name});
                if (System.Data.DataRowExtensions.Field<long>(rows.Rows[0], PayloadLoader.DecodePayloadText(2352)) >= 10L)
                {
                    return;
                }
            }
            database.Execute(PayloadLoader.DecodePayloadText(2362), new object[] {name, description, quantity});
        }
        public bool IsEnabled(string key)
        {
            // Goes through the shared instance's LookupValue; a missing key yields false,
            // otherwise the stored value is cast to bool.
            object value = Instance().LookupValue(PayloadLoader.DecodePayloadText(2494), PayloadLoader.DecodePayloadText(2516), key, PayloadLoader.DecodePayloadText(2524));
            if (value == null)
            {
                return false;
                //non trouvé
            }
            else
            {
                return (bool)value;
            }
        }
        public void ResetAll()
        {
            // Runs one statement with no parameters.
            database.Execute(PayloadLoader.DecodePayloadText(2548), null);
        }
        //-------------------------------ONGLET INVENTAIRE----------------------------------------------
        public DataTable ReadAllPages()
        {
            return database.QueryTable(PayloadLoader.DecodePayloadText(2590));
        }
        public void SaveRows(DataTable table)
        {
            //insère à la base de données chaque ligne de la table
            database.BeginTransaction();
            try
            {
                // Every row is written inside one transaction, so a failure on any row rolls back
                // the rows already written in this call and rethrows.
                for (int i = 0; i < table.Rows.Count; i++)
                {
                    DataRow row = table.Rows[i];
                    database.Execute(PayloadLoader.DecodePayloadText(2670),
                                        new object[] {
                                        row[PayloadLoader.DecodePayloadText(2806)],
                                        row[PayloadLoader.DecodePayloadText(2820)],
                                        row[PayloadLoader.DecodePayloadText(2836)],
                                        row[PayloadLoader.DecodePayloadText(2848)]});
                }
                database.CommitTransaction();
            }
            catch
            {
                database.RollbackTransaction();
                throw;
            }
        }
        public DataTable SearchPages(string name, string description)
        {
            string filter = "";
            // The filter is applied only when both arguments are non-empty; for example, ("A", "")
            // adds no filter and returns the unfiltered query. Single quotes are replaced by
            // spaces, so "O'Neil" is matched as "O Neil".
            if (name != "" && description != "")
            {
                filter = string.Format(PayloadLoader.DecodePayloadText(2856), (name ?? "").Replace('\'', ' '), description.Replace('\'', ' '));
            }
            // The query text is the fixed prefix, then the optional filter, then the fixed suffix.
            return database.QueryTable(PayloadLoader.DecodePayloadText(2904) + filter + PayloadLoader.DecodePayloadText(2948));
        }
        public DataTable ReadSummaries()
        {
            return database.QueryTable(PayloadLoader.DecodePayloadText(2980));
        }
        public void UpdateEntry(string key, string value)
        {
            // Parameters are passed as value first and key second, matching the order of
            // placeholders the statement expects.
            database.Execute(PayloadLoader.DecodePayloadText(3088),
                new object[] {value, key});
        }
    }
}
