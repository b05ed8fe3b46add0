/// <summary>
/// Object layers. The floor rays (PUtil.RaycastHitPoz, MapTool) skip layers 2, 8 (player) and 9
/// (objects), so the stage layers stay out of those and are hit (10 is also the map root's layer,
/// GameCtrl.LoadStage), while event objects share the objects' layer 9 and are not taken for floor.
/// </summary>
public enum GameLayer
{
	OBJECT_EVENT = 9,
	Stage = 10,
	StageDead = 11
}
