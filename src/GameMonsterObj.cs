/*
 * Base monster behaviour that switches between playing and stunned ("dopey") states. Each switch
 * fades to a different animation index and does nothing if the monster is already in that state.
 * Entering the stunned state also destroys every GameMonsterBullet child.
 */
using UnityEngine;
using Assets.Scripts.Common;
using Assets.Scripts.Model;

public class GameMonsterObj : GameObjectBase
{
	protected GameConfig.MonPt								pt;
	protected bool											_IsAttck;
	public bool												_IsPlay;
	protected Renderer										_render;


	void Awake()
	{
		_IsPlay										= true;
		_IsAttck										= false;
	}
	
	public void DeActiveDopey()
	{
		if (_IsPlay) {
			return;
		}
		aniCtrl.playFadeAt(1, 0.2f);
		_IsPlay										= true;
	}

	public void ActiveDopey()
	{
		if (!_IsPlay) {
			return;
		}
		aniCtrl.playFadeAt(4, 0.2f);
		_IsPlay										= false;
		// Includes the monster's own transform; any child carrying a GameMonsterBullet is
		// destroyed together with its component.
		Transform[] ts								= gameObject.GetComponentsInChildren<Transform>();
		for(int i = 0; i < ts.Length; i ++)
		{
			GameObject go							= ts[i].gameObject;
			GameMonsterBullet gmb					= go.GetComponent<GameMonsterBullet>();
			if (go != null && gmb != null) {
				Destroy (gmb);
				Destroy (go);
			}
		}
	}

	/// <summary>
	/// pPt needs at least four entries, in the order attack, after, damaged, dopey.
	/// </summary>
	protected GameConfig.MonPt getPT(string[] pPt)
	{
		return new GameConfig.MonPt(){attack = "Prefabs/Monster/Effect/" + pPt[0], after = "Prefabs/Monster/Effect/" + pPt[1], damaged = "Prefabs/Monster/Effect/" + pPt[2], dopey = "Prefabs/Monster/Effect/" + pPt[3]}; 
	}
}
