namespace RecipientsCache
{
	/// <summary>
	/// Native request tables of the cache, only passed on by pointer; the SQL they stood for is
	/// built by WzRecipientsCacheDB.
	/// </summary>
	internal struct WzEncryptedRecipientsCacheDBRequestsV2
	{
	}

	internal struct WzRecipientsCacheDBRequestsInterface
	{
	}
}
