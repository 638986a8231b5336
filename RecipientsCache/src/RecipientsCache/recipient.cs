/*
 * Recipient holds one cached contact as public fields, and RecipientList is a plain List of them.
 */
namespace RecipientsCache
{
	using System.Collections.Generic;

	public partial class Recipient
	{
		/// <summary>
		/// The field names match the person, source and recipient column names that the migrator
		/// copies.
		/// </summary>
		public int RecipientsSourceType;
		public int ProfileId;
		public string ProfileName;
		public string Id;
		public string DisplayName;
		public string FirstName;
		public string LastName;
		public string Organization;
		public string Address;
		public string EmailItemDisplayName;
		public string EmailItemEmail;
		public int EmailItemCategory;
		public string IMItemDisplayName;
		public string IMItemEmail;
		public string PhoneItemPhoneNumber;
		public int PhoneItemCategory;
		public string CompanyItemDisplayName;
		public string CompanyItemAddress;
		public string RecentUsedTime;
		public bool fIsSelected;
		public bool fIsGroup;
		public bool fIsDefault;

		public Recipient()
		{
		}
	}

	/// <summary>
	/// Names the indexer Item as the default member; List&lt;T&gt; already supplies it.
	/// </summary>
	[System.Reflection.DefaultMember("Item")]
	public class RecipientList : System.Collections.Generic.List<RecipientsCache.Recipient> { }
}
