/*
 * Tests WzRecipientsCache against a real SQLite file in a fresh temp folder for each test,
 * checking both what the API returns and, through separate raw connections, what is stored.
 * Created must run first in every test except the migration one, which writes an old-layout file
 * by hand and lets the first read upgrade it. Saves work per source, a profile id plus a profile
 * name: a save replaces the recipients of the sources it lists, Insert only adds, and DeleteSource
 * removes one source. Two tests give the cache a native callback block whose IsAborted entry stops
 * a save partway through.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using RecipientsCache;
using WzWXF;
using Xunit;
using ProfileID = WzSDK.ProfileID;
using SourceType = WzSDK.RecipientsSourceType;

namespace Tests.RecipientsCache
{
    public class RecipientsCacheTests : IDisposable
    {
        /// <summary>
        /// A new GUID per instance gives each test its own folder, since xUnit builds a fresh
        /// instance of the class for every test.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "rcache-" + Guid.NewGuid().ToString("N"));
        private readonly string path;
        private readonly WzRecipientsCache cache;

        public RecipientsCacheTests()
        {
            // The database sits in a "sub" folder that does not exist yet, so CreateDataBase has
            // to create the folder itself. Deleting dir later removes both.
            path = Path.Combine(dir, "sub", "cache.db");
            cache = new WzRecipientsCache(path);
        }

        public void Dispose()
        {
            // The cache is disposed before the folder goes, so the recursive delete comes after
            // the cache is done with the file.
            cache.Dispose();
            if (Directory.Exists(dir))
            {
                Directory.Delete(dir, true);
            }
        }

        /// <summary>
        /// Builds one email recipient. The same name fills DisplayName and EmailItemDisplayName,
        /// and Id stays null unless one is given.
        /// </summary>
        private static Recipient Email(int profileId, string profile, string name, string email, string id = null)
        {
            return new Recipient
            {
                RecipientsSourceType = SourceType.ContactItemContactMethodEmail,
                ProfileId = profileId,
                ProfileName = profile,
                DisplayName = name,
                EmailItemEmail = email,
                EmailItemDisplayName = name,
                Id = id,
            };
        }

        private RecipientList Read(WzRecipientViews view, WzSvcProviderIDs spid = WzSvcProviderIDs.SPID_NULL)
        {
            RecipientList list = null;
            // A failed read fails the test, with the cache's last error as the message.
            Assert.True(cache.GetRecipientList(view, spid, ref list), cache.GetLastError());
            return list;
        }

        /// <summary>
        /// Opens its own connection to the same file, so tests can inspect raw column types and
        /// counts beside the cache. count(*) comes back as a long, hence the 1L and 2L literals.
        /// </summary>
        private object Scalar(string sql)
        {
            using (var con = new SQLiteConnection("Data Source=" + path + ";Version=3;"))
            {
                con.Open();
                return new SQLiteCommand(sql, con).ExecuteScalar();
            }
        }

        private void Created()
        {
            Assert.True(cache.CreateDataBase(), cache.GetLastError());
        }

        [Fact]
        public void CreateDataBase_MakesFolderFileSchemaAndVersion_DeleteRemovesIt()
        {
            // No file exists before creation. Afterwards user_version is 1 and each of the three
            // views reads back empty.
            Assert.False(cache.IsDataFileExisted());
            Created();

            Assert.True(cache.IsDataFileExisted());
            Assert.Equal(1L, Convert.ToInt64(Scalar("PRAGMA user_version;")));
            Assert.Empty(Read(WzRecipientViews.wzrvAll));
            Assert.Empty(Read(WzRecipientViews.wzrvEmail));
            Assert.Empty(Read(WzRecipientViews.wzrvAllNoOutlookCompanySource));
            // A second CreateDataBase on an existing file still succeeds, and DeleteDataBase
            // succeeds whether or not the file is there.
            Assert.True(cache.CreateDataBase());

            Assert.True(cache.DeleteDataBase());
            Assert.False(File.Exists(path));
            Assert.True(cache.DeleteDataBase());
        }

        [Fact]
        public void SaveReplacesEachSourcesRecipients_ReadBackByView()
        {
            Created();
            var company = Email(ProfileID.MicrosoftOutlook, "work", "Sales Desk", "sales@example.org", "o3");
            // Only this Outlook recipient carries a company name, and the
            // wzrvAllNoOutlookCompanySource view leaves it out: four are saved and three come
            // back.
            company.CompanyItemDisplayName = "Example Ltd";
            Assert.True(cache.SaveRecipientList(new RecipientList
            {
                Email(ProfileID.MicrosoftOutlook, "work", "Ada", "ada@example.org", "o1"),
                Email(ProfileID.MicrosoftOutlook, "work", "Alan", "alan@example.org", "o2"),
                company,
                Email(ProfileID.Other, "home", "Grace", "grace@example.org", "h1"),
            }), cache.GetLastError());

            var all = Read(WzRecipientViews.wzrvAll);
            Assert.Equal(new[] { "Ada", "Alan", "Grace", "Sales Desk" }, all.Select(r => r.DisplayName).OrderBy(n => n));
            var ada = all.Single(r => r.DisplayName == "Ada");
            Assert.Equal(("o1", "ada@example.org", "work", ProfileID.MicrosoftOutlook), (ada.Id, ada.EmailItemEmail, ada.ProfileName, ada.ProfileId));

            // Passing the Outlook profile id as the provider id limits the email view to that
            // source: o1, o2 and o3, without Grace's h1.
            var outlookEmail = Read(WzRecipientViews.wzrvEmail, (WzSvcProviderIDs)ProfileID.MicrosoftOutlook);
            Assert.Equal(new[] { "o1", "o2", "o3" }, outlookEmail.Select(r => r.Id).OrderBy(i => i));
            Assert.Equal(3, Read(WzRecipientViews.wzrvAllNoOutlookCompanySource).Count);

            // Saving the work source again keeps Ada (with her new id), drops the others of that
            // source and leaves the home source alone.
            Assert.True(cache.SaveRecipientList(new RecipientList { Email(ProfileID.MicrosoftOutlook, "work", "Ada", "ada@example.org", "o1b") }));
            all = Read(WzRecipientViews.wzrvAll);
            Assert.Equal(new[] { "Ada:o1b", "Grace:h1" }, all.Select(r => r.DisplayName + ":" + r.Id).OrderBy(n => n));
        }

        [Fact]
        public void InsertAddsToASourceWithoutRemovingOrDuplicating()
        {
            Created();
            // Ada is saved first with id "1". The insert then brings Alan as "2" and Ada again as
            // "1", and the result holds each id once.
            Assert.True(cache.SaveRecipientList(new RecipientList { Email(ProfileID.Other, "home", "Ada", "ada@example.org", "1") }));
            Assert.True(cache.InsertCacheWithRecipientList(new RecipientList
            {
                Email(ProfileID.Other, "home", "Alan", "alan@example.org", "2"),
                Email(ProfileID.Other, "home", "Ada", "ada@example.org", "1"),
            }), cache.GetLastError());

            Assert.Equal(new[] { "1", "2" }, Read(WzRecipientViews.wzrvAll).Select(r => r.Id).OrderBy(i => i));
        }

        [Fact]
        public void DeleteSourceRemovesItsRecipientsAndPersons_ALaterSourceStartsEmpty()
        {
            Created();
            Assert.True(cache.SaveRecipientList(new RecipientList
            {
                Email(ProfileID.Other, "home", "Grace", "grace@example.org"),
                Email(ProfileID.MicrosoftOutlook, "work", "Ada", "ada@example.org"),
            }));

            // Deleting the Outlook work source leaves one recipient row and one person row, so
            // Ada's person row goes together with her recipient.
            Assert.True(cache.DeleteSource(ProfileID.MicrosoftOutlook, "work"), cache.GetLastError());
            Assert.Equal(new[] { "Grace" }, Read(WzRecipientViews.wzrvAll).Select(r => r.DisplayName));
            Assert.Equal(1L, Scalar("SELECT count(*) FROM RecipientsTable;"));
            Assert.Equal(1L, Scalar("SELECT count(*) FROM PersonsTable;"));

            // The freed source id is taken again; none of the deleted recipients may come back with it.
            Assert.True(cache.SaveRecipientList(new RecipientList { Email(ProfileID.Other, "other", "Alan", "alan@example.org") }));
            // Two names, not three: Ada does not come back under the reused source id.
            Assert.Equal(new[] { "Alan", "Grace" }, Read(WzRecipientViews.wzrvAll).Select(r => r.DisplayName).OrderBy(n => n));
        }

        [Fact]
        public void UpdateRecentUsedTimeStampsOnlyTheGivenRecipients()
        {
            Created();
            // The freshly created schema reports the RecentUsedTime column.
            Assert.True(cache.QueryExistsRecentUsedTimeField());
            Assert.True(cache.SaveRecipientList(new RecipientList
            {
                Email(ProfileID.Other, "home", "Ada", "ada@example.org"),
                Email(ProfileID.Other, "home", "Alan", "alan@example.org"),
            }));

            Assert.True(cache.UpdateRecentUsedTime(new RecipientList { Email(ProfileID.Other, "home", "Ada", "ada@example.org") }), cache.GetLastError());

            var all = Read(WzRecipientViews.wzrvAll);
            var used = DateTime.Parse(all.Single(r => r.DisplayName == "Ada").RecentUsedTime, System.Globalization.CultureInfo.InvariantCulture);
            // Only Ada was passed to the update. Her time lies within five minutes of UtcNow, so
            // it is written in UTC, while Alan's stays null.
            Assert.True(Math.Abs((used - DateTime.UtcNow).TotalMinutes) < 5);
            Assert.Null(all.Single(r => r.DisplayName == "Alan").RecentUsedTime);
        }

        [Fact]
        public void GetRecipientListMigratesAnOldPlainTextFile()
        {
            // The folder is made by hand and no user_version is set, so the file keeps the
            // plain-text layout with SQLite's default version of 0.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (var con = new SQLiteConnection("Data Source=" + path + ";Version=3;"))
            {
                con.Open();
                new SQLiteCommand(@"
                    CREATE TABLE PersonsTable (PersonId INTEGER PRIMARY KEY, DisplayName TEXT, FirstName TEXT, LastName TEXT, Organization TEXT, Address TEXT, CompanyItemDisplayName TEXT, CompanyItemAddress TEXT);
                    CREATE TABLE SourcesTable (SourceId INTEGER PRIMARY KEY, ProfileId INT NOT NULL, ProfileName TEXT);
                    CREATE TABLE RecipientsTable (RecipientId INTEGER PRIMARY KEY, PersonId INTEGER NOT NULL, SourceId INTEGER NOT NULL, RecipientsSourceType INT NOT NULL, EmailItemDisplayName TEXT, EmailItemEmail TEXT, EmailItemCategory INT, IMItemDisplayName TEXT, IMItemEmail TEXT, PhoneItemPhoneNumber TEXT, PhoneItemCategory INT, fIsSelected BIT, fIsGroup BIT, fIsDefault BIT, Id NVARCHAR, RecentUsedTime TEXT);
                    CREATE VIEW View_ForAll AS SELECT * FROM RecipientsTable;
                    INSERT INTO PersonsTable (PersonId, DisplayName, LastName) VALUES (7, 'Ada', 'Lovelace'), (9, 'Alan', 'Turing');
                    INSERT INTO SourcesTable VALUES (4, 1, 'work');
                    INSERT INTO RecipientsTable (RecipientId, PersonId, SourceId, RecipientsSourceType, EmailItemEmail, Id, RecentUsedTime)
                        VALUES (1, 9, 4, 1, 'alan@example.org', 'x9', '2020-01-02 03:04:05'), (2, 7, 4, 1, 'ada@example.org', 'x7', NULL);", con).ExecuteNonQuery();
            }

            // This first read is what upgrades the file. Afterwards the values read back
            // unchanged, the stored time text is kept as it was, user_version is 1 and DisplayName
            // is stored as a blob.
            var all = Read(WzRecipientViews.wzrvAll);

            Assert.Equal(new[] { "Ada Lovelace ada@example.org x7 work", "Alan Turing alan@example.org x9 work" },
                all.Select(r => r.DisplayName + " " + r.LastName + " " + r.EmailItemEmail + " " + r.Id + " " + r.ProfileName).OrderBy(s => s));
            Assert.Equal("2020-01-02 03:04:05", all.Single(r => r.Id == "x9").RecentUsedTime);
            Assert.Equal(1L, Convert.ToInt64(Scalar("PRAGMA user_version;")));
            Assert.Equal("blob", Scalar("SELECT typeof(DisplayName) FROM PersonsTable WHERE PersonId = 7;"));
            // The source row was written with ProfileId 1, and Ada's x7 must show under the
            // Outlook filter of the email view.
            Assert.Single(Read(WzRecipientViews.wzrvEmail, (WzSvcProviderIDs)ProfileID.MicrosoftOutlook), r => r.Id == "x7");
        }

        [Fact]
        public void SmsViewIsRefusedWithItsError()
        {
            Created();
            RecipientList list = null;

            // The SMS view fails with a fixed message and still hands back an empty list, not
            // null, through the ref argument.
            Assert.False(cache.GetRecipientList(WzRecipientViews.wzrvSMS, WzSvcProviderIDs.SPID_NULL, ref list));
            Assert.Equal("Do not support SMS", cache.GetLastError());
            Assert.Empty(list);
        }

        [Fact]
        public void ValuesAreStoredEncryptedExceptTheExcludedColumns_AndReadBackPlain()
        {
            Created();
            Assert.True(cache.SaveRecipientList(new RecipientList { Email(ProfileID.Other, "home", "Ada", "ada@example.org", "id-7") }));

            // In the raw bytes of a protected column the first byte is 1 and the address text does
            // not appear. ProfileName is a blob as well, while Id and RecipientsSourceType stay
            // plain text and an integer.
            var stored = (byte[])Scalar("SELECT EmailItemEmail FROM RecipientsTable;");
            Assert.Equal(1, stored[0]);
            Assert.DoesNotContain("ada@", Encoding.UTF8.GetString(stored));
            Assert.Equal("blob", Scalar("SELECT typeof(ProfileName) FROM SourcesTable;"));
            Assert.Equal("id-7", Scalar("SELECT Id FROM RecipientsTable;"));
            Assert.Equal(SourceType.ContactItemContactMethodEmail, Convert.ToInt32(Scalar("SELECT RecipientsSourceType FROM RecipientsTable;")));

            var ada = Read(WzRecipientViews.wzrvAll).Single();
            Assert.Equal(("Ada", "ada@example.org", "home", "id-7"), (ada.DisplayName, ada.EmailItemEmail, ada.ProfileName, ada.Id));
        }

        [Fact]
        public void PersonsThatNoRecipientUsesAnyMoreAreRemoved()
        {
            Created();
            Assert.True(cache.SaveRecipientList(new RecipientList
            {
                Email(ProfileID.Other, "home", "Ada", "ada@example.org"),
                Email(ProfileID.Other, "home", "Alan", "alan@example.org"),
            }));
            // The second save keeps only Ada, so Alan's person row, used by no recipient any more,
            // is removed and the count drops from 2 to 1.
            Assert.Equal(2L, Scalar("SELECT count(*) FROM PersonsTable;"));

            Assert.True(cache.SaveRecipientList(new RecipientList { Email(ProfileID.Other, "home", "Ada", "ada@example.org") }));

            Assert.Equal(1L, Scalar("SELECT count(*) FROM PersonsTable;"));
        }

        [Fact]
        public void InstantMessagingRecipientsLoseTheDefaultFlag()
        {
            Created();
            var email = Email(ProfileID.Other, "home", "Ada", "ada@example.org");
            // The IM entry shares Ada's name and has no email address. Both entries ask to be the
            // default, and only the email entry keeps the flag after the round trip.
            var im = Email(ProfileID.Other, "home", "Ada", null);
            im.RecipientsSourceType = SourceType.ContactItemContactMethodIMAddress;
            im.IMItemEmail = "ada@chat.example.org";
            email.fIsDefault = im.fIsDefault = true;
            Assert.True(cache.SaveRecipientList(new RecipientList { email, im }));

            var all = Read(WzRecipientViews.wzrvAll);
            Assert.True(all.Single(r => r.RecipientsSourceType == SourceType.ContactItemContactMethodEmail).fIsDefault);
            Assert.False(all.Single(r => r.IMItemEmail == "ada@chat.example.org").fIsDefault);
        }

        [Fact]
        public void ProfileIdsBetweenOutlookAndCountAreFoldedIntoOther()
        {
            Created();
            Assert.True(cache.SaveRecipientList(new RecipientList
            {
                Email(ProfileID.MicrosoftOutlook + 4, "cloud", "Ada", "ada@example.org"),
                Email(ProfileID.MicrosoftOutlook, "work", "Alan", "alan@example.org"),
            }));

            var all = Read(WzRecipientViews.wzrvAll);
            Assert.Equal(ProfileID.Other, all.Single(r => r.DisplayName == "Ada").ProfileId);
            Assert.Equal(ProfileID.MicrosoftOutlook, all.Single(r => r.DisplayName == "Alan").ProfileId);
        }

        [Fact]
        public void AbortedSaveRemovesTheSourceItWasReplacing()
        {
            Created();
            Assert.True(cache.SaveRecipientList(new RecipientList { Email(ProfileID.Other, "home", "Ada", "ada@example.org") }));
            // This callback answers 1 on every call, so the save of the home source is stopped at
            // once.
            WzIsAbortedCallback aborted = () => 1;
            // The unmanaged block holds a WzWxfCloudCallback with only IsAborted set, and its
            // address is what the cache receives.
            IntPtr link = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WzWxfCloudCallback)));
            Marshal.StructureToPtr(new WzWxfCloudCallback { IsAborted = Marshal.GetFunctionPointerForDelegate(aborted) }, link, false);
            // RegisterCallback takes the host's native pointer; reflection hands it over without unsafe code.
            Assert.True((bool)typeof(WzRecipientsCache).GetMethod("RegisterCallback").Invoke(cache, new object[] { link }));
            cache.SaveRecipientList(new RecipientList { Email(ProfileID.Other, "home", "Alan", "alan@example.org") });
            // Unregistering comes before the block is freed, and KeepAlive holds the delegate
            // until then, because the function pointer alone does not keep the delegate from being
            // collected.
            cache.UnregisterCallback();
            Marshal.FreeHGlobal(link);
            GC.KeepAlive(aborted);

            // Ada's earlier home source is gone too, rather than kept as it was: no recipients and
            // no source rows remain.
            Assert.Empty(Read(WzRecipientViews.wzrvAll));
            Assert.Equal(0L, Scalar("SELECT count(*) FROM SourcesTable;"));
        }

        [Fact]
        public void AbortInsideOneSourceLeavesTheSourcesAfterItAlone()
        {
            Created();
            Assert.True(cache.SaveRecipientList(new RecipientList
            {
                Email(ProfileID.Other, "home", "Ada", "ada@example.org"),
                Email(ProfileID.MicrosoftOutlook, "work", "Grace", "grace@example.org"),
            }));
            int calls = 0;
            // Asked once for the home source and once per item: the abort comes at its second item.
            WzIsAbortedCallback aborted = () => ++calls >= 3 ? 1 : 0;
            IntPtr link = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WzWxfCloudCallback)));
            Marshal.StructureToPtr(new WzWxfCloudCallback { IsAborted = Marshal.GetFunctionPointerForDelegate(aborted) }, link, false);
            typeof(WzRecipientsCache).GetMethod("RegisterCallback").Invoke(cache, new object[] { link });
            cache.SaveRecipientList(new RecipientList
            {
                Email(ProfileID.Other, "home", "Ada", "ada@example.org"),
                Email(ProfileID.Other, "home", "Alan", "alan@example.org"),
                Email(ProfileID.MicrosoftOutlook, "work", "Grace", "grace@example.org"),
            });
            cache.UnregisterCallback();
            Marshal.FreeHGlobal(link);
            GC.KeepAlive(aborted);

            // Calls 1 and 2 (the home source, then Ada) pass, and call 3 at Alan aborts. The home
            // source is dropped together with Ada, while the work source saved earlier still holds
            // Grace.
            Assert.Equal(new[] { "Grace" }, Read(WzRecipientViews.wzrvAll).Select(r => r.DisplayName));
        }
    }
}
