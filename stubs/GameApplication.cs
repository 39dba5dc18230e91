// Stand-in for the ad and haptics services (an ad network and the device's taptic engine), which
// are not here: no ad is served, unless a test's own call serves one; a taptic impact is logged.
using System;
using UnityEngine;

public class YHApplication
{
	public enum TapticImpactType { Light, Medium, Heavy }
}

public class GameApplication
{
	public static readonly GameApplication Instance = new GameApplication();

	private bool mAdServed;
	private bool mAdCompletes;

	/// <summary>For tests only: one ad is served, and the player watches it to the end or not.</summary>
	public void ServeAdForTest(bool completes)
	{
		mAdServed = true;
		mAdCompletes = completes;
	}

	public bool IsIncentivizedAdAvailable()
	{
		return mAdServed;
	}

	/// <summary>Shows the served ad; done hears whether it was watched to the end.</summary>
	public void ShowIncentivizedAd(Action<bool> done, int placement)
	{
		bool completes = mAdServed && mAdCompletes;
		mAdServed = false;
		done(completes);
	}

	public void TapticImpact(YHApplication.TapticImpactType type)
	{
		Debug.Log("Taptic: " + type);
	}
}
