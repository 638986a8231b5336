namespace WzSDK
{
	/// <summary>
	/// How a recipient is reached. Plain integer constants, as in the native SDK header, so that
	/// they print as numbers where the cache concatenates them into SQL.
	/// </summary>
	public static class RecipientsSourceType
	{
		public const int ContactItemContactMethodEmail = 1;
		public const int ContactItemContactMethodIMAddress = 2;
	}

	/// <summary>
	/// The profile (address book or cloud account) a source belongs to. The ids between
	/// MicrosoftOutlook and Other belong to providers this part does not name; the cache folds
	/// them into Other.
	/// </summary>
	public static class ProfileID
	{
		public const int MicrosoftOutlook = 1;
		public const int Other = 30;
		public const int Count = 31;
	}
}
