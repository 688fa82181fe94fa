/*
 * Three NFC states for the time clock: standard, success and failed.
 */
namespace Time.ViewModels.TimeClockSection
{
	public enum NfcEnum
    {
        standard,
        success,
		failed
	}
}
