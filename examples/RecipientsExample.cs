using System;
using RecipientsCache;

namespace Examples
{
    /// <summary>
    /// `examples recipients PATH`: creates an encrypted recipients cache at PATH, saves two
    /// recipients of an Outlook source and one of another source, reads them back through the
    /// views, deletes the Outlook source and prints what is left.
    /// </summary>
    internal static class RecipientsExample
    {
        public static int Run(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: examples recipients <cache file>");
                return 2;
            }

            using (var cache = new WzRecipientsCache(args[0]))
            {
                if (!cache.CreateDataBase())
                {
                    return Fail(cache);
                }

                var list = new RecipientList
                {
                    Make(WzSDK.ProfileID.MicrosoftOutlook, "work@outlook", "Ada Lovelace", "ada@example.org", "id-1"),
                    Make(WzSDK.ProfileID.MicrosoftOutlook, "work@outlook", "Alan Turing", "alan@example.org", "id-2"),
                    Make(WzSDK.ProfileID.Other, "home", "Grace Hopper", "grace@example.org", "id-3"),
                };
                if (!cache.SaveRecipientList(list))
                {
                    return Fail(cache);
                }

                if (!Print(cache, "all", WzWXF.WzRecipientViews.wzrvAll, WzWXF.WzSvcProviderIDs.SPID_NULL)
                    || !Print(cache, "email, Outlook only", WzWXF.WzRecipientViews.wzrvEmail, (WzWXF.WzSvcProviderIDs)WzSDK.ProfileID.MicrosoftOutlook))
                {
                    return Fail(cache);
                }

                if (!cache.DeleteSource(WzSDK.ProfileID.MicrosoftOutlook, "work@outlook")
                    || !Print(cache, "after deleting the Outlook source", WzWXF.WzRecipientViews.wzrvAll, WzWXF.WzSvcProviderIDs.SPID_NULL))
                {
                    return Fail(cache);
                }
            }
            return 0;
        }

        private static Recipient Make(int profileId, string profileName, string name, string email, string id)
        {
            return new Recipient
            {
                RecipientsSourceType = WzSDK.RecipientsSourceType.ContactItemContactMethodEmail,
                ProfileId = profileId,
                ProfileName = profileName,
                DisplayName = name,
                EmailItemDisplayName = name,
                EmailItemEmail = email,
                Id = id,
                fIsDefault = true,
            };
        }

        private static bool Print(WzRecipientsCache cache, string title, WzWXF.WzRecipientViews view, WzWXF.WzSvcProviderIDs spid)
        {
            RecipientList list = null;
            if (!cache.GetRecipientList(view, spid, ref list))
            {
                return false;
            }
            Console.WriteLine(title + ": " + list.Count);
            foreach (Recipient r in list)
            {
                Console.WriteLine("  " + r.Id + "  " + r.DisplayName + " <" + r.EmailItemEmail + ">  profile " + r.ProfileId + " " + r.ProfileName);
            }
            return true;
        }

        private static int Fail(WzRecipientsCache cache)
        {
            Console.Error.WriteLine("recipients: " + cache.GetLastError());
            return 1;
        }
    }
}
