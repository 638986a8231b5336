/// <summary>
/// The SQL that WzRecipientsCacheDB's helpers run. The SELECTs get their WHERE from AddWhereCondition;
/// DeleteRecipientsNotInListRequest gets its id list between the parentheses and its source id in place of the '?'.
/// </summary>
internal partial class WzRecipientsCacheDB {
    // GetSourceId
    internal static readonly char[] SelectSourceIdRequest = "SELECT [SourceId] FROM [SourcesTable]".ToCharArray();
    internal static readonly char[] InsertSourceRequest = "INSERT INTO [SourcesTable] ([ProfileId], [ProfileName]) VALUES (@ProfileId, @ProfileName)".ToCharArray();

    // GetPersonId and ExecuteRecipientCommand
    internal static readonly char[] SelectPersonIdRequest = "SELECT [PersonId] FROM [PersonsTable]".ToCharArray();
    internal static readonly char[] InsertPersonRequest = "INSERT INTO [PersonsTable] ([DisplayName], [FirstName], [LastName], [Organization], [Address], [CompanyItemDisplayName], [CompanyItemAddress]) VALUES (@DisplayName, @FirstName, @LastName, @Organization, @Address, @CompanyItemDisplayName, @CompanyItemAddress)".ToCharArray();

    // SaveRecipient
    internal static readonly char[] SelectRecipientIdRequest = "SELECT [RecipientId] FROM [RecipientsTable]".ToCharArray();
    internal static readonly char[] UpdateRecipientRequest = "UPDATE [RecipientsTable] SET [PersonId] = @PersonId, [SourceId] = @SourceId, [RecipientsSourceType] = @RecipientsSourceType, [EmailItemDisplayName] = @EmailItemDisplayName, [EmailItemEmail] = @EmailItemEmail, [EmailItemCategory] = @EmailItemCategory, [IMItemDisplayName] = @IMItemDisplayName, [IMItemEmail] = @IMItemEmail, [PhoneItemPhoneNumber] = @PhoneItemPhoneNumber, [PhoneItemCategory] = @PhoneItemCategory, [fIsSelected] = @fIsSelected, [fIsGroup] = @fIsGroup, [fIsDefault] = @fIsDefault, [Id] = @Id WHERE [RecipientId] = @RecipientId".ToCharArray();
    internal static readonly char[] InsertRecipientRequest = "INSERT INTO [RecipientsTable] ([PersonId], [SourceId], [RecipientsSourceType], [EmailItemDisplayName], [EmailItemEmail], [EmailItemCategory], [IMItemDisplayName], [IMItemEmail], [PhoneItemPhoneNumber], [PhoneItemCategory], [fIsSelected], [fIsGroup], [fIsDefault], [Id]) VALUES (@PersonId, @SourceId, @RecipientsSourceType, @EmailItemDisplayName, @EmailItemEmail, @EmailItemCategory, @IMItemDisplayName, @IMItemEmail, @PhoneItemPhoneNumber, @PhoneItemCategory, @fIsSelected, @fIsGroup, @fIsDefault, @Id)".ToCharArray();

    // ExecuteProfileCommand: removes one source; its recipients go with it (ON DELETE CASCADE).
    internal static readonly char[] DeleteSourceRequest = "DELETE FROM [SourcesTable] WHERE [ProfileId] = @ProfileId AND [ProfileName] = @ProfileName".ToCharArray();

    // ExecuteRecipientCommand: stamps the time a recipient was last used.
    internal static readonly char[] UpdateRecentUsedTimeRequest = "UPDATE [RecipientsTable] SET [RecentUsedTime] = datetime('now') WHERE [PersonId] = @PersonId AND [EmailItemEmail] = @EmailItemEmail".ToCharArray();

    // ExecuteIdListCommand: drops the recipients of one source that are not in the id list.
    internal static readonly char[] DeleteRecipientsNotInListRequest = "DELETE FROM [RecipientsTable] WHERE [RecipientId] NOT IN () AND [SourceId] = ?".ToCharArray();

    /// <summary>
    /// The three views the readers query: all recipients, those with an email address, and all
    /// but the company directory entries of the Outlook profile.
    /// </summary>
    internal static unsafe string[] GetCreateViewRequests(RecipientsCache.WzEncryptedRecipientsCacheDBRequestsV2* s) => new string[] {
        GetCreateViewRequest(s),
        "CREATE VIEW [View_ForEmail] AS SELECT * FROM [View_ForAll] WHERE [EmailItemEmail] IS NOT NULL;",
        "CREATE VIEW [View_ForAllNoOutlookCompanySource] AS SELECT * FROM [View_ForAll] WHERE NOT ([ProfileId] = " + WzSDK.ProfileID.MicrosoftOutlook + " AND [CompanyItemDisplayName] IS NOT NULL);",
    };
}
