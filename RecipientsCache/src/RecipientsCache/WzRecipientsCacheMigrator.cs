using System;
using System.Data.SQLite;
using WzSDK;
using WzRecipientsCacheDBMigrations = global::WzRecipientsCacheDB;

namespace RecipientsCache
{
	partial class WzRecipientsCacheMigrator
	{
		/// <summary>
		/// The connection is stored unopened; the caller's migration step is responsible for
		/// opening it.
		/// </summary>
		public unsafe WzRecipientsCacheMigrator(SQLiteConnection connection, WzRecipientsCacheDBRequestsInterface* recipientsRequests)
		{
			con = connection;
			this.recipientsRequests = recipientsRequests;
		}

		private void ExecuteNonQuery(string sql)
		{
			var command = new SQLiteCommand(sql, con);
			command.ExecuteNonQuery();

			GC.KeepAlive(this);
		}

		/// <summary>
		/// SQLite reports user_version as 0 for a new file; null is treated the same way.
		/// </summary>
		private Int32 GetDatabaseVersion()
		{
			var dbVersionCommand = new SQLiteCommand(@"PRAGMA user_version;", con);
			object dbVersion = dbVersionCommand.ExecuteScalar();
			int ret = dbVersion is null ? 0 : Convert.ToInt32(dbVersion);

			GC.KeepAlive(this);

			return ret;
		}

		private void SetDatabaseVersion(Int32 version)
		{
			var dbVersionCommand = new SQLiteCommand(@"PRAGMA user_version = " + version, con);
			dbVersionCommand.ExecuteNonQuery();

			GC.KeepAlive(this);
		}

		/// <summary>
		/// Copies every person row into PersonsTable_New, passing each text column through
		/// WzRecipientsCacheEncrypt with its column name.
		/// </summary>
		private void MigratePersonsTable()
		{
			using var readerCommand = new SQLiteCommand("SELECT * FROM PersonsTable;", con);
			using var reader = readerCommand.ExecuteReader();

			string sqlString = string.Format("INSERT INTO [{0}] (PersonId, DisplayName, FirstName, LastName, Organization, Address, CompanyItemDisplayName, CompanyItemAddress) VALUES (@PersonId, @DisplayName, @FirstName, @LastName, @Organization, @Address, @CompanyItemDisplayName, @CompanyItemAddress)", "PersonsTable_New");

			// With an empty source table nothing is inserted, and the new table stays empty.
			if (reader.Read())
			{
				do
				{
					using var writeCommand = new SQLiteCommand(sqlString, con);
					writeCommand.Parameters.AddWithValue("@PersonId", reader["PersonId"]);
					writeCommand.Parameters.AddWithValue("@DisplayName", WzRecipientsCacheDBMigrations.WzRecipientsCacheEncrypt(reader["DisplayName"], "DisplayName"));
					writeCommand.Parameters.AddWithValue("@FirstName", WzRecipientsCacheDBMigrations.WzRecipientsCacheEncrypt(reader["FirstName"], "FirstName"));
					writeCommand.Parameters.AddWithValue("@LastName", WzRecipientsCacheDBMigrations.WzRecipientsCacheEncrypt(reader["LastName"], "LastName"));
					writeCommand.Parameters.AddWithValue("@Organization", WzRecipientsCacheDBMigrations.WzRecipientsCacheEncrypt(reader["Organization"], "Organization"));
					writeCommand.Parameters.AddWithValue("@Address", WzRecipientsCacheDBMigrations.WzRecipientsCacheEncrypt(reader["Address"], "Address"));
					writeCommand.Parameters.AddWithValue("@CompanyItemDisplayName", WzRecipientsCacheDBMigrations.WzRecipientsCacheEncrypt(reader["CompanyItemDisplayName"], "CompanyItemDisplayName"));
					writeCommand.Parameters.AddWithValue("@CompanyItemAddress", WzRecipientsCacheDBMigrations.WzRecipientsCacheEncrypt(reader["CompanyItemAddress"], "CompanyItemAddress"));

					writeCommand.ExecuteNonQuery();
				} while (reader.Read());
			}

			GC.KeepAlive(this);
		}

		private void MigrateRecipientsTable()
		{
			using var readerCommand = new SQLiteCommand("SELECT * FROM RecipientsTable;", con);
			using var reader = readerCommand.ExecuteReader();

			// RecipientId is copied unchanged so that links from other tables stay valid; every
			// other column is encrypted.
			string sqlString = string.Format("INSERT INTO [{0}] (RecipientId, PersonId, SourceId, RecipientsSourceType, EmailItemDisplayName, EmailItemEmail, EmailItemCategory, IMItemDisplayName, IMItemEmail, PhoneItemPhoneNumber, PhoneItemCategory, fIsSelected, fIsGroup, fIsDefault, Id, RecentUsedTime) VALUES (@RecipientId, @PersonId, @SourceId, @RecipientsSourceType, @EmailItemDisplayName, @EmailItemEmail, @EmailItemCategory, @IMItemDisplayName, @IMItemEmail, @PhoneItemPhoneNumber, @PhoneItemCategory, @fIsSelected, @fIsGroup, @fIsDefault, @Id, @RecentUsedTime)", "RecipientsTable_New");

			if (reader.Read())
			{
				do
				{
					using var writeCommand = new SQLiteCommand(sqlString, con);
					writeCommand.Parameters.AddWithValue("@RecipientId", reader["RecipientId"]);
					writeCommand.Parameters.AddWithValue("@PersonId", WzRecipientsCacheDBMigrations.WzRecipientsCacheEncrypt(reader["PersonId"], "PersonId"));
					writeCommand.Parameters.AddWithValue("@SourceId", WzRecipientsCacheDBMigrations.WzRecipientsCacheEncrypt(reader["SourceId"], "SourceId"));
					writeCommand.Parameters.AddWithValue("@RecipientsSourceType", WzRecipientsCacheDBMigrations.WzRecipientsCacheEncrypt(reader["RecipientsSourceType"], "RecipientsSourceType"));
					writeCommand.Parameters.AddWithValue("@EmailItemDisplayName", WzRecipientsCacheDBMigrations.WzRecipientsCacheEncrypt(reader["EmailItemDisplayName"], "EmailItemDisplayName"));
					writeCommand.Parameters.AddWithValue("@EmailItemEmail", WzRecipientsCacheDBMigrations.WzRecipientsCacheEncrypt(reader["EmailItemEmail"], "EmailItemEmail"));
					writeCommand.Parameters.AddWithValue("@EmailItemCategory", WzRecipientsCacheDBMigrations.WzRecipientsCacheEncrypt(reader["EmailItemCategory"], "EmailItemCategory"));
					writeCommand.Parameters.AddWithValue("@IMItemDisplayName", WzRecipientsCacheDBMigrations.WzRecipientsCacheEncrypt(reader["IMItemDisplayName"], "IMItemDisplayName"));
					writeCommand.Parameters.AddWithValue("@IMItemEmail", WzRecipientsCacheDBMigrations.WzRecipientsCacheEncrypt(reader["IMItemEmail"], "IMItemEmail"));
					writeCommand.Parameters.AddWithValue("@PhoneItemPhoneNumber", WzRecipientsCacheDBMigrations.WzRecipientsCacheEncrypt(reader["PhoneItemPhoneNumber"], "PhoneItemPhoneNumber"));
					writeCommand.Parameters.AddWithValue("@PhoneItemCategory", WzRecipientsCacheDBMigrations.WzRecipientsCacheEncrypt(reader["PhoneItemCategory"], "PhoneItemCategory"));
					writeCommand.Parameters.AddWithValue("@fIsSelected", WzRecipientsCacheDBMigrations.WzRecipientsCacheEncrypt(reader["fIsSelected"], "fIsSelected"));
					writeCommand.Parameters.AddWithValue("@fIsGroup", WzRecipientsCacheDBMigrations.WzRecipientsCacheEncrypt(reader["fIsGroup"], "fIsGroup"));
					writeCommand.Parameters.AddWithValue("@fIsDefault", WzRecipientsCacheDBMigrations.WzRecipientsCacheEncrypt(reader["fIsDefault"], "fIsDefault"));
					writeCommand.Parameters.AddWithValue("@Id", WzRecipientsCacheDBMigrations.WzRecipientsCacheEncrypt(reader["Id"], "Id"));
					writeCommand.Parameters.AddWithValue("@RecentUsedTime", WzRecipientsCacheDBMigrations.WzRecipientsCacheEncrypt(reader["RecentUsedTime"], "RecentUsedTime"));

					writeCommand.ExecuteNonQuery();
				} while (reader.Read());
			}

			GC.KeepAlive(this);
		}

		private void MigrateSourcesTable()
		{
			using var readerCommand = new SQLiteCommand("SELECT * FROM SourcesTable;", con);
			using var reader = readerCommand.ExecuteReader();

			string sqlString = string.Format("INSERT INTO [{0}] (SourceId, ProfileId, ProfileName) VALUES (@SourceId, @ProfileId, @ProfileName)", "SourcesTable_New");

			if (reader.Read())
			{
				do
				{
					using var writeCommand = new SQLiteCommand(sqlString, con);
					// SourceId is copied unchanged so that recipients still point to their source
					// after the move.
					writeCommand.Parameters.AddWithValue("@SourceId", reader["SourceId"]);
					writeCommand.Parameters.AddWithValue("@ProfileId", WzRecipientsCacheDBMigrations.WzRecipientsCacheEncrypt(reader["ProfileId"], "ProfileId"));
					writeCommand.Parameters.AddWithValue("@ProfileName", WzRecipientsCacheDBMigrations.WzRecipientsCacheEncrypt(reader["ProfileName"], "ProfileName"));

					writeCommand.ExecuteNonQuery();
				} while (reader.Read());
			}

			GC.KeepAlive(this);
		}

		/// <summary>
		/// Both names are read as null-terminated UTF-16 strings from the given pointers.
		/// </summary>
		private unsafe void RenameTable(char* oldTableName, char* newTableName)
		{
			string newTable = new string(newTableName);
			string oldTable = new string(oldTableName);

			string sqlString = string.Format("ALTER TABLE [{0}] RENAME TO [{1}];", oldTable, newTable);
			var command = new SQLiteCommand(sqlString, con);
			command.ExecuteNonQuery();

			GC.KeepAlive(this);

			GC.KeepAlive(this);
		}

		private SQLiteConnection con;
		private unsafe WzRecipientsCacheDBRequestsInterface* recipientsRequests;
	}
}
