/*
 * Tests odd pieces of the game one at a time, each on a fresh run from Game.Start or Game.Play:
 * scene loading from the play button, the space background's random placement, the backup
 * background list, the ads client's call into Java, GlobalControl's survival across a scene
 * reload, and the type each shop option kind sets for itself.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MiscTests
{
    [Fact]
    public void PlayButtonLoadsMainSceneAloneAndTheBarFollowsTheLoad()
    {
        Game.Start();
        Image fill = Game.Get<Image>("LoadingBarFill");
        fill.fillAmount = 0.5f; // a bar left half full: the next frame shows the load's progress
        Game.Do("tap PlayButton", "wait 0.02");
        // One frame after the tap the bar shows the load's progress from 0, not the 0.5 set before
        // it.
        Assert.Equal(0f, fill.fillAmount);
        // Only MainScene is left loaded: the load replaces the scene instead of adding to it.
        Assert.Equal(new[] { "MainScene" }, Engine.LoadedSceneNames());
        Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
        Assert.False(Game.Errors());
    }

    [Fact]
    public void ChangePositionGivesPlanetsAndNebulasSpritesAndNewX()
    {
        Game.Play();
        Transform space = BackgroundController.instance.backgroundHolder.transform.GetChild(1);
        SpaceController controller = space.GetComponent<SpaceController>();
        // Every image is moved to x 99, outside the range checked below, so a passing x proves
        // that ChangePosition set it. y 3 shows which axis it leaves alone.
        foreach (Image image in controller.planets.Concat(controller.nebulas)) image.transform.position = new Vector3(99, 3, 0);
        controller.ChangePosition();
        SpaceStorage storage = space.GetComponent<SpaceStorage>();
        foreach (Image planet in controller.planets) Assert.Contains(planet.sprite, storage.planetSprites);
        foreach (Image nebula in controller.nebulas) Assert.Contains(nebula.sprite, storage.nebulaSprites);
        foreach (Image image in controller.planets.Concat(controller.nebulas))
        {
            // The new x must fall in [-25, 25), and y must stay 3.
            Assert.True(image.transform.position.x >= -25 && image.transform.position.x < 25);
            Assert.Equal(3f, image.transform.position.y);
        }
        Assert.False(Game.Errors());
    }

    [Fact]
    public void SetUpBackupBGsLoadsTheFifteenLayersByName()
    {
        Game.Play();
        BackgroundController.instance.SetUpBackupBGs();
        Assert.Equal(new[] { "SuburbsHouse", "SuburbsNeighboorhood1", "SuburbsNeighboorhood2", "SuburbsNeighboorhood3",
            "SuburbsNeighboorhood4", "SuburbsNeighboorhood5", "Bridge", "Shore", "City1", "City2", "City3", "City4",
            "City5", "Space", "SpaceRepeat" }, BackgroundController.instance.storedBackGrounds.Select(bg => bg.name));
        Assert.False(Game.Errors());
    }

    [Fact]
    public void MobileAdsClientInitializesWithTheCurrentActivity()
    {
        Game.Play();
        GoogleMobileAds.Android.MobileAdsClient.Instance.Initialize("ca-app-pub-1~2");
        // The log must hold the exact Java call, with the current activity passed first and the
        // app id second.
        Assert.True(Game.Logged("Java: com.google.android.gms.ads.MobileAds.initialize(com.unity3d.player.UnityPlayer.currentActivity, ca-app-pub-1~2)"));
        Assert.False(Game.Errors());
    }

    [Fact]
    public void GlobalControlOutlivesAReloadAndTheSecondCopyGoes()
    {
        Game.Play();
        GlobalControl kept = GlobalControl.Instance;
        UserControls before = UserControls.instance;
        // The value is set on the kept instance before the reload, so the new UserControls can
        // only get 7 from it.
        kept.CurrentSensitivity = 7;
        Game.Do("tap PancakeButton", "tap PauseHome", "wait 0.5");
        Assert.NotSame(before, UserControls.instance);
        Assert.Same(kept, GlobalControl.Instance);
        // Only one GlobalControl may remain after the reload, so the copy that comes with the
        // reloaded scene must be gone.
        Assert.Single(Engine.AllObjects(), go => go.GetComponent<GlobalControl>() != null);
        Assert.Equal(7f, UserControls.instance.rotationSensitivity);
        Assert.False(Game.Errors());
    }

    [Fact]
    public void ShopOptionKindsSetTheirTypeOnCreation()
    {
        Game.Start(played: true);
        // Makes the three editor assets first; each kind must then report its own type when it is
        // created.
        MakeShopHeader.Create();
        MakeShopUpgrade.Create();
        MakeShopConsumable.Create();
        Assert.Equal(ShopOption.types.UPGRADE, ScriptableObject.CreateInstance<ShopUpgrade>().optionType);
        Assert.Equal(ShopOption.types.CONSUMABLE, ScriptableObject.CreateInstance<ShopConsumable>().optionType);
        Assert.Equal(ShopOption.types.HEADER, ScriptableObject.CreateInstance<ShopHeader>().optionType);
        Assert.False(Game.Errors());
    }
}
