using System.Collections.Generic;

namespace VelnoNor.FifaTracker.Comparer
{
    /// <summary>
    /// One group of compared figures, in display order.
    /// </summary>
    public class ComparerGroup
    {
        public List<PlayerCompareItem> Items { get; } = new List<PlayerCompareItem>();
    }

    /// <summary>
    /// One figure of both players, each side marked when it is the better one.
    /// </summary>
    public class PlayerCompareItem
    {
        public string Attribute { get; set; }
        public CompareValue Player1 { get; } = new CompareValue();
        public CompareValue Player2 { get; } = new CompareValue();
    }

    public class CompareValue
    {
        public float Value { get; set; }
        public bool IsBetter { get; set; }
    }
}
