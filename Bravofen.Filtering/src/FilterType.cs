/*
 * Enumerates filter kinds; None is first, so it is the enum's default value.
 */
namespace Bravofen.Filtering
{
    public enum FilterType
    {
        None,
        Lowpass,
        Highpass,
        Bandpass,
        Notch,
    }
}
