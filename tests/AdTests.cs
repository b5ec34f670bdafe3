/*
 * Each test starts a scene through Game, drives it with clicks, frame steps or direct enable
 * toggles, and then checks what AdToAppBinding recorded. The three records it checks are the
 * banners as text of size, position and margins, the content types started, and the ads shown.
 */
using AdToApp;
using Altevel;
using Altevel.AdToApp;
using UnityEngine;
using Xunit;

/// <summary>
/// Banners, the interstitial on enable and the mixed rotation.
/// </summary>
public class AdTests
{
    [Fact]
    public void TheMenuShowsABannerThatGoesWithItAndTheLoadingSceneAnInterstitial()
    {
        Game.Start(SceneManager.MENU_SCENE_ID);
        // Right after the menu loads there is one banner at position "1;0" with zero margins,
        // three content types have been started, and nothing has been shown yet.
        Assert.Equal(new[] { "320x50 at 1;0, margins 0 0 0 0" }, AdToAppBinding.Banners);
        Assert.Equal(new[] { "Interstitial", "Image", "Video" }, AdToAppBinding.Started);
        Assert.Empty(AdToAppBinding.Shown);

        // The click and the extra step take the game out of the menu; by then the banner list is
        // empty again and exactly one interstitial has been shown.
        Game.Click("Play");
        Engine.Step(Game.Frame);
        Assert.Empty(AdToAppBinding.Banners);
        Assert.Equal(new[] { "Interstitial" }, AdToAppBinding.Shown);

        // AddComponent sets the component up before Behaviour is assigned, so only the toggles
        // that come after the assignment run under AutoShow.
        var banner = new GameObject("Banner").AddComponent<AdToAppBanner>();
        banner.Behaviour = TypeOfAdBehaviour.AutoShow;
        banner.enabled = false;
        banner.enabled = true;
        banner.enabled = false;
        Assert.Equal(2, AdToAppBinding.Banners.Count);
    }

    [Fact]
    public void MixedAdsRotateImagesAndVideosByTheirPeriods()
    {
        Game.Start(SceneManager.MENU_SCENE_ID);
        var mixed = Object.FindObjectOfType<AdToAppMixed>();
        // Each call moves time on by one step of the given size and then turns the component off
        // and on again, so that its enable logic runs at the new time.
        void Enable(float after)
        {
            Engine.Step(after);
            mixed.enabled = false;
            mixed.enabled = true;
        }

        Enable(0);
        Assert.Single(AdToAppBinding.Shown);
        AdToAppBinding.Shown.Clear();
        // Only 100 seconds after the first show, nothing further is shown.
        Enable(100);
        Assert.Empty(AdToAppBinding.Shown);
        // With "Image" missing from Started, this enable must not record an image; putting it back
        // lets the next enable show one at once.
        AdToAppBinding.Started.Remove("Image");
        Enable(100);
        AdToAppBinding.Started.Add("Image");
        Enable(0);
        Assert.Equal(new[] { "Image" }, AdToAppBinding.Shown);
        // After 200 more seconds a video follows the image, but 100 seconds later nothing new is
        // shown, and after another 100 an image comes again.
        Enable(200);
        Assert.Equal(new[] { "Image", "Video" }, AdToAppBinding.Shown);
        Enable(100);
        Assert.Equal(2, AdToAppBinding.Shown.Count);
        Enable(100);
        Assert.Equal(new[] { "Image", "Video", "Image" }, AdToAppBinding.Shown);
    }

    [Fact]
    public void TheManagerNamesContentAndAnswersForAMissingAd()
    {
        Game.Start(SceneManager.LOAD_SCENE_ID);
        // Enum.GetValues lists the values in declaration order, so each enum value is paired with
        // the content name at the same place.
        Assert.Equal(new[] { "Interstitial", "Image", "Video", "Rewarded" }, System.Array.ConvertAll(
            (AdToAppManager.TypeOfInterstital[])System.Enum.GetValues(typeof(AdToAppManager.TypeOfInterstital)), AdToAppManager.GetContentName));
        // Nothing has been initialized for these types yet, so both calls report that no ad was
        // shown; only after Initialize(Rewarded) does ShowRewarded succeed and record "Rewarded".
        Assert.False(AdToAppManager.ShowInterstitialVideo());
        Assert.False(AdToAppManager.ShowRewarded());
        AdToAppManager.Initialize(AdToAppManager.TypeOfInterstital.Rewarded);
        Assert.True(AdToAppManager.ShowRewarded());
        Assert.Equal(new[] { "Rewarded" }, AdToAppBinding.Shown);
        AdToAppManager.ShowBanner("0;1");
        Assert.Equal("320x50 at 0;1, margins 0 0 0 0", AdToAppBinding.Banners[0]);
    }
}
