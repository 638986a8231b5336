using System.Collections.Generic;

namespace DraneRel.Data
{
    /// <summary>
    /// The result of loading the teaching tip file: the tips that should show now.
    /// </summary>
    public class TeachingTipLoadOperation
    {
        public List<TeachingTipItem> Items { get; } = new List<TeachingTipItem>();
    }
}
