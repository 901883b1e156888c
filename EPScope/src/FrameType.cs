namespace EPScope
{
    /// <summary>
    /// The possible frame types: TargetEP, NonTargetEP or Significance
    /// </summary>
    public enum FrameType
    {
        /// <summary>A Target EP frame</summary>
        TargetEP = 0,
        /// <summary>A NonTarget EP frame</summary>
        NonTargetEP = 1,
        /// <summary>Statistical Tests </summary>
        Significance = 2
    }
}
