/*
 * Static coroutines that each post one tutorial message through MessageScreen and then yield once;
 * guide posts nothing. shield, sword and matrix are skipped on mobile, so the mouse-button
 * prefixes only ever appear on desktop.
 */
using UnityEngine;
using System.Collections;

public class Tutorial 
{
	public static IEnumerator guide()
	{
		yield return null;
	}
	
	public static IEnumerator plus()
	{
		MessageScreen.post(Strings.TUTORIAL_PLUS, 1f, 8f, 0.5f, false);
		yield return null;
	}

	public static IEnumerator maggiePlus()
	{
		MessageScreen.post(Strings.TUTORIAL_MAGGIE_PLUS, 1f, 8f, 0.5f, false);
		yield return null;
	}

	public static IEnumerator prison1Objectives()
	{
		// Both prison objective messages pass 32 in the argument where the other hints pass 4 or
		// 8.
		MessageScreen.post(Strings.TUTORIAL_PRISON1, 1f, 32f, 0.5f, false);
		yield return null;
	}
	
	public static IEnumerator prison2Objectives()
	{
		MessageScreen.post(Strings.TUTORIAL_PRISON2, 1f, 32f, 0.5f, false);
		yield return null;
	}
	
	public static IEnumerator shield()
	{
		if(!_TinyKeepMain.isMobile())
		{
			MessageScreen.post("(RMB)"+Strings.TUTORIAL_SHIELD, 1f, 4f, 0.5f, false);
		}
		yield return null;
	}
	
	public static IEnumerator sword()
	{
		if(!_TinyKeepMain.isMobile())
		{
			MessageScreen.post("(LMB)" + Strings.TUTORIAL_SWORD, 1f, 4f, 0.5f, false);
		}
		yield return null;
	}
	
	public static IEnumerator matrix()
	{
		if(!_TinyKeepMain.isMobile())
		{
			MessageScreen.post(Strings.TUTORIAL_MATRIX, 1f, 8f, 0.5f, false);
		}
		yield return null;
	}
}
