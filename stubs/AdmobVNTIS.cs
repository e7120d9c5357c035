/*
 * Stand-in for the ad banner service: shows no ads, says what it would do.
 */
using System;
using UnityEngine;

public class AdmobVNTIS : MonoBehaviour {
	public void showBanner() { Console.WriteLine("banner shown"); }
	public void hideBanner() { Console.WriteLine("banner hidden"); }
}
