/*
 * Builds a Recipient from the current row of a SQLite reader. Each column is read by its name and
 * passed, together with that name, to WzRecipientsCacheDB.WzRecipientsCacheDecrypt. ToText, ToInt
 * or ToBool then converts the result, and all three rely on Column turning DBNull into null.
 */
namespace RecipientsCache
{
	using System;
	using System.Data.SQLite;

	public partial class Recipient
	{
		/// <summary>
		/// Maps one row of a cache view, decrypting each column under its own name.
		/// </summary>
		public Recipient(SQLiteDataReader reader)
		{
			RecipientsSourceType = ToInt(reader, "RecipientsSourceType");
			ProfileId = ToInt(reader, "ProfileId");
			ProfileName = ToText(reader, "ProfileName");
			Id = ToText(reader, "Id");
			DisplayName = ToText(reader, "DisplayName");
			FirstName = ToText(reader, "FirstName");
			LastName = ToText(reader, "LastName");
			Organization = ToText(reader, "Organization");
			Address = ToText(reader, "Address");
			EmailItemDisplayName = ToText(reader, "EmailItemDisplayName");
			EmailItemEmail = ToText(reader, "EmailItemEmail");
			EmailItemCategory = ToInt(reader, "EmailItemCategory");
			IMItemDisplayName = ToText(reader, "IMItemDisplayName");
			IMItemEmail = ToText(reader, "IMItemEmail");
			PhoneItemPhoneNumber = ToText(reader, "PhoneItemPhoneNumber");
			PhoneItemCategory = ToInt(reader, "PhoneItemCategory");
			CompanyItemDisplayName = ToText(reader, "CompanyItemDisplayName");
			CompanyItemAddress = ToText(reader, "CompanyItemAddress");
			RecentUsedTime = ToText(reader, "RecentUsedTime");
			fIsSelected = ToBool(reader, "fIsSelected");
			fIsGroup = ToBool(reader, "fIsGroup");
			fIsDefault = ToBool(reader, "fIsDefault");
		}

		/// <summary>
		/// Decrypts before the null check, so a DBNull that the decryptor returns also becomes
		/// null, and each converter needs only one null test.
		/// </summary>
		private static object Column(SQLiteDataReader reader, string name)
		{
			object value = WzRecipientsCacheDB.WzRecipientsCacheDecrypt(reader[name], name);
			return value == DBNull.Value ? null : value;
		}

		/// <summary>
		/// NULL stays null rather than becoming an empty string.
		/// </summary>
		private static string ToText(SQLiteDataReader reader, string name)
		{
			object value = Column(reader, name);
			return value == null ? null : Convert.ToString(value);
		}

		/// <summary>
		/// NULL reads as 0; any other value goes to Convert.ToInt32, which throws on text that is
		/// not a number.
		/// </summary>
		private static int ToInt(SQLiteDataReader reader, string name)
		{
			object value = Column(reader, name);
			return value == null ? 0 : Convert.ToInt32(value);
		}

		/// <summary>
		/// NULL reads as false; any other value goes to Convert.ToBoolean.
		/// </summary>
		private static bool ToBool(SQLiteDataReader reader, string name)
		{
			object value = Column(reader, name);
			return value != null && Convert.ToBoolean(value);
		}
	}
}
