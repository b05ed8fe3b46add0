using UnityEngine;

/// <summary>
/// The exit popup's advert: its image and the address opened when the image is pressed.
/// </summary>
public class ADImageInfo
{
	public Texture Texture;
	public string Url = string.Empty;
}
