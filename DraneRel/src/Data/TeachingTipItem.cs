using System;
using System.Xml;
using DraneRel.Utils;

namespace DraneRel.Data
{
    /// <summary>
    /// One tip of the teaching tip file, read from an element such as
    /// &lt;teachingTip guid="{...}" target="RIB_ZIP_FILES" maxCount="3" interval="7"&gt;
    /// &lt;title&gt;...&lt;/title&gt;&lt;content&gt;...&lt;/content&gt;&lt;/teachingTip&gt;.
    /// target names the ribbon command the tip points at; maxCount (default 1) is how often it is
    /// shown at most, interval (default 0) the days between two showings.
    /// </summary>
    public class TeachingTipItem
    {
        public TeachingTipItem(XmlNode node, TeachingTipLoadOperation operation)
        {
            Guid = node.Attributes?.GetNamedItem("guid")?.Value;
            Target = node.Attributes?.GetNamedItem("target")?.Value;
            MaxShowCount = ReadInt(node, "maxCount", 1);
            IntervalDays = ReadInt(node, "interval", 0);
            Title = node["title"]?.InnerText;
            Content = node["content"]?.InnerText;
        }

        public string Guid { get; private set; }
        public string Target { get; private set; }
        public string Title { get; private set; }
        public string Content { get; private set; }
        public int MaxShowCount { get; private set; }
        public int IntervalDays { get; private set; }

        /// <summary>
        /// False when the tip has no guid or the DisableTeachingTip policy is set, when it has
        /// been shown MaxShowCount times, or when it was last shown fewer than IntervalDays days
        /// ago.
        /// </summary>
        public bool ShouldShowUp()
        {
            if (string.IsNullOrEmpty(Guid) || RegeditOperation.GetIsDisableTeachingTip())
            {
                return false;
            }

            if (RegeditOperation.GetTeachingTipShownCount(Guid) >= MaxShowCount)
            {
                return false;
            }

            return (DateTime.Now.Date - RegeditOperation.GetTeachingTipLastRunDate(Guid).Date).Days >= IntervalDays;
        }

        private static int ReadInt(XmlNode node, string name, int defaultValue)
        {
            return int.TryParse(node.Attributes?.GetNamedItem(name)?.Value, out var value) ? value : defaultValue;
        }
    }
}
