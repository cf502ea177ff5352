/*
 * Enumerates ad networks; Admob is zero and the default, and declaration order fixes each value.
 */
using UnityEngine;
using UnityEngine.Advertisements;


namespace AdsSDK{
	public enum AdsProvider{
		Admob,
		Chartboost,
		UnityAds,
		AppLovin,
		AdColony,
		Vungle
	}
}
