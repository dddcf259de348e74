// Stand-in for the ads manager: no ad can be served here, so a rewarded video is never shown.
public class AdmobAdsManager
{
	public static AdmobAdsManager instance = new AdmobAdsManager();
	public bool ShowRewardedVideo() { return false; }
}
