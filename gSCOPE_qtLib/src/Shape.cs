namespace gSCOPE_qtLib {
/// <summary>
/// The different frame shapes (QFrame::Shape).
/// 
/// see http://doc.qt.io/qt-5/qframe.html#Shape-enum
/// </summary>
public enum Shape
{ /// <summary>
  /// QFrame is not painted at all
  /// </summary>
  NoFrame = 0,
  /// <summary>
  /// The QFrame outlines itself using a plain line and no 3D effect
  /// </summary>
  Box = 1,
  /// <summary>
  /// The QFrame outlines itself using a shaded panel effect
  /// </summary>
  Panel = 2,
  /// <summary>
  /// The QFrame outlines itself using a shaded panel effect
  /// which is similar to that used by QStyle::PE_Frame.
  /// </summary>
  WinPanel = 3,
  /// <summary>
  /// The QFrame is a horizontal line in shadow
  /// </summary>
  HLine = 4,
  /// <summary>
  /// The QFrame is a vertical line in shadow
  /// </summary>
  VLine = 5,
  /// <summary>
  /// The style proposes a shape itself.
  /// </summary>
  StyledPanel = 6
}
}
