/*
 * Gives UI buttons three actions: posting one fixed promotional message to Twitter or Facebook
 * through the share utility, and building, configuring and starting a native rate-us prompt.
 */
using UnityEngine;

public class SocialShare : MonoBehaviour {
	public void ShareTwitter(){
		UM_ShareUtility.TwitterShare("Check out Rivet Revolution! https://itunes.apple.com/us/app/rivet-revolution/idYOUR_APPLE_ID");
	}

	public void ShareFacebook(){
		UM_ShareUtility.FacebookShare("Check out Rivet Revolution! https://itunes.apple.com/us/app/rivet-revolution/idYOUR_APPLE_ID");
	}

	public void RateStore()
	{
		MobileNativeRateUs rate = new MobileNativeRateUs ("Like Rivet Revolution?", "Please rate to support future updates!");
		rate.SetAppleId ("YOUR_APPLE_ID");
		rate.Start ();
	}
}
