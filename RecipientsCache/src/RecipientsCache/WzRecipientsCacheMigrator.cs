using System;
using System.Data.SQLite;
using WzSDK;

namespace RecipientsCache
{
	partial class WzRecipientsCacheMigrator
	{
		/// <summary>
		/// Stores the connection without opening it, and the request pointer as given; the
		/// pointer's target must outlive this object's use of it.
		/// </summary>
		public unsafe WzRecipientsCacheMigrator(SQLiteConnection connection, WzRecipientsCacheDBRequestsInterface* recipientsRequests)
		{
			con = connection;
			this.recipientsRequests = recipientsRequests;
		}

		/// <summary>
		/// Runs one statement on con with no transaction of its own.
		/// </summary>
		private void ExecuteNonQuery(string sql)
		{
			var command = new SQLiteCommand(sql, con);
			command.ExecuteNonQuery();

			GC.KeepAlive(this);
		}

		/// <summary>
		/// A fresh SQLite database reports user_version 0, and a null result is also treated as 0.
		/// After SetDatabaseVersion(3), this returns 3.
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
		/// Copies every PersonsTable row into PersonsTable_New, keeping PersonId as it is. Each
		/// insert commits on its own unless the caller opened a transaction. An empty table inserts
		/// nothing.
		/// </summary>
		private void MigratePersonsTable()
		{
			using var readerCommand = new SQLiteCommand("SELECT * FROM PersonsTable;", con);
			using var reader = readerCommand.ExecuteReader();

			string sqlString = string.Format("INSERT INTO [{0}] (PersonId, DisplayName, FirstName, LastName, Organization, Address, CompanyItemDisplayName, CompanyItemAddress) VALUES (@PersonId, @DisplayName, @FirstName, @LastName, @Organization, @Address, @CompanyItemDisplayName, @CompanyItemAddress)", "PersonsTable_New");

			// Same as a plain while loop: the first Read decides whether any row is copied.
			if (reader.Read())
			{
				do
				{
					// A new command per row keeps each row's parameter set separate.
					using var writeCommand = new SQLiteCommand(sqlString, con);
					writeCommand.Parameters.AddWithValue("@PersonId", reader["PersonId"]);
					writeCommand.Parameters.AddWithValue("@DisplayName", WzRecipientsCacheDB.WzRecipientsCacheEncrypt(reader["DisplayName"], "DisplayName"));
					writeCommand.Parameters.AddWithValue("@FirstName", WzRecipientsCacheDB.WzRecipientsCacheEncrypt(reader["FirstName"], "FirstName"));
					writeCommand.Parameters.AddWithValue("@LastName", WzRecipientsCacheDB.WzRecipientsCacheEncrypt(reader["LastName"], "LastName"));
					writeCommand.Parameters.AddWithValue("@Organization", WzRecipientsCacheDB.WzRecipientsCacheEncrypt(reader["Organization"], "Organization"));
					writeCommand.Parameters.AddWithValue("@Address", WzRecipientsCacheDB.WzRecipientsCacheEncrypt(reader["Address"], "Address"));
					writeCommand.Parameters.AddWithValue("@CompanyItemDisplayName", WzRecipientsCacheDB.WzRecipientsCacheEncrypt(reader["CompanyItemDisplayName"], "CompanyItemDisplayName"));
					writeCommand.Parameters.AddWithValue("@CompanyItemAddress", WzRecipientsCacheDB.WzRecipientsCacheEncrypt(reader["CompanyItemAddress"], "CompanyItemAddress"));

					writeCommand.ExecuteNonQuery();
				} while (reader.Read());
			}

			GC.KeepAlive(this);
		}

		/// <summary>
		/// Only RecipientId is copied unchanged; PersonId, SourceId, the flags and every other
		/// column pass through the encrypt call. Reading RecentUsedTime requires that column in the
		/// old table, which QueryExistsRecentUsedTimeField in WzRecipientsCache checks.
		/// </summary>
		private void MigrateRecipientsTable()
		{
			using var readerCommand = new SQLiteCommand("SELECT * FROM RecipientsTable;", con);
			using var reader = readerCommand.ExecuteReader();

			string sqlString = string.Format("INSERT INTO [{0}] (RecipientId, PersonId, SourceId, RecipientsSourceType, EmailItemDisplayName, EmailItemEmail, EmailItemCategory, IMItemDisplayName, IMItemEmail, PhoneItemPhoneNumber, PhoneItemCategory, fIsSelected, fIsGroup, fIsDefault, Id, RecentUsedTime) VALUES (@RecipientId, @PersonId, @SourceId, @RecipientsSourceType, @EmailItemDisplayName, @EmailItemEmail, @EmailItemCategory, @IMItemDisplayName, @IMItemEmail, @PhoneItemPhoneNumber, @PhoneItemCategory, @fIsSelected, @fIsGroup, @fIsDefault, @Id, @RecentUsedTime)", "RecipientsTable_New");

			if (reader.Read())
			{
				do
				{
					using var writeCommand = new SQLiteCommand(sqlString, con);
					writeCommand.Parameters.AddWithValue("@RecipientId", reader["RecipientId"]);
					writeCommand.Parameters.AddWithValue("@PersonId", WzRecipientsCacheDB.WzRecipientsCacheEncrypt(reader["PersonId"], "PersonId"));
					writeCommand.Parameters.AddWithValue("@SourceId", WzRecipientsCacheDB.WzRecipientsCacheEncrypt(reader["SourceId"], "SourceId"));
					writeCommand.Parameters.AddWithValue("@RecipientsSourceType", WzRecipientsCacheDB.WzRecipientsCacheEncrypt(reader["RecipientsSourceType"], "RecipientsSourceType"));
					writeCommand.Parameters.AddWithValue("@EmailItemDisplayName", WzRecipientsCacheDB.WzRecipientsCacheEncrypt(reader["EmailItemDisplayName"], "EmailItemDisplayName"));
					writeCommand.Parameters.AddWithValue("@EmailItemEmail", WzRecipientsCacheDB.WzRecipientsCacheEncrypt(reader["EmailItemEmail"], "EmailItemEmail"));
					writeCommand.Parameters.AddWithValue("@EmailItemCategory", WzRecipientsCacheDB.WzRecipientsCacheEncrypt(reader["EmailItemCategory"], "EmailItemCategory"));
					writeCommand.Parameters.AddWithValue("@IMItemDisplayName", WzRecipientsCacheDB.WzRecipientsCacheEncrypt(reader["IMItemDisplayName"], "IMItemDisplayName"));
					writeCommand.Parameters.AddWithValue("@IMItemEmail", WzRecipientsCacheDB.WzRecipientsCacheEncrypt(reader["IMItemEmail"], "IMItemEmail"));
					writeCommand.Parameters.AddWithValue("@PhoneItemPhoneNumber", WzRecipientsCacheDB.WzRecipientsCacheEncrypt(reader["PhoneItemPhoneNumber"], "PhoneItemPhoneNumber"));
					writeCommand.Parameters.AddWithValue("@PhoneItemCategory", WzRecipientsCacheDB.WzRecipientsCacheEncrypt(reader["PhoneItemCategory"], "PhoneItemCategory"));
					writeCommand.Parameters.AddWithValue("@fIsSelected", WzRecipientsCacheDB.WzRecipientsCacheEncrypt(reader["fIsSelected"], "fIsSelected"));
					writeCommand.Parameters.AddWithValue("@fIsGroup", WzRecipientsCacheDB.WzRecipientsCacheEncrypt(reader["fIsGroup"], "fIsGroup"));
					writeCommand.Parameters.AddWithValue("@fIsDefault", WzRecipientsCacheDB.WzRecipientsCacheEncrypt(reader["fIsDefault"], "fIsDefault"));
					writeCommand.Parameters.AddWithValue("@Id", WzRecipientsCacheDB.WzRecipientsCacheEncrypt(reader["Id"], "Id"));
					writeCommand.Parameters.AddWithValue("@RecentUsedTime", WzRecipientsCacheDB.WzRecipientsCacheEncrypt(reader["RecentUsedTime"], "RecentUsedTime"));

					writeCommand.ExecuteNonQuery();
				} while (reader.Read());
			}

			GC.KeepAlive(this);
		}

		/// <summary>
		/// SourceId is copied unchanged, while ProfileId and ProfileName pass through the encrypt
		/// call.
		/// </summary>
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
					writeCommand.Parameters.AddWithValue("@SourceId", reader["SourceId"]);
					writeCommand.Parameters.AddWithValue("@ProfileId", WzRecipientsCacheDB.WzRecipientsCacheEncrypt(reader["ProfileId"], "ProfileId"));
					writeCommand.Parameters.AddWithValue("@ProfileName", WzRecipientsCacheDB.WzRecipientsCacheEncrypt(reader["ProfileName"], "ProfileName"));

					writeCommand.ExecuteNonQuery();
				} while (reader.Read());
			}

			GC.KeepAlive(this);
		}

		/// <summary>
		/// Each pointer is read up to its first null character. The names are placed in brackets
		/// without escaping, so they must not contain ']'.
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

		/// <summary>
		/// Shared by every helper; this class neither opens nor closes it.
		/// </summary>
		private SQLiteConnection con;
		private unsafe WzRecipientsCacheDBRequestsInterface* recipientsRequests;
	}
}
