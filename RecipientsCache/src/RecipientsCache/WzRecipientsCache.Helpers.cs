namespace RecipientsCache
{
	using System;
	using System.Collections.Generic;
	using System.Data.SQLite;
	using System.Runtime.InteropServices;

	public partial class WzRecipientsCache
	{
		// How fIsDefault is stored.
		private const int recipientIsDefaultEmail = 1;
		private const int recipientIsNotDefaultEmail = 0;

		/// <summary>
		/// The cache lives in one SQLite file; nothing is opened until a call needs it.
		/// </summary>
		public WzRecipientsCache(string cacheFullPath)
		{
			this.cacheFullPath = cacheFullPath;
		}

		/// <summary>
		/// Creates the three tables, the views the readers query, and marks the file with the
		/// schema version the migrator expects.
		/// </summary>
		private unsafe bool CreateTableAndView()
		{
			List<string> cmds = new List<string>();
			fixed (char* persons = "PersonsTable", sources = "SourcesTable", recipients = "RecipientsTable")
			{
				cmds.Add(WzRecipientsCacheDB.GetCreatePersonsTableRequest(recipientsRequests, persons));
				cmds.Add(WzRecipientsCacheDB.GetCreateSourcesTableRequest(recipientsRequests, sources));
				cmds.Add(WzRecipientsCacheDB.GetCreateRecipientsTableRequest(recipientsRequests, recipients));
			}
			cmds.AddRange(WzRecipientsCacheDB.GetCreateViewRequests(recipientsRequests));
			cmds.Add("PRAGMA user_version = " + WzRecipientsCacheMigrator.DatabaseVersion + ";");

			return ExecSql(cmds.ToArray());
		}

		private void DeleteSourceFromTableWithProfileIdAndAuthId(SQLiteConnection con, int profileId, string authId)
		{
			WzRecipientsCacheDB.ExecuteProfileCommand(con, profileId, authId);
		}

		private ICollection<RecipientList> SplitRecipientListBySource(RecipientList list)
		{
			return WzRecipientsCacheDB.GroupByProfile(list);
		}

		private void LoadAndUpdateRecipient(Recipient item, SQLiteConnection con)
		{
			WzRecipientsCacheDB.ExecuteRecipientCommand(item, con);
		}

		private int GetPersonIdWithDataOrInsert(Recipient item, SQLiteConnection con)
		{
			return WzRecipientsCacheDB.GetPersonId(item, con);
		}

		/// <summary>
		/// Finds the item's source (profile id and name), adding it when it is new, and returns
		/// its id.
		/// </summary>
		private int GetSourceIdWithDataOrInsert(Recipient item, SQLiteConnection con)
		{
			return WzRecipientsCacheDB.GetSourceId(item, con);
		}

		private int InsertRecipientTableIfNotExisted(Recipient item, SQLiteConnection con, int personId, int sourceId)
		{
			return WzRecipientsCacheDB.SaveRecipient(item, con, personId, sourceId);
		}

		private void CleanRecipientsTableForProfileIdExceptRecipientIdList(SQLiteConnection con, List<int> recipientIds, int sourceId)
		{
			WzRecipientsCacheDB.ExecuteIdListCommand(con, recipientIds, sourceId);
		}

		/// <summary>
		/// True when the registered host asks the running job to stop; without a callback
		/// nothing is aborted.
		/// </summary>
		private unsafe bool Aborted()
		{
			return callback_ != null && callback_->IsAborted != IntPtr.Zero
				&& Marshal.GetDelegateForFunctionPointer<WzWXF.WzIsAbortedCallback>(callback_->IsAborted)() != 0;
		}

		private unsafe void SpinMainMsgLoop()
		{
			if (callback_ != null && callback_->SpinMainMsgLoop != IntPtr.Zero)
			{
				Marshal.GetDelegateForFunctionPointer<WzWXF.WzSpinMainMsgLoopCallback>(callback_->SpinMainMsgLoop)();
			}
		}
	}
}
