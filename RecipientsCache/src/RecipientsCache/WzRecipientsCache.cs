/*
 * Keeps a SQLite file at cacheFullPath with person, source and recipient tables and views. Methods
 * that query or write open a new connection from that path and close it in a finally block. When
 * they fail they catch the exception, store its message in lastError and return false, so callers
 * read GetLastError after a false result. Writes group recipients by source inside one transaction
 * and commit it. Follow-up statements then run on fresh connections to tidy SourcesTable,
 * PersonsTable and the default flags. Reads run the migrator on the file before querying a view.
 */
namespace RecipientsCache
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Data.SQLite;
	using System.IO;
	using System.Diagnostics;

	public partial class WzRecipientsCache : IDisposable
	{
		/// <summary>
		/// Returns true at once if the file exists, without checking its tables. Otherwise it
		/// creates any missing folder and an empty database file, then returns whatever
		/// CreateTableAndView returns.
		/// </summary>
		public bool CreateDataBase()
		{
			bool exists = File.Exists(cacheFullPath);

			// The GC.KeepAlive calls here and below keep this instance reachable up to that point
			// in the method.
			GC.KeepAlive(this);

			if (exists)
			{
				return true;
			}

			// The file can only be created inside an existing directory, so the parent folder is
			// made first.
			if (!Directory.Exists(Path.GetDirectoryName(cacheFullPath)))
			{
				Directory.CreateDirectory(Path.GetDirectoryName(cacheFullPath));
			}

			try
			{
				SQLiteConnection.CreateFile(cacheFullPath);
			}
			catch (Exception ex)
			{
				Debug.WriteLine("QuavoTor CreateDataBase " + ex.Message);
				lastError = ex.Message;

				GC.KeepAlive(this);

				return false;
			}

			// The schema is built only for a file created just now; an existing file lacking
			// tables is not repaired here.
			return CreateTableAndView();
		}

		public bool IsDataFileExisted()
		{
			bool ret = File.Exists(cacheFullPath);

			GC.KeepAlive(this);

			return ret;
		}

		/// <summary>
		/// A missing file counts as success; only a failed delete returns false and sets lastError.
		/// </summary>
		public bool DeleteDataBase()
		{
			bool lRetVal = true;

			if (File.Exists(cacheFullPath))
			{
				try
				{
					File.Delete(cacheFullPath);
				}
				catch (Exception ex)
				{
					lRetVal = false;
					lastError = ex.Message;
				}
			}

			GC.KeepAlive(this);

			return lRetVal;
		}

		/// <summary>
		/// Runs the migrator over the file on its own separate connection before opening the
		/// connection used for reading.
		/// </summary>
		public unsafe bool GetRecipientList(WzWXF.WzRecipientViews type, WzWXF.WzSvcProviderIDs spid, ref RecipientList list)
		{
			WzRecipientsCacheMigrator tkMigrator = new WzRecipientsCacheMigrator(new SQLiteConnection(@"Data Source=" + cacheFullPath + @";Version=3;"), (WzRecipientsCacheDBRequestsInterface*)recipientsRequests);

			tkMigrator.MigrateDatabase();

			// The list is replaced before the query, so an exception during reading leaves the
			// caller with an empty or partly filled list and a false result.
			list = new RecipientList();

			SQLiteConnection con = null;

			try
			{
				string connectionString = @"Data Source=" + cacheFullPath + @";Version=3;";
				con = new SQLiteConnection(connectionString);

				string cmd = null;
				switch (type)
				{
					case WzWXF.WzRecipientViews.wzrvAll:
						cmd = @"SELECT * FROM [View_ForAll];";
						break;

					// For example, a spid whose integer value is 3 appends " AND
					// [View_ForEmail].[ProfileId] = 3"; SPID_NULL adds no profile filter.
					case WzWXF.WzRecipientViews.wzrvEmail:
						cmd = @"SELECT * FROM [View_ForEmail] WHERE [View_ForEmail].[RecipientsSourceType] = " + WzSDK.RecipientsSourceType.ContactItemContactMethodEmail;
						if (spid != WzWXF.WzSvcProviderIDs.SPID_NULL)
						{
							cmd += @" AND [View_ForEmail].[ProfileId] = " + Convert.ToString((int)spid);
						}
						break;

					case WzWXF.WzRecipientViews.wzrvSMS:

						// Rejected before any connection is opened, so con stays null and the
						// finally block skips Close.
						lastError = "Do not support SMS";

						GC.KeepAlive(this);
						return false;

					case WzWXF.WzRecipientViews.wzrvAllNoOutlookCompanySource:
						cmd = @"SELECT * FROM [View_ForAllNoOutlookCompanySource];";
						break;

					default: break;
				}

				con.Open();

				SQLiteCommand command = new SQLiteCommand(cmd, con);
				SQLiteDataReader reader = command.ExecuteReader();

				while (reader.Read())
				{
					var recipient = new Recipient(reader);

					list.Add(recipient);
				}

				reader.Close();

				GC.KeepAlive(this);

				return true;
			}
			catch (Exception ex)
			{
				lastError = ex.Message;

				GC.KeepAlive(this);

				return false;
			}
			finally
			{
				if (!(con is null))
				{
					con.Close();
				}
			}
		}

		/// <summary>
		/// Replace mode: it drops stale rows of each written source, and an abort deletes that
		/// source's rows.
		/// </summary>
		public bool SaveRecipientList(RecipientList list)
		{
			return UpdateCacheWithRecipientList(list, false);
		}

		/// <summary>
		/// Add-only mode: it never deletes rows, even on abort.
		/// </summary>
		public bool InsertCacheWithRecipientList(RecipientList list)
		{
			return UpdateCacheWithRecipientList(list, true);
		}

		/// <summary>
		/// Deletes one source's rows, then runs both follow-up updates on their own connections.
		/// </summary>
		public unsafe bool DeleteSource(int profileId, string authId)
		{
			SQLiteConnection con = null;

			try
			{
				string connectionString = @"Data Source=" + cacheFullPath + @";Version=3;";
				con = new SQLiteConnection(connectionString);
				con.Open();
				// SQLite turns foreign-key enforcement on per connection, so this has to run on
				// this connection before the delete.
				new SQLiteCommand("PRAGMA foreign_keys = ON;", con).ExecuteNonQuery();

				DeleteSourceFromTableWithProfileIdAndAuthId(con, profileId, authId);
				// Both follow-ups always run; the result is true only if both succeed.
				bool ret = UpdateSourceAndPersonTable();
				return UpdateDefaultEmail() && ret ? true : false;
			}
			catch (Exception ex)
			{
				lastError = ex.Message;
				return false;
			}
			finally
			{
				if (!(con is null))
				{
					con.Close();
				}
			}
		}

		/// <summary>
		/// Stores the raw pointer without copying it, so its target must stay valid until
		/// UnregisterCallback; it always returns true.
		/// </summary>
		public unsafe bool RegisterCallback(WzWXF.WzWxfCloudCallback* callback)
		{
			callback_ = callback;

			return true;
		}

		public unsafe void UnregisterCallback()
		{
			callback_ = null;
		}

		/// <summary>
		/// Counts the RecipientsTable columns named RecentUsedTime, ignoring case, and returns true
		/// only when the count is exactly 1. A missing table gives 0, and a failure also gives
		/// false, so only lastError tells the two apart.
		/// </summary>
		public unsafe bool QueryExistsRecentUsedTimeField()
		{
			SQLiteConnection con = null;
			bool lRetVal = false;

			try
			{
				string connectionString = string.Format(@"Data Source={0};Version=3;", cacheFullPath);
				con = new SQLiteConnection(connectionString);

				con.Open();

				string cmd = @"SELECT count(*) FROM pragma_table_info('RecipientsTable') where name = 'RecentUsedTime' COLLATE NOCASE;";
				SQLiteCommand command = new SQLiteCommand(cmd, con);
				SQLiteDataReader reader = command.ExecuteReader();

				while (reader.Read())
				{
					lRetVal = reader.GetInt32(0) == 1 ? true : false;
				}

				reader.Close();

				return lRetVal;
			}
			catch (Exception ex)
			{
				lastError = ex.Message;

				return false;
			}
			finally
			{
				if (!(con is null))
				{
					con.Close();
				}
			}
		}

		/// <summary>
		/// Updates each non-null recipient, source by source, inside one transaction. Aborted is
		/// checked before each source and each item. The transaction is still committed after an
		/// abort, so the rows updated before it stay. Foreign keys are not switched on for this
		/// connection.
		/// </summary>
		public unsafe bool UpdateRecentUsedTime(RecipientList list)
		{
			SQLiteConnection con = null;
			SQLiteTransaction tran = null;

			try
			{
				string connectionString = string.Format(@"Data Source={0};Version=3;", cacheFullPath);
				con = new SQLiteConnection(connectionString);

				if (con is null)
				{
					return false;
				}

				con.Open();

				tran = con.BeginTransaction();

				if (tran is null)
				{
					return false;
				}

				foreach (RecipientList recipientList in SplitRecipientListBySource(list))
				{
					if (Aborted())
					{
						break;
					}

					if (!(recipientList is null) && recipientList.Count > 0)
					{
						foreach (Recipient item in recipientList)
						{
							if (Aborted())
							{
								break;
							}

							if (item is null)
							{
								continue;
							}

							LoadAndUpdateRecipient(item, con);
							SpinMainMsgLoop();
						}
					}
				}

				// Committed before the follow-ups, because they use their own connections, which
				// can neither see this open transaction nor write while it holds the write lock.
				tran.Commit();

				Int32 ret = 0;

				bool isUpdated = UpdateSourceAndPersonTable();
				if (UpdateDefaultEmail() && isUpdated)
				{
					ret = 1;
				}

				return ret != 0 ? true : false;
			}
			catch (Exception ex)
			{
				if (!(tran is null))
				{
					tran.Rollback();
				}

				lastError = ex.Message;

				return false;
			}
			finally
			{
				if (!(con is null))
				{
					con.Close();
				}
			}
		}

		public string GetLastError()
		{
			return lastError;
		}

		/// <summary>
		/// For each source group, each recipient gets or inserts its person row and its source row,
		/// then inserts its recipient row if it is missing. The returned ids are collected as the
		/// rows to keep. sourceId ends as the value for the group's last recipient.
		/// </summary>
		private unsafe bool UpdateCacheWithRecipientList(RecipientList list, bool isInsert)
		{
			SQLiteConnection con = null;
			SQLiteTransaction tran = null;
			// Never cleared, so the keep-list passed for a later source also holds the ids
			// gathered from earlier sources.
			List<int> newRecipientIds = new List<int>(list.Count);
			int sourceId = 0;
			bool aborted = false;

			try
			{
				string connectionString = string.Format(@"Data Source={0};Version=3;", cacheFullPath);
				con = new SQLiteConnection(connectionString);
				if (con is null)
				{
					GC.KeepAlive(this);
					return false;
				}

				con.Open();
				new SQLiteCommand("PRAGMA foreign_keys = ON;", con).ExecuteNonQuery();

				tran = con.BeginTransaction();

				if (tran is null)
				{
					GC.KeepAlive(this);
					return false;
				}

				foreach (RecipientList recipientList in SplitRecipientListBySource(list))
				{
					// Example in replace mode with sources A, B, C and an abort during B: A is
					// written and cleaned, B's rows are deleted, C is not touched, and the
					// transaction commits. The source to delete is identified by its first
					// recipient's ProfileId, with ProfileName passed as the authId.
					if (Aborted())
					{
						// clean up
						if (!isInsert)
						{
							var profileName = recipientList[0].ProfileName;
							var profileId = recipientList[0].ProfileId;
							DeleteSourceFromTableWithProfileIdAndAuthId(con, profileId, profileName);
						}
						break;
					}

					if (!(recipientList is null) && recipientList.Count > 0)
					{
						foreach (Recipient item in recipientList)
						{
							if (Aborted())
							{
								// clean up
								if (!isInsert)
								{
									var profileName = recipientList[0].ProfileName;
									var profileId = recipientList[0].ProfileId;
									DeleteSourceFromTableWithProfileIdAndAuthId(con, profileId, profileName);
								}
								aborted = true;
								break;
							}
							if (item is null)
							{
								continue;
							}

							// create personsTable and insert if not exist
							var personId = GetPersonIdWithDataOrInsert(item, con);

							// create sourcesTable and insert if not exist
							sourceId = GetSourceIdWithDataOrInsert(item, con);

							int nextRecipientId = InsertRecipientTableIfNotExisted(item, con, personId, sourceId);

							newRecipientIds.Add(nextRecipientId);
							SpinMainMsgLoop();
						}

						// An abort inside this source ends the whole job, so the sources after it
						// stay as they are.
						if (aborted)
						{
							break;
						}

						if (!isInsert)
						{
							// Removes this source's rows whose ids are not in newRecipientIds, so
							// contacts missing from the new list disappear.
							CleanRecipientsTableForProfileIdExceptRecipientIdList(con, newRecipientIds, sourceId);
						}
					}
				}

				tran.Commit();

				bool ret = UpdateSourceAndPersonTable();
				if (UpdateDefaultEmail() && ret)
				{
					GC.KeepAlive(this);

					return true;
				}

				GC.KeepAlive(this);

				return false;
			}
			catch (Exception ex)
			{
				if (!(tran is null))
				{
					tran.Rollback();
				}

				lastError = ex.Message;

				GC.KeepAlive(this);

				return false;
			}
			finally
			{
				if (!(con is null))
				{
					con.Close();
				}
			}
		}

		/// <summary>
		/// Sets fIsDefault to the not-default value on IM-address rows that were marked default, so
		/// only non-IM rows can remain default.
		/// </summary>
		private unsafe bool UpdateDefaultEmail()
		{
			string[] array =
			{
				@"UPDATE RecipientsTable
					SET fIsDefault = '" + recipientIsNotDefaultEmail + "'" + @"
				WHERE RecipientsSourceType = ('" + WzSDK.RecipientsSourceType.ContactItemContactMethodIMAddress + @"')
				AND fIsDefault = '" + recipientIsDefaultEmail + @"';"
			};

			return ExecSql(array);
		}

		/// <summary>
		/// Remaps sources whose ProfileId lies strictly between MicrosoftOutlook and Count to
		/// Other. Then it deletes persons that no recipient row references any more. Both
		/// statements go in one command string.
		/// </summary>
		private unsafe bool UpdateSourceAndPersonTable()
		{
			string[] array =
			{
				@"UPDATE SourcesTable
					SET ProfileId = '" + WzSDK.ProfileID.Other + "'" + @"
				WHERE ProfileId > '" + WzSDK.ProfileID.MicrosoftOutlook + "'" + @" AND ProfileId < '" + WzSDK.ProfileID.Count + "'" + @";

				DELETE FROM PersonsTable
				WHERE PersonId not in
				(select distinct PersonId from RecipientsTable )
				;"
			};

			return ExecSql(array);
		}

		/// <summary>
		/// Runs the statements in order on one connection without a transaction. The first failure
		/// stops the run, leaves earlier statements applied and returns false. An empty array
		/// returns true.
		/// </summary>
		private unsafe bool ExecSql(string[] cmds)
		{
			SQLiteConnection con = null;

			try
			{
				string connectionString = string.Format(@"Data Source={0};Version=3;", cacheFullPath);
				con = new SQLiteConnection(connectionString);
				con.Open();

				foreach (var cmd in cmds)
				{
					SQLiteCommand command = new SQLiteCommand(cmd, con);
					command.ExecuteNonQuery();
				}

				return true;
			}
			catch (Exception ex)
			{
				lastError = ex.Message;

				return false;
			}
			finally
			{
				if (!(con is null))
				{
					con.Close();
				}
			}
		}

		private bool ExecSql(string cmd)
		{
			string[] array =
			{
				cmd
			};

			return ExecSql(array);
		}

		private void SetLastError(string err)
		{
			lastError = err;
		}

		private string cacheFullPath;
		/// <summary>
		/// Message of the latest failure; it is not cleared on success, so it can be stale.
		/// </summary>
		private string lastError;
		/// <summary>
		/// Raw pointer, set and cleared only through RegisterCallback and UnregisterCallback.
		/// </summary>
		private unsafe WzWXF.WzWxfCloudCallback* callback_;
		/// <summary>
		/// Cast to the request-interface pointer type when handed to the migrator.
		/// </summary>
		private unsafe WzEncryptedRecipientsCacheDBRequestsV2* recipientsRequests;

		// IDisposable
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Free any other managed objects here.
			}
		}

		public void Dispose()
		{
			Dispose(true);

			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}
	}
}
