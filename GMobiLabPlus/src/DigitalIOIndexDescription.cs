/*
 * Gives eight digital I/O channels fixed indexes 0 to 7, with the four In entries before the four
 * InOut entries.
 */
namespace GMobiLabPlus
{
  public enum DigitalIOIndexDescription
  {
    In1=0,
    In2=1,
    In3=2,
    In4=3,
    InOut1 = 4,
    InOut2=5,
    InOut3 = 6,
    InOut4=7
  }
}
