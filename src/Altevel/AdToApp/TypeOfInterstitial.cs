/*
 * Kinds of interstitial ad: image, video, or Default as a third choice.
 */
namespace Altevel.AdToApp
{
	public enum TypeOfInterstitial
	{
		Image,
		Video,
		Default
	}
}
