/*
 * Enumerates the two filter response families, Butterworth and Bessel.
 */
namespace Bravofen.Filtering
{
    public enum FilterCharacteristic
    {
        Butterworth,
        Bessel
    }
}
