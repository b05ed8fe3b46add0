/// <summary>
/// Names read by string: the GameCtrl coroutines ItemManager starts through GameCtrl.ItemSC, and
/// the floor types an object stands on (the name of the map collider its floor ray hits).
/// </summary>
public static class ScriptHandler
{
	// GameCtrl coroutines, one per timed item.
	public const string OnCR_Magnet = "OnCR_Magnet";
	public const string OnStar_Multi = "OnStar_Multi";
	public const string OnHero_Shield = "OnHero_Shield";
	public const string OnHero_Booster = "OnHero_Booster";

	// Floor types: placed at the track's centre without a floor ray, or over a "Dead" collider.
	public const string Center = "Center";
	public const string Dead = GameConfig.MAP_DEAD;
}
