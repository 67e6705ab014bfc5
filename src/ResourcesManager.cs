/*
 * Lazily creates a single ResourcesManager on first access to Instance, loading the logo sprite
 * for the current language.
 */
using UnityEngine;

public class ResourcesManager 
{
	public   Sprite gameLogo;

	string   gameLogoStr="Sprites/Chinese/logo";


	private const  int CN = 0;
	private const  int EN = 1;
	private const  int LANG_NUM = 2;

	private static ResourcesManager manangerInstance;


	public static ResourcesManager Instance 
	{
		get 
		{
			if (manangerInstance == null) 
			{
				manangerInstance = new ResourcesManager ();
		

			}
			return manangerInstance;
		}
	}

	private ResourcesManager ()
	{
		// Chinese is chosen when isChineseLanguge returns a positive value; otherwise English.
		int index = (Common.instance.isChineseLanguge () > 0) ? CN : EN;
		gameLogo = Resources.Load<Sprite> (LANG (gameLogoStr, index));
	}

	/// <summary>
	/// Index CN returns the path unchanged; any other index swaps "Chinese" for "English", so
	/// Sprites/Chinese/logo becomes Sprites/English/logo.
	/// </summary>
	private string LANG(string src, int dest_index)
	{
		if (dest_index == CN) 
		{
			return src;
		} 
		else 
		{
			return src.Replace ("Chinese", "English");
		}
	}
}
