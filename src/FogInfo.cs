/*
 * Groups fog color, mode, density, linear range and ambient light settings.
 */
using UnityEngine;

public class FogInfo {
	public Color Color;	
	public FogMode Mode;
	public float Density;
	public float LinearFogStart;
	public float LinearFogEnd;
	public Color AmbientLight;	
}
