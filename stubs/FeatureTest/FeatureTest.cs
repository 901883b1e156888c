// Stand-in for the dongle licence check (outside code that cannot be had here).
// It always refuses: no feature is available and the check counts as failed.
namespace FendaRel
{
	public static class FeatureTest
	{
		public static bool Failed => true;

		public static bool IsFeatureAvailable(string featureName) => false;
	}
}
