/*
 * Wraps a Unity Animation component and caches its clip names in the order the component
 * enumerates them, so clips can be played, cross-faded, checked or named by index. isAni guards
 * playAt, playFadeAt and stop. IsPlaying, getClipName and isIndex assume clips were cached, and
 * clear drops both references.
 */
using UnityEngine;


namespace Assets.Scripts.Model
{
	public	class	AnimationCtrl
	{
		private	string[]		aniClipNames;
		private	Animation		ani_player;

		public AnimationCtrl (Animation ani)
		{
			// A null component leaves both fields null, so isAni stays false.
			if(ani == null) return;
			ani_player = ani;
			
			int clipCount = ani_player.GetClipCount ();
			
			if (clipCount < 1) return;
			
			aniClipNames = new string[clipCount];
			
			int i = 0;
			// Index i follows enumeration order, which playAt and getClipName rely on.
			foreach(AnimationState anim in ani_player)
			{
				aniClipNames[i] = anim.name;
				i++;
			}			
		}

		public	void	clear()
		{
			ani_player = null;
			aniClipNames =	 null;
		}

		public	bool	IsPlaying (int	idx)
		{
			return IsPlaying(aniClipNames[idx]);
		}

		public	bool	IsPlaying (string	pName)
		{
			return ani_player.IsPlaying(pName);
		}
		
		public	string	getClipName(int idx)
		{
			return aniClipNames[idx];
		}

		#region Animation 
		public	bool	isAni
		{
			get {return ani_player != null && aniClipNames != null && aniClipNames.Length > 0;}
		}
		#endregion

		public void playAt(int idx)
		{
			if(!isAni) return;
			
			ani_player.Play(aniClipNames[idx]);
		}
		
		public void playFadeAt(int	idx, float fade = 0.2f)
		{
			if(!isAni) return;
			
			ani_player.CrossFade(aniClipNames[idx], fade);
		}
		
		public bool	isIndex(int idx)
		{
			return idx < aniClipNames.Length;
		}

		public void	stop()
		{
			if(!isAni) return;
		
			ani_player.Stop ();
		}
	}
}
