// The start: Unity's part and no more. It loads the scene, creates the GameObject with the component
// (Awake, OnEnable) and sends Start; then it sends each line of standard input, "method argument", to the
// object as the Android plugin's UnitySendMessage does, and at the end of input it sends OnDisable.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Host
{
	public static void Main ()
	{
		SceneManager.LoadScene ("Main");
		GameConfigs2015.promoEventSucess += () => Debug.Log ("coins granted: " + GameConfigs2015.oneTimeCoinDetail);
		GameObject configs = new GameObject ("GameConfigs2015");
		configs.AddComponent<GameConfigs2015> ();
		configs.SendMessage ("Start");
		string line;
		while ((line = Console.ReadLine ()) != null)
		{
			string[] parts = line.Split (new [] { ' ' }, 2);
			configs.SendMessage (parts [0], parts.Length > 1 ? parts [1] : null);
		}
		configs.SendMessage ("OnDisable");
	}
}
