// Stand-in for the ad service's manager, which can't be had: no network and no ads, it only
// records which ad the game asked to show.
public class AdsManager
{
    public static AdsManager Instance { get; } = new AdsManager();

    public string banner;
    public string fullScreenAd;

    public void ShowBannerAtTopRight() => banner = "top-right banner";
    public void ShowRectBannerAtMiddleRight() => banner = "rectangle banner, middle right";
    public void ShowStartApp() => fullScreenAd = "start ad";
    public void ShowUnityAdd() => fullScreenAd = "video ad";
}
