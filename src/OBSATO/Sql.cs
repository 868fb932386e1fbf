/*
 * Static data-access helpers that read connection settings from the file at
 * App.UserSettings.WelvarelCrmPath, build an OLE DB connection string for an Access (MDB), Azure
 * SQL (SQLAZR) or default SQL Server database, and run SQL text against it. ConnectionString
 * caches its result in a static field, and every query helper calls it first.
 * IsValidConnectionString clears that cache to force a fresh read. The public dbType, set while
 * parsing, selects Access or SQL Server syntax in the contact queries. Most helpers catch
 * exceptions, log through App.AddTraceEntryToLogFile and return null, "" or false, so callers must
 * check those sentinels instead of catching.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Windows.Forms;

namespace OutlookAddin2.OBSATO
{
    class Sql
    {
        /// <summary>
        /// Set only by ConnectionString: "MDB", "SQLAZR" or any other upper-cased value, which
        /// falls through to the default SQL Server provider. The contact queries read it before
        /// they connect, so on the very first query it may still be "" and the SQL Server syntax is
        /// used.
        /// </summary>
        public static string dbType = "";

        /// <summary>
        /// Parsed settings; ConnectionString resets only dbType before a re-parse, so a key missing
        /// from a later read keeps its earlier value here.
        /// </summary>
        private static string dbDatasource = "";
        private static string dbCatalog = "";
        private static string dbUserId = "";
        private static string dbPassword = "";
        private static string dbSqlncli = "";
        /// <summary>
        /// Cached result; while non-empty, ConnectionString returns it without touching the file. A
        /// failed build leaves it "", so the next call retries.
        /// </summary>
        private static string dbConnectionString = "";

        /// <summary>
        /// Returns the cached string, or rebuilds it from the settings file; returns "" after
        /// showing a message when the file is missing or an exception occurs.
        /// </summary>
        public static string ConnectionString()
        {
            if (!string.IsNullOrEmpty(dbConnectionString))
            {
                return dbConnectionString;
            } // if

            try
            {
                if (!File.Exists(App.UserSettings.WelvarelCrmPath))
                {
                    MessageBox.Show("Het bestand '" + App.UserSettings.WelvarelCrmPath + "' kan niet worden gevonden.");
                    return "";
                } // if 

                byte[] binaryData = File.ReadAllBytes(App.UserSettings.WelvarelCrmPath);
                // The file bytes go through Encryption.Encrypt, and the returned string is read as
                // newline-separated key=value lines.
                var strData = Encryption.Encrypt(binaryData);

                dbType = "";
                // Each line is matched by the key it starts with (case-insensitive), and the value
                // is the trimmed text after the first '='. The order of tests matters because the
                // first matching prefix wins. Reading stops at a later "[database" header once a
                // type has been seen, so only the first database section that has a type line is
                // used.
                var keyValues = strData.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string keyValue in keyValues)
                {
                    if (keyValue.IndexOf("type", StringComparison.CurrentCultureIgnoreCase) == 0) dbType = keyValue.Substring(keyValue.IndexOf("=") + 1).Trim().ToUpper();
                    else if (keyValue.IndexOf("datasource", StringComparison.CurrentCultureIgnoreCase) == 0) dbDatasource = keyValue.Substring(keyValue.IndexOf("=") + 1).Trim();
                    else if (keyValue.IndexOf("catalog", StringComparison.CurrentCultureIgnoreCase) == 0) dbCatalog = keyValue.Substring(keyValue.IndexOf("=") + 1).Trim();
                    else if (keyValue.IndexOf("userid", StringComparison.CurrentCultureIgnoreCase) == 0) dbUserId = keyValue.Substring(keyValue.IndexOf("=") + 1).Trim();
                    else if (keyValue.IndexOf("password", StringComparison.CurrentCultureIgnoreCase) == 0) dbPassword = keyValue.Substring(keyValue.IndexOf("=") + 1).Trim();
                    else if (keyValue.IndexOf("sqlncli", StringComparison.CurrentCultureIgnoreCase) == 0) dbSqlncli = keyValue.Substring(keyValue.IndexOf("=") + 1).Trim();
                    else if (keyValue.IndexOf("[database", StringComparison.CurrentCultureIgnoreCase) == 0 && !string.IsNullOrEmpty(dbType)) break;
                }

                if (dbType == "MDB")
                {
                    // Access file path is datasource and catalog joined with a backslash, e.g.
                    // datasource "C:\data" and catalog "crm.mdb" give "Data
                    // Source=C:\data\crm.mdb".
                    dbConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + dbDatasource + "\\" + dbCatalog;
                    return dbConnectionString;
                }

                if (dbType == "SQLAZR")
                {
                    // The sqlncli value is appended to the provider name as-is, and datasource is
                    // only the server name; the Azure host suffix and "tcp:" are added here.
                    dbConnectionString = "Provider=SQLNCLI" + dbSqlncli + ";Password=" + dbPassword + ";User ID=" + dbUserId + ";Initial Catalog=" + dbCatalog + ";Data Source=tcp:" + dbDatasource + ".database.windows.net;";
                    return dbConnectionString;
                }

                // Any type other than MDB or SQLAZR, including an empty one, gets the sqloledb
                // provider.
                dbConnectionString = "Provider=sqloledb;Server=" + dbDatasource + ";Database=" + dbCatalog + ";User Id=" + dbUserId + ";Password=" + dbPassword + ";Persist Security Info=True;";
                return dbConnectionString;
            }

            catch (Exception xc)
            {
                App.AddTraceEntryToLogFile("ConnectionString:" + xc.Message, true);
                MessageBox.Show(xc.Message + "\r\n", xc.StackTrace);
                return "";
            } // try .. catch

        } // ConnectionString

        /// <summary>
        /// Clearing the cache first makes ConnectionString re-read the settings file. True only if
        /// the connection opens and the probe query on documents.emailmessageid runs; any failure
        /// is logged and gives false.
        /// </summary>
        public static bool IsValidConnectionString()
        {
            dbConnectionString = "";

            try
            {
                string connectionString = ConnectionString();
                string sql = "SELECT TOP 1 emailmessageid FROM documents";
                using (OleDbConnection con = new OleDbConnection(connectionString))
                {
                    con.Open();
                    OleDbCommand cmd = new OleDbCommand(sql, con);
                    cmd.ExecuteScalar();

                    return true;
                } // using dbConnection
            }

            catch (Exception xc)
            {
                App.AddTraceEntryToLogFile(xc.Message + "\r\n" + xc.StackTrace, true);
                return false;
            } // try .. catch

        } // Sql.IsValidConnectionString

        /// <summary>
        /// Returns the first column of the first row as a string. Convert.ToString turns a missing
        /// row or DBNull into "", so null means the query failed, not that it found nothing.
        /// </summary>
        public static string RetrieveColumnValue(string sql)
        {
            try
            {
                string connectionString = ConnectionString();

                using (OleDbConnection con = new OleDbConnection(connectionString))
                {
                    con.Open();
                    OleDbCommand cmd = new OleDbCommand(sql, con);
                    return Convert.ToString(cmd.ExecuteScalar());
                } // using dbConnection
            }

            catch (Exception xc)
            {
                App.AddTraceEntryToLogFile(xc.Message + "\r\n" + sql + "\r\n" + xc.StackTrace, true);
                return null;
            } // try .. catch
        } // Sql.RetrieveColumnValue

        /// <summary>
        /// Returns null both when the query fails and when it returns no rows, so a non-null table
        /// always has at least one row. Callers below rely on this.
        /// </summary>
        public static DataTable RetrieveDataTable(string sql)
        {
            try
            {
                string connectionString = Sql.ConnectionString();

                using var con = new OleDbConnection(connectionString);
                var cmd = new OleDbCommand(sql, con) { CommandType = CommandType.Text };
                var dTable = new DataTable();
                con.Open();
                // CloseConnection makes disposing the reader also close the connection.
                using var myReader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
                if (myReader.HasRows)
                {
                    dTable.Load(myReader);
                    return dTable;
                } // if (HasRows)

                return null;
            } // try

            catch (Exception xc)
            {
                App.AddTraceEntryToLogFile(xc.Message + "\r\n" + sql + "\r\n" + xc.StackTrace, true);
                return null;
            } // try .. catch

        } // Sql.RetrieveDataTable

        /// <summary>
        /// The adapter only holds the command; nothing is read back. True only when at least one
        /// row changed, so an UPDATE that matches no rows returns false just like an error.
        /// </summary>
        public static bool Update(string sql)
        {
            try
            {
                string connectionString = Sql.ConnectionString();

                OleDbDataAdapter myAdapter = new OleDbDataAdapter();
                using OleDbConnection con = new OleDbConnection(connectionString);
                con.Open();

                myAdapter.UpdateCommand = con.CreateCommand();
                myAdapter.UpdateCommand.CommandText = sql;
                int rowsAffected = myAdapter.UpdateCommand.ExecuteNonQuery();
                con.Close();
                return rowsAffected > 0;
            } // try 

            catch (Exception xc)
            {
                App.AddTraceEntryToLogFile(xc.Message + "\r\n" + sql + "\r\n" + xc.StackTrace, true);
                return false;
            } // try .. catch

        } // Update

        /// <summary>
        /// Unlike the sibling helpers, errors here are shown in a message box with the SQL rather
        /// than written to the trace log. The connection object is created before the try, so only
        /// opening and executing are caught.
        /// </summary>
        public static bool Insert(string sql)
        {
            string connectionString = Sql.ConnectionString();

            OleDbDataAdapter myAdapter = new OleDbDataAdapter();
            using OleDbConnection con = new OleDbConnection(connectionString);

            try
            {
                con.Open();

                myAdapter.InsertCommand = con.CreateCommand();
                myAdapter.InsertCommand.CommandText = sql;
                int rowsAffected = myAdapter.InsertCommand.ExecuteNonQuery();
                con.Close();
                return rowsAffected > 0;
            } // try 

            catch (Exception xc)
            {
                MessageBox.Show(xc.Message + " (" + sql + ")", xc.StackTrace);
                return false;
            } // try .. catch

        } // Insert

        /// <summary>
        /// Same pattern as Update: false for zero affected rows or for any exception, which is
        /// logged with the SQL.
        /// </summary>
        public static bool Delete(string sql)
        {
            try
            {
                string connectionString = Sql.ConnectionString();
                OleDbDataAdapter myAdapter = new OleDbDataAdapter();
                using OleDbConnection con = new OleDbConnection(connectionString);

                con.Open();
                myAdapter.DeleteCommand = con.CreateCommand();
                myAdapter.DeleteCommand.CommandText = sql;
                int rowsAffected = myAdapter.DeleteCommand.ExecuteNonQuery();
                con.Close();
                return rowsAffected > 0;
            } // try

            catch (Exception xc)
            {
                App.AddTraceEntryToLogFile(xc.Message + "\r\n" + sql + "\r\n" + xc.StackTrace, true);
                return false;
            } // try .. catch

        } // Delete

        /// <summary>
        /// True whenever the statement runs, regardless of the affected row count; false only on an
        /// exception.
        /// </summary>
        public static bool ExecuteNonQuery(string sql)
        {
            try
            {
                string connectionString = Sql.ConnectionString();
                using (var con = new OleDbConnection(connectionString))
                using (var cmd = new OleDbCommand(sql, con))
                {
                    cmd.Connection.Open();
                    cmd.ExecuteNonQuery();
                    cmd.Connection.Close();
                    return true;
                } // using
            } // try

            catch (Exception xc)
            {
                App.AddTraceEntryToLogFile(xc.Message + "\r\n" + sql + "\r\n" + xc.StackTrace, true);
                return false;
            } // try .. catch

        } // Sql.ExecuteNonQuery

        /// <summary>
        /// Reads the counter for keyfieldName, adds one, writes it back in a separate statement and
        /// returns the new value as five base-36 characters. The UPDATE's result is not checked.
        /// </summary>
        public static string NewCrmKey(string keyfieldName)
        {
            try
            {
                // An empty result (no matching row) makes Convert.ToInt32 throw, so the method
                // ends in the catch and returns "".
                int counter = Convert.ToInt32(RetrieveColumnValue("SELECT [counter] FROM crmPrimaryId WHERE [fieldname] = '" + EscapeSqlValue(keyfieldName) + "'"));
                counter++;
                Update("UPDATE crmPrimaryId SET [counter] = " + counter + " WHERE [fieldname] = '" + EscapeSqlValue(keyfieldName) + "'");

                var alphabet = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ".ToCharArray();
                var digits = new Stack<char>();
                // Digits are pushed least significant first; Stack.ToArray yields them in pop
                // order, which is most significant first. Example: 36 pushes '0' then '1', giving
                // "10".
                while (counter != 0)
                {
                    digits.Push(alphabet[counter % 36]);
                    counter /= 36;
                } // while (counter != 0)

                // Left-pads with zeros and keeps the last five characters, e.g. "00000"+"10"
                // becomes "00010"; values of 36^5 or more lose their leading digits.
                var value = "00000" + new string(digits.ToArray());
                return value.Substring(value.Length - 5);
            } // try

            catch (Exception xc)
            {
                App.AddTraceEntryToLogFile(xc.Message + "\r\n" + keyfieldName + "\r\n" + xc.StackTrace, true);
                return "";
            } // try .. catch

        } // Sql.NewCrmKey

        /// <summary>
        /// Finds contacts whose emailaddress1, 2 or 3 equals the address. Returns their ids
        /// comma-joined, e.g. rows 12 and 15 give "12,15", or "" when none match or on error.
        /// fullName is overwritten for each row, so the last row wins, and it is left untouched
        /// when nothing matches.
        /// </summary>
        public static string RetrieveContactIdFromEmailAddress(string emailAddress, ref string fullName)
        {
            string contactId = "";

            try
            {
                string escapedEmailAddress = EscapeSqlValue(emailAddress);
                string sqlContact = "SELECT contactid, ISNULL(firstname, '') AS firstname, ISNULL(initials, '') AS initials, ISNULL(nameprefix, '') AS nameprefix, ISNULL(lastname, '') AS lastname, ISNULL(contactname, '') AS contactname ";
                // Access's ISNULL takes one argument and returns a boolean, so the MDB form wraps
                // it in IIF to get the same empty-string defaults.
                if (dbType == "MDB") sqlContact = "SELECT contactid, IIF(ISNULL(firstname),'',firstname) AS firstname, IIF(ISNULL(initials), '', initials) AS initials, IIF(ISNULL(nameprefix), '', nameprefix) AS nameprefix, IIF(ISNULL(lastname), '', lastname) AS lastname, IIF(ISNULL(contactname), '', contactname) AS contactname ";
                sqlContact += " FROM contacts WHERE emailaddress1 = '" + escapedEmailAddress + "' OR emailaddress2 = '" + escapedEmailAddress + "' OR emailaddress3 = '" + escapedEmailAddress + "'";

                DataTable dt = RetrieveDataTable(sqlContact);
                if (dt != null)
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        if (!string.IsNullOrEmpty(row["firstname"].ToString()))
                        {
                            // Name is first name, then prefix and last name trimmed together, e.g.
                            // "F" + " " + ("P" + " " + "L") gives "F P L"; with no prefix, "F" + "
                            // " + (" L").Trim() gives "F L".
                            fullName = row["firstname"].ToString() + " " + (row["nameprefix"].ToString() + " " + row["lastname"].ToString()).Trim();
                        }
                        else if (!string.IsNullOrEmpty(row["initials"].ToString()))
                        {
                            fullName = row["initials"].ToString() + " " + (row["nameprefix"].ToString() + " " + row["lastname"].ToString()).Trim();
                        }
                        else
                        {
                            fullName = (row["nameprefix"].ToString() + " " + row["lastname"].ToString()).Trim();
                        } // if .. else
                        // When no name part is present, contactname is the fallback.
                        if (string.IsNullOrEmpty(fullName))
                        {
                            fullName = row["contactname"].ToString().Trim();
                        }
                        contactId += "," + row["contactid"];
                    } // foreach
                    // Safe because a non-null table from RetrieveDataTable has at least one row,
                    // so the string starts with a comma.
                    contactId = contactId.Substring(1); // remove first ','
                } // if (dt != null ..
            } // try

            catch (Exception xc)
            {
                App.AddTraceEntryToLogFile(xc.Message + "\r\n" + emailAddress + "\r\n" + xc.StackTrace, true);
            } // try .. catch

            return contactId;
        } // Sql.RetrieveContactIdFromEmailAddress

        /// <summary>
        /// Same name-building rules as RetrieveContactIdFromEmailAddress, but only the first row is
        /// used. Returns "" when no contact matches or on error.
        /// </summary>
        public static string RetrieveFullNameFromContactId(string contactId)
        {
            string fullName = "";

            try
            {
                var sqlContact = "SELECT ISNULL(firstname, '') AS firstname, ISNULL(initials, '') AS initials, ISNULL(nameprefix, '') AS nameprefix, ISNULL(lastname, '') AS lastname, ISNULL(contactname, '') AS contactname ";
                if (dbType == "MDB") sqlContact = "SELECT IIF(ISNULL(firstname), '', firstname) AS firstname, IIF(ISNULL(initials), '', initials) AS initials, IIF(ISNULL(nameprefix), '', nameprefix) AS nameprefix, IIF(ISNULL(lastname), '', lastname) AS lastname, IIF(ISNULL(contactname), '', contactname) AS contactname ";
                sqlContact += "  FROM contacts WHERE contactid = '" + EscapeSqlValue(contactId) + "'";

                var dt = RetrieveDataTable(sqlContact);
                if (dt != null)
                {
                    if (!string.IsNullOrEmpty(dt.Rows[0]["firstname"].ToString()))
                    {
                        fullName = dt.Rows[0]["firstname"].ToString() + " " + (dt.Rows[0]["nameprefix"].ToString() + " " + dt.Rows[0]["lastname"].ToString()).Trim();
                    }
                    else if (!string.IsNullOrEmpty(dt.Rows[0]["initials"].ToString()))
                    {
                        fullName = dt.Rows[0]["initials"].ToString() + " " + (dt.Rows[0]["nameprefix"].ToString() + " " + dt.Rows[0]["lastname"].ToString()).Trim();
                    }
                    else
                    {
                        fullName = (dt.Rows[0]["nameprefix"].ToString() + " " + dt.Rows[0]["lastname"].ToString()).Trim();
                    } // if .. else

                    if (string.IsNullOrEmpty(fullName)) fullName = dt.Rows[0]["contactname"].ToString().Trim();
                } // if (dt != null ..
            } // try

            catch (Exception xc)
            {
                App.AddTraceEntryToLogFile(xc.Message + "\r\n" + contactId + "\r\n" + xc.StackTrace, true);
            } // try .. catch

            return fullName;
        } // Sql.RetrieveFullNameFromcontactId

        /// <summary>
        /// Looks the caption up in crmLocalization. A caption with a '.' after its first character
        /// is instead looked up as a tablefieldname in crmEntityAttributes; both queries run and
        /// the second result replaces the first.
        /// </summary>
        public static string Translate(string caption)
        {
            try
            {
                string translatedValue = RetrieveColumnValue("SELECT [localcaption] FROM crmLocalization WHERE [captionid] = '" + EscapeSqlValue(caption) + "'");
                if (caption.IndexOf(".") > 0) translatedValue = RetrieveColumnValue("SELECT [label] FROM crmEntityAttributes WHERE [tablefieldname] = '" + EscapeSqlValue(caption) + "'");

                // A failed query returns null from RetrieveColumnValue, which becomes "" here, so
                // the catch below runs only on errors thrown in this method, such as a null
                // caption.
                translatedValue = translatedValue == null ? "" : translatedValue;
                // Keeps the text before the first '|', e.g. "A|B" gives "A"; a '|' at position 0
                // is left in place because IndexOf must be greater than 0.
                if (translatedValue.IndexOf("|") > 0)
                {
                    translatedValue = translatedValue.Substring(0, translatedValue.IndexOf("|"));
                } // if

                return translatedValue;
            } // try

            catch (Exception xc)
            {
                App.AddTraceEntryToLogFile(xc.Message + "\r\n" + caption + "\r\n" + xc.StackTrace, true);
                return caption; // if translation table entry is missing, just return the provided caption
            } // try .. catch

        } // Translate

        /// <summary>
        /// Reads and increments the crmPrimaryId row for fieldName inside one transaction, then
        /// formats the new counter. On any error, including no matching row (Rows[0] throws), the
        /// transaction is disposed without Commit and so rolled back, xc receives the exception and
        /// null is returned.
        /// </summary>
        public static string GetNewPrimaryKey(string fieldName, out Exception xc, bool logOnError = true)
        {
            try
            {
                string connectionString = ConnectionString();
                string sql = "SELECT fieldname, counter, base, prefix, suffix, length FROM crmPrimaryId WHERE fieldname = '" + EscapeSqlValue(fieldName) + "'";
                int baseEncoding;
                int length;
                string prefix;
                string suffix;
                long counter = 0;

                using (OleDbConnection con = new OleDbConnection(connectionString))
                {
                    con.Open();
                    using (OleDbTransaction tran = con.BeginTransaction())
                    {
                        OleDbDataAdapter dataAdapter = new OleDbDataAdapter(sql, con);
                        dataAdapter.SelectCommand.Transaction = tran;
                        // The command builder generates the UPDATE that dataAdapter.Update uses,
                        // quoting identifiers with square brackets.
                        OleDbCommandBuilder cb = new OleDbCommandBuilder(dataAdapter);
                        cb.QuotePrefix = "[";
                        cb.QuoteSuffix = "]";
                        DataTable dt = new DataTable();
                        dataAdapter.Fill(dt);

                        baseEncoding = Convert.ToInt32(dt.Rows[0]["base"].ToString());
                        length = Convert.ToInt32(dt.Rows[0]["length"].ToString());
                        prefix = dt.Rows[0]["prefix"].ToString().Trim();
                        suffix = dt.Rows[0]["suffix"].ToString().Trim();
                        counter = Convert.ToInt64(dt.Rows[0]["counter"].ToString());
                        counter++;
                        dt.Rows[0]["counter"] = counter;
                        // Writes the incremented counter back through the generated command before
                        // the commit, within the same transaction as the read.
                        dataAdapter.Update(dt);

                        tran.Commit();
                    } // using tran
                } // using con

                xc = null;
                // For base 10, length is the full key width including prefix and suffix. Example:
                // length 8, prefix "AB", no suffix, counter 42 gives 6 digits "000042" and the key
                // "AB000042".
                if (baseEncoding == 10)
                {
                    length = length - prefix.Length - suffix.Length;
                    string value = new string('0', length) + counter.ToString();
                    return prefix + value.Substring(value.Length - length) + suffix;
                } // if

                // For any other base, prefix, suffix and length are ignored and the key is always
                // five base-36 characters.
                return NumberToBase36(counter);
            } // try

            catch (Exception xc1)
            {
                App.AddTraceEntryToLogFile(xc1.Message + "\r\n" + fieldName + "\r\n" + xc1.StackTrace, true);
                xc = xc1;
                return null;
            } // try .. catch

        } // GetNewPrimaryKey

        /// <summary>
        /// Same five-character base-36 encoding as NewCrmKey, but for long values. Negative input
        /// gives null and 0 gives "00000". Example: 1295 = 35*36+35 gives "ZZ", padded to "000ZZ".
        /// </summary>
        private static string NumberToBase36(long input)
        {
            try
            {
                if (input < 0)
                {
                    return null;
                }

                var alphabet = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ".ToCharArray();
                var digits = new Stack<char>();

                while (input != 0)
                {
                    digits.Push(alphabet[input % 36]);
                    input /= 36;
                }

                var value = "00000" + new string(digits.ToArray());
                return value.Substring(value.Length - 5);
            } // try
            catch (Exception xc1)
            {
                App.AddTraceEntryToLogFile(xc1.Message + "\r\n" + input + "\r\n" + xc1.StackTrace, true);
                return null;
            } // try .. catch

        } // NumberToBase36

        /// <summary>
        /// Doubles single quotes so a value can sit inside a '...' SQL literal, e.g. it's becomes
        /// it''s. Null passes through as null.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        } // EscapeSqlValue

        /// <summary>
        /// Probes by selecting the column from the table; any exception, whether from a missing
        /// column, a missing table or a failed connection, yields false. Both names are inserted
        /// into the SQL unescaped.
        /// </summary>
        public static bool TableColumnExists(string tableName, string columnName)
        {
            try
            {
                string connectionString = ConnectionString();
                string sql = "SELECT TOP(1) " + columnName + " FROM " + tableName;
                using (OleDbConnection conn = new OleDbConnection(connectionString))
                {
                    conn.Open();
                    OleDbCommand cmd = new OleDbCommand(sql, conn);
                    cmd.ExecuteScalar();
                    return true;
                } // using dbConnection
            } // try

            catch
            { }

            return false;
        } // Sql.TableColumnExists

    } // class Sql

} // namespace 
