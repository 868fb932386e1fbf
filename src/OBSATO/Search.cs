/*
 * Builds the SQL for searching CRM records and reads a record reference out of mail subjects. Sql
 * returns a fixed contact query or a stored query from crmLookup. InsertSearchCriteria then adds
 * LIKE conditions on the text columns of such a query and records its first column alias in
 * App.ActiveEntityKey. EmailSubject strips reply and forward markers, and EmailEntityType matches
 * a subject against the identifier patterns in Settings to find the entity index and its search
 * text.
 */
using System;
using System.Text.RegularExpressions;

namespace OutlookAddin2.OBSATO
{
    class Search
    {
        /// <summary>
        /// Doubles single quotes for use inside a quoted SQL literal; unlike the Mail version, null
        /// stays null.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// For "contact", the search text is built into the query itself. For any other entity, the
        /// stored query text from crmLookup is returned without a filter, and InsertSearchCriteria
        /// can add one.
        /// </summary>
        public static string Sql(string searchText, string entityName)
        {
            string sql = string.Empty;
            switch (entityName)
            {
                case "contact":
                    searchText = EscapeSql(searchText);
                    sql = "SELECT Contacts.ContactId AS [Contact ID], Contacts.ContactName AS [Contactpersoon], ISNULL(Accounts.Name, Contacts.CompanyName) AS [Bedrijfsnaam], Contacts.EmailAddress1 AS [E-mail], Contacts.EmailAddress2 AS [E-mail 2], Contacts.emailaddress3 AS [E-mail 3] ";
                    // The MDB form replaces ISNULL(a, b) with IIF(ISNULL(a), b, a). That gives the
                    // same fallback from account name to company name in Access SQL, where ISNULL
                    // takes only one argument.
                    if (OBSATO.Sql.dbType == "MDB")
                    {
                        sql = "SELECT Contacts.ContactId AS [Contact ID], Contacts.ContactName AS [Contactpersoon], IIF(ISNULL(Accounts.Name), Contacts.CompanyName, Accounts.Name) AS [Bedrijfsnaam], Contacts.EmailAddress1 AS [E-mail], Contacts.EmailAddress2 AS [E-mail 2], Contacts.emailaddress3 AS [E-mail 3] ";
                    }

                    // The text may appear anywhere in any of the three email addresses, the
                    // contact name, the account name or the company name.
                    sql = sql + " FROM Contacts LEFT OUTER JOIN Accounts ON Contacts.AccountId = Accounts.AccountId " +
                                " WHERE (Contacts.EmailAddress1 LIKE '%" + searchText + "%' OR Contacts.EmailAddress2 LIKE '%" + searchText + "%' OR Contacts.EmailAddress3 LIKE '%" + searchText + "%' " +
                                       "       OR Contacts.ContactName LIKE '%" + searchText + "%' OR Accounts.Name LIKE '%" + searchText + "%' OR Contacts.CompanyName LIKE '%" + searchText + "%')";
                    break;
                default:
                    sql = OBSATO.Sql.RetrieveColumnValue("SELECT recordsource FROM crmLookup WHERE lookupid = '" + EscapeSql(entityName) + "'");
                    break;
            }
            return sql;
        }

        /// <summary>
        /// Reads the display label from the same crmLookup row whose recordsource Sql uses.
        /// </summary>
        public static string Label(string entityName)
        {
            return OBSATO.Sql.RetrieveColumnValue("SELECT label FROM crmLookup WHERE lookupid = '" + EscapeSql(entityName) + "'");
        }

        /// <summary>
        /// Adds a filter that matches searchText anywhere in the query's text columns. It first
        /// runs the query unfiltered to learn each column's type, then walks the select list. That
        /// list must write every column as "expression AS [alias]" in result order, separated by
        /// commas that appear nowhere else. The result gets " AND (...)" when sql already has a
        /// WHERE, and " WHERE (...)" otherwise; a query that returns no table gets "1=0".
        /// </summary>
        public static string InsertSearchCriteria(string sql, string searchText)
        {
            string criteria = "";
            if (!(searchText.IndexOf("'") < 0)) searchText = searchText.Replace("'", "''");

            System.Data.DataTable dt = OBSATO.Sql.RetrieveDataTable(sql);
            if (dt != null)
            {
                string shortsql = sql.Substring(0, sql.IndexOf(" FROM ", StringComparison.CurrentCultureIgnoreCase));
                // Strips "SELECT DISTINCT" (15 characters) or "SELECT" (6), so shortsql starts at
                // the first column.
                if (shortsql.Substring(0, 15) == "SELECT DISTINCT") shortsql = shortsql.Substring(15).Trim(); else shortsql = shortsql.Substring(6).Trim();
                int columnIndex = 0;
                int p = 0;
                int p2 = shortsql.IndexOf("AS [", p);
                // Example: "SELECT c.Id AS [ID], c.Name AS [Name] FROM c" gives shortsql "c.Id AS
                // [ID], c.Name AS [Name]". The first pass takes "c.Id", adds nothing if that
                // column is numeric, and sets App.ActiveEntityKey to "ID". The second pass takes
                // "c.Name" and adds its LIKE; no comma follows, so the loop ends with criteria
                // "c.Name LIKE '%text%'".
                while (p2 > 0)
                {
                    string cName = shortsql.Substring(p, p2 - p).Trim();
                    // columnIndex counts select items, so it lines up with dt.Columns only when
                    // each item yields exactly one result column.
                    if (dt.Columns[columnIndex].DataType == Type.GetType("System.Char") ||
                        dt.Columns[columnIndex].DataType == Type.GetType("System.String"))
                    {
                        criteria = criteria + " OR " + cName + " LIKE '%" + searchText + "%'";
                    }
                    p = shortsql.IndexOf("]", p2);
                    if (columnIndex == 0)
                    {
                        string entityKey = shortsql.Substring(p2 + 4, p - p2 - 4);
                        App.ActiveEntityKey = entityKey;
                    }
                    p = shortsql.IndexOf(",", p) + 1;
                    if (!(p > 0)) { break; }
                    p2 = shortsql.IndexOf("AS [", p);
                    columnIndex++;
                }
                // Removes the leading " OR ". If no column is text, nothing can match: "1=0".
                criteria = criteria.Length > 0 ? criteria.Substring(4) : "1=0";
            }
            else
            {
                criteria = "1=0";
            }

            if (sql.IndexOf(" WHERE ", StringComparison.CurrentCultureIgnoreCase) > 0)
                sql = sql + " AND (" + criteria + ")";
            else
                sql = sql + " WHERE (" + criteria + ")";
            return sql;
        }

        /// <summary>
        /// The exact prefixes "RE: ", "Re: ", "FW: " and "Fwd: " are removed wherever they occur.
        /// Then, ignoring case, the text after the last remaining "RE:" is kept, or else the text
        /// after the last "FW:" or "Fwd:". So "Re:Offer", which has no space after the colon,
        /// becomes "Offer". Null is treated as empty.
        /// </summary>
        public static string EmailSubject(string subject)
        {
            subject = subject ?? "";
            subject = subject.Replace("RE: ", "").
                              Replace("Re: ", "").
                              Replace("FW: ", "").
                              Replace("Fwd: ", "");
            // Short subjects get four spaces appended, and every branch below trims, so the spaces
            // never reach the result.
            if (subject.Length < 4)
            {
                subject = subject + "    ";
            }
            if (subject.LastIndexOf("RE:", StringComparison.CurrentCultureIgnoreCase) >= 0)
                subject = subject.Substring(subject.LastIndexOf("RE:", StringComparison.CurrentCultureIgnoreCase) + 3).Trim();
            else if (subject.LastIndexOf("FW:", StringComparison.CurrentCultureIgnoreCase) >= 0)
                subject = subject.Substring(subject.LastIndexOf("FW:", StringComparison.CurrentCultureIgnoreCase) + 3).Trim();
            else if (subject.LastIndexOf("Fwd:", StringComparison.CurrentCultureIgnoreCase) >= 0)
                subject = subject.Substring(subject.LastIndexOf("Fwd:", StringComparison.CurrentCultureIgnoreCase) + 4).Trim();
            else
                subject = subject.Trim();
            return subject;
        }

        /// <summary>
        /// Finds the first settings entry, from index 1 on, whose email pattern matches the
        /// subject. It returns that index with searchText set to the text matched by the entity
        /// pattern at the same position in EntityIdentifier. When nothing matches, it returns -1
        /// and searchText stays the whole subject.
        /// </summary>
        public static int EmailEntityType(Settings settings, string emailSubject, ref string searchText)
        {
            searchText = emailSubject;
            for (int i = 1; i < settings.EmailIdentifier.Count; i++)
            {
                if (!String.IsNullOrEmpty(settings.EmailIdentifier[i]))
                {
                    // An entry holds alternative patterns separated by " OR ". Alternative i2 of
                    // EntityIdentifier[i] belongs to alternative i2 of EmailIdentifier[i], so the
                    // entity entry needs an alternative at every position that can match. The
                    // patterns are case-sensitive regular expressions.
                    string[] arrEmailIdentifier = settings.EmailIdentifier[i].Split(new[] { " OR " }, StringSplitOptions.None);
                    for (int i2 = 0; i2 < arrEmailIdentifier.Length; i2++)
                    {
                        Regex regEmailIdentifier = new Regex(arrEmailIdentifier[i2].Trim());
                        Match regEmailIdentifierMatch = regEmailIdentifier.Match(emailSubject);
                        // Example: the email entry "Incident \d+ OR Call \d+", the entity entry
                        // "\d+ OR \d+" and the subject "Call 123" fail on the first alternative
                        // and match on the second, giving i and searchText "123". When an email
                        // pattern matches but its entity pattern fails, the search moves on to the
                        // next alternative.
                        if (regEmailIdentifierMatch.Success)
                        {
                            string[] arrEntityIdentifier = settings.EntityIdentifier[i].Split(new[] { " OR " }, StringSplitOptions.None);
                            regEmailIdentifier = new Regex(arrEntityIdentifier[i2].Trim());
                            regEmailIdentifierMatch = regEmailIdentifier.Match(emailSubject);
                            if (regEmailIdentifierMatch.Success)
                            {
                                searchText = regEmailIdentifierMatch.Value;
                                return i;
                            }
                        }
                    }
                }
            }
            return -1;
        }
    }
}
