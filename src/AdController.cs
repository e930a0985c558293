/*
 * Shows the rewarded or plain video ad when its placement is ready.
 */
using UnityEngine.Advertisements;

public static class AdController
{
	public static void ShowAdIfReady(bool rewarded)
	{
		var placement = rewarded ? "rewardedVideo" : "video";
		if (Advertisement.IsReady(placement)) Advertisement.Show(placement);
	}
}
