/*
 * Stores a recipients cache in SQLite and encrypts most column values with AES, so that only the
 * id, flag, category, source-type and time columns stay readable. WzRecipientsCacheEncrypt and
 * WzRecipientsCacheDecrypt turn a string, int or bool into a tagged ciphertext and back.
 * AddWhereCondition and AddParameter pass every value through the encryptor before binding it. The
 * key and IV come from the same password and salt on every call, so equal plaintexts give equal
 * ciphertexts, and that lets the lookup helpers match encrypted columns with plain equality.
 * GetSourceId and GetPersonId find or insert the rows whose ids SaveRecipient needs, and the other
 * helpers delete rows, update use times, group recipients and build the schema.
 */
using System;
using System.Collections.Generic;

internal partial class WzRecipientsCacheDB {
    /// <summary>
    /// Marshals the result as a one-byte value for native callers.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool WzRecipientsCacheIsExclude(string columnName) {
        // True means the column is stored as plain text, so "ProfileId" returns true and
        // "ProfileName" returns false. The listed columns are exactly the INT, BIT, NVARCHAR and
        // TEXT columns of the schema below, and every BLOB column is left out so that it gets
        // encrypted.
        if (columnName != "RecipientsSourceType" && columnName != "SourceId" && columnName != "PersonId" && columnName != "fIsDefault" && columnName != "RecipientId" && columnName != "ProfileId" && columnName != "Id" && columnName != "RecentUsedTime" && columnName != "EmailItemCategory" && columnName != "PhoneItemCategory" && columnName != "fIsSelected" && columnName != "fIsGroup" && columnName != "fIsDefault")
            return false;
        return true;
    }

    /// <summary>
    /// Returns excluded-column values unchanged, null for null, DBNull or the string.Empty
    /// instance, and otherwise a byte array with one plain type-tag byte followed by AES-256-CBC
    /// ciphertext.
    /// </summary>
    internal static object WzRecipientsCacheEncrypt(object value, string columnName) {
        if (WzRecipientsCacheIsExclude(columnName))
            return value;

        // The empty-string test compares object references, so it catches the string.Empty
        // instance itself; any other empty string goes on to be encrypted as a zero-length string.
        if (value != null && value != (object)string.Empty && value != System.DBNull.Value) {
            byte[] data;
            byte typeTag;
            if (value as string != null) {
                typeTag = 1;
                // A string becomes its UTF-8 bytes, so "abc" gives 3 bytes, PKCS7 pads them to one
                // 16-byte block, and the result is 17 bytes with the tag.
                data = new System.Text.UTF8Encoding().GetBytes(value as string);
            } else if (value is int) {
                typeTag = 2;
                // BitConverter writes the 4 bytes in machine byte order, so stored ints can be
                // read back only with the same byte order.
                data = System.BitConverter.GetBytes((int)value);
            } else {
                // Any type other than string, int or bool, for example long or DateTime, makes the
                // method throw when the column is not excluded.
                if (!(value is bool))
                    throw new System.Exception("Unsupported object type");
                typeTag = 3;
                data = System.BitConverter.GetBytes((bool)value);
            }

            System.Security.Cryptography.Rfc2898DeriveBytes deriveBytes = null;
            System.Security.Cryptography.Aes aes = null;
            System.Security.Cryptography.ICryptoTransform transform = null;
            System.IO.MemoryStream output = null;
            System.Security.Cryptography.CryptoStream cryptoStream = null;
            try {
                // The password and salt never change, so every call derives the same key and IV.
                // That is why encrypting a search value gives the same bytes as the stored value.
                deriveBytes = new System.Security.Cryptography.Rfc2898DeriveBytes(PasswordAndSalt.Password, PasswordAndSalt.Salt);
                // The first 32 derived bytes become the AES-256 key and the next 16 become the IV;
                // Decrypt takes them in the same order and gets the same pair.
                byte[] key = deriveBytes.GetBytes(32), iv = deriveBytes.GetBytes(16);
                aes = System.Security.Cryptography.Aes.Create();
                aes.Key = key;
                aes.IV = iv;
                aes.Mode = System.Security.Cryptography.CipherMode.CBC;
                aes.Padding = System.Security.Cryptography.PaddingMode.PKCS7;
                transform = aes.CreateEncryptor();
                output = new System.IO.MemoryStream();
                // The type tag is written to the output before the CryptoStream wraps it, so it
                // stays unencrypted and Decrypt can read it as data[0].
                output.WriteByte(typeTag);
                cryptoStream = new System.Security.Cryptography.CryptoStream(output, transform, System.Security.Cryptography.CryptoStreamMode.Write);
                cryptoStream.Write(data, 0, data.Length);
                // FlushFinalBlock writes the PKCS7 padding block. Without it the final block would
                // be missing from output, so a 16-byte string gives 32 bytes of ciphertext, not
                // 16.
                cryptoStream.FlushFinalBlock();
                // ToArray runs before the finally block disposes the streams, so the returned
                // bytes are complete.
                return output.ToArray();
            }
            finally {
                // Disposal runs in reverse order of creation. Disposing a MemoryStream a second
                // time after the CryptoStream has closed it does nothing.
                if (cryptoStream != null)
                    cryptoStream.Dispose();
                if (output != null)
                    output.Dispose();
                if (transform != null)
                    transform.Dispose();
                if (aes != null)
                    aes.Dispose();
                if (deriveBytes != null)
                    deriveBytes.Dispose();
            }
        }

        return null;
    }

    /// <summary>
    /// Reverses WzRecipientsCacheEncrypt. Excluded columns pass through unchanged, and any value
    /// that is not a non-empty byte array, such as DBNull, returns null.
    /// </summary>
    internal static object WzRecipientsCacheDecrypt(object value, string columnName) {
        if (WzRecipientsCacheIsExclude(columnName))
            return value;
        if (value != null && value != System.DBNull.Value && value is byte[] && (value as byte[]).Length != 0) {
            byte[] data = value as byte[];
            // The plain tag byte decides the result type after decryption: 1 for a UTF-8 string, 2
            // for an Int32, 3 for a bool.
            byte typeTag = data[0];
            System.Security.Cryptography.Rfc2898DeriveBytes deriveBytes = null;
            System.Security.Cryptography.Aes aes = null;
            System.Security.Cryptography.ICryptoTransform transform = null;
            System.IO.MemoryStream input = null;
            System.Security.Cryptography.CryptoStream cryptoStream = null;
            System.IO.MemoryStream output = null;
            byte[] result;
            try {
                deriveBytes = new System.Security.Cryptography.Rfc2898DeriveBytes(PasswordAndSalt.Password, PasswordAndSalt.Salt);
                byte[] key = deriveBytes.GetBytes(32), iv = deriveBytes.GetBytes(16);
                aes = System.Security.Cryptography.Aes.Create();
                aes.Key = key;
                aes.IV = iv;
                aes.Mode = System.Security.Cryptography.CipherMode.CBC;
                aes.Padding = System.Security.Cryptography.PaddingMode.PKCS7;
                transform = aes.CreateDecryptor();
                // The input view skips the tag byte, so only the ciphertext reaches the decryptor.
                input = new System.IO.MemoryStream(data, 1, data.Length - 1);
                cryptoStream = new System.Security.Cryptography.CryptoStream(input, transform, System.Security.Cryptography.CryptoStreamMode.Read);
                output = new System.IO.MemoryStream();
                // Reads one byte at a time until the CryptoStream reports the end; PKCS7 padding
                // is removed during the read, so output holds only the plaintext bytes.
                while (true) {
                    int read = cryptoStream.ReadByte();
                    if (read == -1)
                        break;
                    output.WriteByte((byte)read);
                }
                result = output.ToArray();
                // An unknown tag throws. It is tested only after decryption, so a wrong tag still
                // costs a full decrypt.
                switch (typeTag) {
                    case 1:
                        return new System.Text.UTF8Encoding().GetString(result);
                    case 2:
                        // The tag-2 value reads the first 4 plaintext bytes; tag 3 reads the first
                        // byte, and any nonzero byte gives true.
                        return System.BitConverter.ToInt32(result, 0);
                    case 3:
                        return System.BitConverter.ToBoolean(result, 0);
                    default:
                        throw new System.Exception("Unsupported object type");
                }
            }
            finally {
                if (cryptoStream != null)
                    cryptoStream.Dispose();
                if (input != null)
                    input.Dispose();
                if (output != null)
                    output.Dispose();
                if (transform != null)
                    transform.Dispose();
                if (aes != null)
                    aes.Dispose();
                if (deriveBytes != null)
                    deriveBytes.Dispose();
            }
        }

        // Null is also returned for a DBNull or an empty byte array in an encrypted column.
        return null;
    }

    /// <summary>
    /// Adds an equality test to cmd. The column name is paramName with its leading '@' removed, and
    /// the value is encrypted so that it compares equal to the stored BLOB.
    /// </summary>
    internal static void AddWhereCondition(System.Data.SQLite.SQLiteCommand cmd, string paramName, object value) {
        // Encrypting before the null check means an empty string.Empty value, which Encrypt maps
        // to null, also becomes an IS NULL test.
        value = WzRecipientsCacheEncrypt(value, paramName.Substring(1));
        // The first call adds WHERE and later calls add AND. The search covers the whole command
        // text, ignoring case, so a WHERE already in the stored request makes even the first
        // condition use AND.
        if (cmd.CommandText.IndexOf("WHERE", System.StringComparison.OrdinalIgnoreCase) == -1)
            cmd.CommandText += " WHERE ";
        else
            cmd.CommandText += " AND ";
        // SQL "= NULL" never matches, so a null value gets "Column IS NULL" and no parameter. For
        // example, a null ProfileName gives "ProfileName IS NULL".
        if (value != null && (object)string.Empty != value) {
            cmd.CommandText = cmd.CommandText + paramName.Substring(1) + " = " + paramName;
            cmd.Parameters.AddWithValue(paramName, value);
        } else
            cmd.CommandText = cmd.CommandText + paramName.Substring(1) + " IS NULL";
    }

    /// <summary>
    /// Binds paramName to its encrypted value, mapping null and the string.Empty instance to DBNull
    /// so that the column stores SQL NULL.
    /// </summary>
    internal static System.Data.SQLite.SQLiteParameter AddParameter(System.Data.SQLite.SQLiteCommand cmd, string paramName, object value) {
        value = WzRecipientsCacheEncrypt(value, paramName.Substring(1));
        if ((object)string.Empty == value)
            value = System.DBNull.Value;
        return cmd.Parameters.AddWithValue(paramName, value == null ? System.DBNull.Value : value);
    }

    /// <summary>
    /// Returns the SourcesTable id for the item's profile and inserts the row first if no match
    /// exists.
    /// </summary>
    internal static unsafe int GetSourceId(RecipientsCache.Recipient item, System.Data.SQLite.SQLiteConnection con) {
        using System.Data.SQLite.SQLiteCommand sqLiteCommand = new System.Data.SQLite.SQLiteCommand(new string(WzRecipientsCacheDB.SelectSourceIdRequest), con);
        // ProfileId is an excluded column and is compared as a plain int, while ProfileName is
        // compared as ciphertext.
        WzRecipientsCacheDB.AddWhereCondition(sqLiteCommand, "@ProfileId", item.ProfileId);
        WzRecipientsCacheDB.AddWhereCondition(sqLiteCommand, "@ProfileName", item.ProfileName);
        object obj = sqLiteCommand.ExecuteScalar();
        if (obj == null) {
            using System.Data.SQLite.SQLiteCommand cmd = new System.Data.SQLite.SQLiteCommand(new string(WzRecipientsCacheDB.InsertSourceRequest), con);
            WzRecipientsCacheDB.AddParameter(cmd, "@ProfileId", item.ProfileId);
            WzRecipientsCacheDB.AddParameter(cmd, "@ProfileName", item.ProfileName);
            cmd.ExecuteNonQuery();
            // Runs the same select a second time after the insert. It finds the new row because
            // AddParameter stored exactly the bytes that AddWhereCondition searched for.
            obj = sqLiteCommand.ExecuteScalar();
        }
        // Convert.ToInt32 returns 0 for a null result.
        return Convert.ToInt32(obj);
    }

    /// <summary>
    /// Finds or inserts the PersonsTable row for the item. A match needs all seven encrypted name
    /// and address fields to be equal, and a null field matches only a NULL column.
    /// </summary>
    internal static unsafe int GetPersonId(RecipientsCache.Recipient item, System.Data.SQLite.SQLiteConnection con) {
        using System.Data.SQLite.SQLiteCommand sqLiteCommand = new System.Data.SQLite.SQLiteCommand(new string(WzRecipientsCacheDB.SelectPersonIdRequest), con);
        WzRecipientsCacheDB.AddWhereCondition(sqLiteCommand, "@DisplayName", item.DisplayName);
        WzRecipientsCacheDB.AddWhereCondition(sqLiteCommand, "@FirstName", item.FirstName);
        WzRecipientsCacheDB.AddWhereCondition(sqLiteCommand, "@LastName", item.LastName);
        WzRecipientsCacheDB.AddWhereCondition(sqLiteCommand, "@Organization", item.Organization);
        WzRecipientsCacheDB.AddWhereCondition(sqLiteCommand, "@Address", item.Address);
        WzRecipientsCacheDB.AddWhereCondition(sqLiteCommand, "@CompanyItemDisplayName", item.CompanyItemDisplayName);
        WzRecipientsCacheDB.AddWhereCondition(sqLiteCommand, "@CompanyItemAddress", item.CompanyItemAddress);
        // ExecuteScalar gives the first column of the first row, so if several persons match, only
        // one id is returned.
        object obj = sqLiteCommand.ExecuteScalar();
        if (obj == null) {
            using System.Data.SQLite.SQLiteCommand cmd = new System.Data.SQLite.SQLiteCommand(new string(WzRecipientsCacheDB.InsertPersonRequest), con);
            WzRecipientsCacheDB.AddParameter(cmd, "@DisplayName", item.DisplayName);
            WzRecipientsCacheDB.AddParameter(cmd, "@FirstName", item.FirstName);
            WzRecipientsCacheDB.AddParameter(cmd, "@LastName", item.LastName);
            WzRecipientsCacheDB.AddParameter(cmd, "@Organization", item.Organization);
            WzRecipientsCacheDB.AddParameter(cmd, "@Address", item.Address);
            WzRecipientsCacheDB.AddParameter(cmd, "@CompanyItemDisplayName", item.CompanyItemDisplayName);
            WzRecipientsCacheDB.AddParameter(cmd, "@CompanyItemAddress", item.CompanyItemAddress);
            cmd.ExecuteNonQuery();
            // Re-runs the select, like GetSourceId, to read back the id of the inserted person.
            obj = sqLiteCommand.ExecuteScalar();
        }
        return Convert.ToInt32(obj);
    }

    /// <summary>
    /// Finds or inserts the recipient keyed by person, source and encrypted email address, then
    /// returns its RecipientId. Callers get personId and sourceId from GetPersonId and GetSourceId
    /// first.
    /// </summary>
    internal static unsafe int SaveRecipient(RecipientsCache.Recipient item, System.Data.SQLite.SQLiteConnection con, int personId, int sourceId) {
        using System.Data.SQLite.SQLiteCommand sqLiteCommand1 = new System.Data.SQLite.SQLiteCommand(new string(WzRecipientsCacheDB.SelectRecipientIdRequest), con);
        // PersonId and SourceId are excluded columns, so they are compared as plain ints;
        // EmailItemEmail is encrypted.
        WzRecipientsCacheDB.AddWhereCondition(sqLiteCommand1, "@PersonId", personId);
        WzRecipientsCacheDB.AddWhereCondition(sqLiteCommand1, "@SourceId", sourceId);
        WzRecipientsCacheDB.AddWhereCondition(sqLiteCommand1, "@EmailItemEmail", item.EmailItemEmail);
        object obj = sqLiteCommand1.ExecuteScalar();
        // On a match every stored field is overwritten with the item's values, and the matched
        // RecipientId is bound so that the update can target that row.
        if (obj != null) {
            int recipientId = Convert.ToInt32(obj);
            using System.Data.SQLite.SQLiteCommand sqLiteCommand2 = new System.Data.SQLite.SQLiteCommand(new string(WzRecipientsCacheDB.UpdateRecipientRequest), con);
            WzRecipientsCacheDB.AddParameter(sqLiteCommand2, "@PersonId", personId);
            WzRecipientsCacheDB.AddParameter(sqLiteCommand2, "@SourceId", sourceId);
            WzRecipientsCacheDB.AddParameter(sqLiteCommand2, "@RecipientsSourceType", item.RecipientsSourceType);
            WzRecipientsCacheDB.AddParameter(sqLiteCommand2, "@EmailItemDisplayName", item.EmailItemDisplayName);
            WzRecipientsCacheDB.AddParameter(sqLiteCommand2, "@EmailItemEmail", item.EmailItemEmail);
            WzRecipientsCacheDB.AddParameter(sqLiteCommand2, "@EmailItemCategory", item.EmailItemCategory);
            WzRecipientsCacheDB.AddParameter(sqLiteCommand2, "@IMItemDisplayName", item.IMItemDisplayName);
            WzRecipientsCacheDB.AddParameter(sqLiteCommand2, "@IMItemEmail", item.IMItemEmail);
            WzRecipientsCacheDB.AddParameter(sqLiteCommand2, "@PhoneItemPhoneNumber", item.PhoneItemPhoneNumber);
            WzRecipientsCacheDB.AddParameter(sqLiteCommand2, "@PhoneItemCategory", item.PhoneItemCategory);
            WzRecipientsCacheDB.AddParameter(sqLiteCommand2, "@fIsSelected", item.fIsSelected);
            WzRecipientsCacheDB.AddParameter(sqLiteCommand2, "@fIsGroup", item.fIsGroup);
            WzRecipientsCacheDB.AddParameter(sqLiteCommand2, "@fIsDefault", item.fIsDefault);
            WzRecipientsCacheDB.AddParameter(sqLiteCommand2, "@Id", item.Id);
            // The excluded fields, such as RecipientsSourceType, the categories, the three flags
            // and Id, are bound unencrypted; the display names, emails and phone number go in as
            // ciphertext.
            WzRecipientsCacheDB.AddParameter(sqLiteCommand2, "@RecipientId", recipientId);
            sqLiteCommand2.ExecuteNonQuery();
        } else {
            using System.Data.SQLite.SQLiteCommand cmd = new System.Data.SQLite.SQLiteCommand(new string(WzRecipientsCacheDB.InsertRecipientRequest), con);
            WzRecipientsCacheDB.AddParameter(cmd, "@PersonId", personId);
            WzRecipientsCacheDB.AddParameter(cmd, "@SourceId", sourceId);
            WzRecipientsCacheDB.AddParameter(cmd, "@RecipientsSourceType", item.RecipientsSourceType);
            WzRecipientsCacheDB.AddParameter(cmd, "@EmailItemDisplayName", item.EmailItemDisplayName);
            WzRecipientsCacheDB.AddParameter(cmd, "@EmailItemEmail", item.EmailItemEmail);
            WzRecipientsCacheDB.AddParameter(cmd, "@EmailItemCategory", item.EmailItemCategory);
            WzRecipientsCacheDB.AddParameter(cmd, "@IMItemDisplayName", item.IMItemDisplayName);
            WzRecipientsCacheDB.AddParameter(cmd, "@IMItemEmail", item.IMItemEmail);
            WzRecipientsCacheDB.AddParameter(cmd, "@PhoneItemPhoneNumber", item.PhoneItemPhoneNumber);
            WzRecipientsCacheDB.AddParameter(cmd, "@PhoneItemCategory", item.PhoneItemCategory);
            WzRecipientsCacheDB.AddParameter(cmd, "@fIsSelected", item.fIsSelected);
            WzRecipientsCacheDB.AddParameter(cmd, "@fIsGroup", item.fIsGroup);
            WzRecipientsCacheDB.AddParameter(cmd, "@fIsDefault", item.fIsDefault);
            WzRecipientsCacheDB.AddParameter(cmd, "@Id", item.Id);
            cmd.ExecuteNonQuery();
            // Re-runs the first select to obtain the RecipientId assigned to the inserted row; on
            // the update path obj still holds the matched id.
            obj = sqLiteCommand1.ExecuteScalar();
        }
        return Convert.ToInt32(obj);
    }

    /// <summary>
    /// Binds ProfileId as a plain int and ProfileName as ciphertext, the same encoding GetSourceId
    /// used when it stored them, so the stored source-deletion request can compare against the
    /// stored row.
    /// </summary>
    internal static unsafe void ExecuteProfileCommand(System.Data.SQLite.SQLiteConnection con, int profileId, string profileName) {
        using System.Data.SQLite.SQLiteCommand cmd = new System.Data.SQLite.SQLiteCommand(new string(WzRecipientsCacheDB.DeleteSourceRequest), con);
        WzRecipientsCacheDB.AddParameter(cmd, "@ProfileId", profileId);
        WzRecipientsCacheDB.AddParameter(cmd, "@ProfileName", profileName);
        cmd.ExecuteNonQuery();
    }

    /// <summary>
    /// Splits a list into one RecipientList per distinct ProfileId and ProfileName pair. A
    /// recipient keeps its position within its group, and an empty list gives an empty collection.
    /// </summary>
    internal static System.Collections.Generic.ICollection<RecipientsCache.RecipientList> GroupByProfile(RecipientsCache.RecipientList list) {
        Dictionary<KeyValuePair<int, string>, RecipientsCache.RecipientList> dictionary = new Dictionary<KeyValuePair<int, string>, RecipientsCache.RecipientList>();
        foreach (RecipientsCache.Recipient recipient in list) {
            // KeyValuePair compares both parts, so profiles with the same id but different names,
            // null included, fall into separate groups.
            KeyValuePair<int, string> key = new KeyValuePair<int, string>(recipient.ProfileId, recipient.ProfileName);
            if (!dictionary.ContainsKey(key)) {
                RecipientsCache.RecipientList recipientList = new RecipientsCache.RecipientList();
                dictionary.Add(key, recipientList);
            }

            dictionary[key].Add(recipient);
        }

        // Returns the dictionary's value collection, not a copy.
        return dictionary.Values;
    }

    /// <summary>
    /// Looks up the person by the same seven fields as GetPersonId, without inserting, then updates
    /// the recent-use time for that person's recipient with the item's email.
    /// </summary>
    internal static unsafe void ExecuteRecipientCommand(RecipientsCache.Recipient item, System.Data.SQLite.SQLiteConnection con) {
        using System.Data.SQLite.SQLiteCommand sqLiteCommand1 = new System.Data.SQLite.SQLiteCommand(new string(WzRecipientsCacheDB.SelectPersonIdRequest), con);
        WzRecipientsCacheDB.AddWhereCondition(sqLiteCommand1, "@DisplayName", item.DisplayName);
        WzRecipientsCacheDB.AddWhereCondition(sqLiteCommand1, "@FirstName", item.FirstName);
        WzRecipientsCacheDB.AddWhereCondition(sqLiteCommand1, "@LastName", item.LastName);
        WzRecipientsCacheDB.AddWhereCondition(sqLiteCommand1, "@Organization", item.Organization);
        WzRecipientsCacheDB.AddWhereCondition(sqLiteCommand1, "@Address", item.Address);
        WzRecipientsCacheDB.AddWhereCondition(sqLiteCommand1, "@CompanyItemDisplayName", item.CompanyItemDisplayName);
        WzRecipientsCacheDB.AddWhereCondition(sqLiteCommand1, "@CompanyItemAddress", item.CompanyItemAddress);
        object obj = sqLiteCommand1.ExecuteScalar();
        // An unknown person leaves the database unchanged.
        if (obj == null)
            return;
        int personId = Convert.ToInt32(obj);
        using System.Data.SQLite.SQLiteCommand sqLiteCommand2 = new System.Data.SQLite.SQLiteCommand(new string(WzRecipientsCacheDB.UpdateRecentUsedTimeRequest), con);
        // PersonId is bound as a plain int, and EmailItemEmail as ciphertext, so that it equals
        // the stored email BLOB.
        WzRecipientsCacheDB.AddParameter(sqLiteCommand2, "@PersonId", personId);
        WzRecipientsCacheDB.AddParameter(sqLiteCommand2, "@EmailItemEmail", item.EmailItemEmail);
        sqLiteCommand2.ExecuteNonQuery();
    }

    /// <summary>
    /// Builds the deletion SQL by editing the stored template text, not by binding parameters. The
    /// ids and the source id are written in as decimal integers.
    /// </summary>
    internal static unsafe void ExecuteIdListCommand(System.Data.SQLite.SQLiteConnection con, List<int> list, int sourceId) {
        string str = new string(WzRecipientsCacheDB.DeleteRecipientsNotInListRequest);
        // Only the first '(' is used, so the template's list parenthesis must come before any
        // other '('.
        int open = str.IndexOf('(');
        foreach (int recipientId in list)
            str = str.Insert(open + 1, recipientId.ToString() + ",");
        int close = str.IndexOf(')');
        // Removes the character just before the first ')', the trailing comma, so "(7,3,)" becomes
        // "(7,3)". With an empty list, the character removed is whatever precedes that ')' in the
        // template.
        str = str.Remove(close - 1, 1);
        int index = str.IndexOf('?');
        str = str.Insert(index + 1, sourceId.ToString());
        // The source id is written after the first '?' and then the '?' is removed, so "?" with
        // sourceId 12 becomes "12".
        str = str.Remove(index, 1);
        using System.Data.SQLite.SQLiteCommand command = new System.Data.SQLite.SQLiteCommand(str, con);
        command.ExecuteNonQuery();
    }

    /// <summary>
    /// The view joins each recipient to its person and source with inner joins, so a recipient row
    /// appears only when both referenced rows exist. The encrypted columns come through as the
    /// stored ciphertext.
    /// </summary>
    internal static unsafe string GetCreateViewRequest(RecipientsCache.WzEncryptedRecipientsCacheDBRequestsV2* s) => "CREATE VIEW [View_ForAll] AS SELECT \r\n               [PersonsTable].[Address], [PersonsTable].[DisplayName], [PersonsTable].[FirstName], \r\n               [PersonsTable].[LastName], [PersonsTable].[Organization],[PersonsTable].[CompanyItemAddress], [PersonsTable].[CompanyItemDisplayName], \r\n               [SourcesTable].[ProfileId], [SourcesTable].[ProfileName], \r\n               [RecipientsTable].[EmailItemCategory], [RecipientsTable].[EmailItemDisplayName], \r\n               [RecipientsTable].[EmailItemEmail], [RecipientsTable].[fIsGroup], [RecipientsTable].[fIsSelected], [RecipientsTable].[fIsDefault], \r\n               [RecipientsTable].[Id], [RecipientsTable].[IMItemDisplayName], [RecipientsTable].[IMItemEmail], \r\n               [RecipientsTable].[PhoneItemCategory], [RecipientsTable].[PhoneItemPhoneNumber], [RecipientsTable].[RecipientsSourceType], \r\n               [RecipientsTable].[RecentUsedTime]  \r\n                FROM [RecipientsTable]\r\n               INNER JOIN [PersonsTable] ON [PersonsTable].[PersonId] = [RecipientsTable].[PersonId]\r\n               INNER JOIN [SourcesTable] ON [SourcesTable].[SourceId] = [RecipientsTable].[SourceId]\r\n         ";

    /// <summary>
    /// In SQLite an INTEGER PRIMARY KEY is the rowid, so an insert that gives no PersonId gets one
    /// assigned. All the name fields are BLOBs to hold the tagged ciphertext.
    /// </summary>
    internal static unsafe string GetCreatePersonsTableRequest(RecipientsCache.WzEncryptedRecipientsCacheDBRequestsV2* s, char* tableName) => string.Format("CREATE TABLE [{0}] ([PersonId] INTEGER UNIQUE PRIMARY KEY, [DisplayName] BLOB NULL, [FirstName] BLOB NULL, [LastName] BLOB NULL, [Organization] BLOB NULL, [Address] BLOB NULL, [CompanyItemDisplayName] BLOB NULL, [CompanyItemAddress] BLOB NULL );", new string(tableName));

    /// <summary>
    /// ProfileId is a plain NOT NULL int, while ProfileName is an encrypted BLOB, matching the
    /// exclusion list.
    /// </summary>
    internal static unsafe string GetCreateSourcesTableRequest(RecipientsCache.WzEncryptedRecipientsCacheDBRequestsV2* s, char* tableName) => string.Format("CREATE TABLE [{0}] ([SourceId] INTEGER PRIMARY KEY, [ProfileId] INT NOT NULL, [ProfileName] BLOB NULL);", new string(tableName));

    /// <summary>
    /// The foreign keys name PersonsTable and SourcesTable directly, whatever table names the other
    /// create helpers receive. SQLite applies ON DELETE CASCADE only when foreign-key enforcement
    /// is turned on for the connection.
    /// </summary>
    internal static unsafe string GetCreateRecipientsTableRequest(RecipientsCache.WzEncryptedRecipientsCacheDBRequestsV2* s, char* tableName) => string.Format("CREATE TABLE [{0}] ([RecipientId] INTEGER UNIQUE PRIMARY KEY, [PersonId] INTEGER NOT NULL, [SourceId] INTEGER NOT NULL, [RecipientsSourceType] INT NOT NULL, [EmailItemDisplayName] BLOB NULL, [EmailItemEmail] BLOB NULL, [EmailItemCategory] INT NULL, [IMItemDisplayName] BLOB NULL, [IMItemEmail] BLOB NULL, [PhoneItemPhoneNumber] BLOB NULL, [PhoneItemCategory] INT  NULL, [fIsSelected] BIT  NULL, [fIsGroup] BIT  NULL, [fIsDefault] BIT  NULL, [Id] NVARCHAR NULL, [RecentUsedTime] TEXT NULL, FOREIGN KEY ([PersonId]) REFERENCES [PersonsTable] ([PersonId]) ON DELETE CASCADE, FOREIGN KEY ([SourceId]) REFERENCES [SourcesTable] ([SourceId]) ON DELETE CASCADE);", new string(tableName));
}
