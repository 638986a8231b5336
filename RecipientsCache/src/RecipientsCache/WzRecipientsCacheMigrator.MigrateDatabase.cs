using System;
using System.Data.SQLite;

namespace RecipientsCache
{
	partial class WzRecipientsCacheMigrator
	{
		/// <summary>
		/// The schema version of a current file, whose values are encrypted; older files hold
		/// them in plain text.
		/// </summary>
		internal const int DatabaseVersion = 1;

		/// <summary>
		/// Opens the connection and, for a file older than DatabaseVersion, moves the three tables
		/// through encrypted *_New copies, rebuilds the views and sets the version, all in one
		/// transaction. A current file, or one without the tables, is left as it is.
		/// </summary>
		public unsafe void MigrateDatabase()
		{
			con.Open();
			try
			{
				if (GetDatabaseVersion() >= DatabaseVersion
					|| Convert.ToInt32(new SQLiteCommand("SELECT count(*) FROM sqlite_master WHERE name = 'PersonsTable';", con).ExecuteScalar()) == 0)
				{
					return;
				}

				using (var tran = con.BeginTransaction())
				{
					var requests = (WzEncryptedRecipientsCacheDBRequestsV2*)recipientsRequests;
					foreach (string view in new[] { "View_ForAll", "View_ForEmail", "View_ForAllNoOutlookCompanySource" })
					{
						ExecuteNonQuery("DROP VIEW IF EXISTS [" + view + "];");
					}

					fixed (char* persons = "PersonsTable", sources = "SourcesTable", recipients = "RecipientsTable",
						personsNew = "PersonsTable_New", sourcesNew = "SourcesTable_New", recipientsNew = "RecipientsTable_New")
					{
						ExecuteNonQuery(WzRecipientsCacheDB.GetCreatePersonsTableRequest(requests, personsNew));
						ExecuteNonQuery(WzRecipientsCacheDB.GetCreateSourcesTableRequest(requests, sourcesNew));
						ExecuteNonQuery(WzRecipientsCacheDB.GetCreateRecipientsTableRequest(requests, recipientsNew));

						MigratePersonsTable();
						MigrateSourcesTable();
						MigrateRecipientsTable();

						ExecuteNonQuery("DROP TABLE [RecipientsTable];");
						ExecuteNonQuery("DROP TABLE [SourcesTable];");
						ExecuteNonQuery("DROP TABLE [PersonsTable];");

						RenameTable(personsNew, persons);
						RenameTable(sourcesNew, sources);
						RenameTable(recipientsNew, recipients);
					}

					foreach (string view in WzRecipientsCacheDB.GetCreateViewRequests(requests))
					{
						ExecuteNonQuery(view);
					}
					SetDatabaseVersion(DatabaseVersion);

					tran.Commit();
				}
			}
			finally
			{
				con.Close();
			}
		}
	}
}
