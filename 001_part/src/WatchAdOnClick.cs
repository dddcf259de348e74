/*
 * Shows a rewarded video on click, or a not-available notice when showing it fails.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("NGUI/Examples/Load Level On Click")]
public class WatchAdOnClick : MonoBehaviour
{
	private bool clickable = true;

	IEnumerator OnClick ()
	{
		if (clickable) {
			
			// Clicks stay ignored for three seconds after each accepted one.
			clickable = false;
			if (AdmobAdsManager.instance.ShowRewardedVideo ()) {
			} else {
				LifeHandler.instance.ShowAdNotAvailable ();
			}

			yield return new WaitForSeconds (3.0f);
			clickable = true;
		}
	}

}
