/*
 * Builds platform folder names and download addresses from one fixed base address. Any platform
 * other than Android and iPhone maps to "Windows", and the file list path always uses the Android
 * folder.
 */
using UnityEngine;

public class AssetHelper  
{
	public static string AssetPath(RuntimePlatform platform)
	{
		if(platform == RuntimePlatform.Android)
        {
            return "Android";
        }
        else if(platform == RuntimePlatform.IPhonePlayer)
        {
            return "iPhone";
        }
        else 
        {
            return "Windows";
        }
	}

    public static string AssetBundleDownPath()
    {
        return "https://cdn.example/Resource/";
    }
	
	public static string LanguagePackPath(Language language)
	{
		return AssetBundleDownPath() + "Language/" + language.ToString() + ".unity3d";
	}
	
	public static string AssetBundleFileListPath()
	{
		string path = AssetBundleDownPath();
		return path + "Android";
	}


}
