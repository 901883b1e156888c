namespace gSCOPE_qtLib {
/// <summary>
/// The different shadow styles (QFrame::Shadow).
/// 
/// see http://doc.qt.io/qt-5/qframe.html#Shadow-enum
/// </summary>
public enum Shadow
{ /// <summary>
  /// plain line
  /// </summary>
  Plain = 0x0010,
  /// <summary>
  /// raised shadow effect
  /// </summary>
  Raised = 0x0020,
  /// <summary>
  /// sunken shadow effect
  /// </summary>
  Sunken = 0x0030
}
}
