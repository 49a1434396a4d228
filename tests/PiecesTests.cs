using System.Linq;
using SimpleTween;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PiecesTests
{
    private static CanvasParticles2[] ShownParticles()
    {
        return Scenes.RewardParticles.GetComponentsInChildren<CanvasParticles2>().Where(p => p.gameObject.activeSelf).ToArray();
    }

    // A paid pack slides the coin banner in from the left, rests it in the middle over the
    // dimmed screen and hides both at its end; the coins fly in batches of 4-5, a short random
    // pause apart.
    [Fact]
    public void CoinRewardSlidesTheBannerAndFliesCoinsInBatches()
    {
        TestKit.StartNew();
        TestKit.Do("click EULAAcceptButton", "wait 1", "click PremiumShopButton");
        AndroidInAppPurchaseManager.SetPurchasesPaid(true);
        TestKit.Do("click LittlePackButton");
        for (int i = 0; i < 300 && !Scenes.RewardBanner.gameObject.activeSelf; i++)
        {
            EngineHost.Step();
        }

        int firstBatch = ShownParticles().Length;
        Assert.InRange(firstBatch, 4, 5);
        Assert.All(ShownParticles(), p => Assert.Equal("coin_particle", p.GetComponent<Image>().sprite.name));

        RewardInfo banner = Scenes.RewardBanner;
        Assert.True(banner.gameObject.activeSelf);
        Assert.True(banner.transform.Find("RewardCoins").gameObject.activeSelf);
        Assert.False(banner.transform.Find("RewardWorld").gameObject.activeSelf);
        Assert.True(banner.transform.localPosition.x < -800f);

        TestKit.Do("wait 0.2");
        Assert.Equal(6, ShownParticles().Length);
        TestKit.Do("wait 0.8");
        Assert.Equal(0f, banner.transform.localPosition.x, 3);
        Assert.Equal(0.6f, GameObject.Find("RewardBackground").GetComponent<CanvasGroup>().alpha, 3);
        Assert.Empty(ShownParticles());

        TestKit.Do("wait 1");
        Assert.False(banner.gameObject.activeSelf);
        Assert.Null(GameObject.Find("RewardBackground"));
    }

    // Slices are 1-based: bought from min to bought, available up to max, locked beyond; a
    // bought count outside min..max changes nothing.
    [Fact]
    public void ProgressBarColoursSlicesByLevel()
    {
        TestKit.StartNew();
        TestKit.Do("click StoreButton");
        ProgressBar bar = Object.FindObjectsOfType<ProgressBar>().First(b => b.maxSliceQuantity == 12);
        bar.SetMinMax(0, 8);
        bar.SetBought(3);
        bar.SetBought(9);

        // Each slice follows its shadow.
        Color[] slices = Enumerable.Range(0, 12).Select(i => bar.transform.GetChild(2 * i + 1).GetComponent<Image>().color).ToArray();
        Assert.All(slices.Take(3), c => Assert.Equal(bar.boughtColor, c));
        Assert.All(slices.Skip(3).Take(5), c => Assert.Equal(bar.availableColor, c));
        Assert.All(slices.Skip(8), c => Assert.Equal(bar.lockedColor, c));
    }

    // A tween shows its start at once, blends linearly as it is stepped and lands on its end;
    // the int tween truncates, so it reaches the end value only at the end.
    [Fact]
    public void TweensBlendFromStartToEndAndIntsTruncate()
    {
        float f = 0f;
        TweenFloat tweenFloat = new TweenFloat(v => f = v, 10f, 20f, 2f);
        Assert.Equal(10f, f);
        Assert.False(tweenFloat.Step(0.5f));
        Assert.Equal(12.5f, f, 4);
        Assert.True(tweenFloat.Step(5f));
        Assert.Equal(20f, f);

        int n = -1;
        TweenInt tweenInt = new TweenInt(v => n = v, 0, 10, 1f);
        Assert.Equal(0, n);
        Assert.False(tweenInt.Step(0.99f));
        Assert.Equal(9, n);
        Assert.True(tweenInt.Step(0.5f));
        Assert.Equal(10, n);
    }
}
