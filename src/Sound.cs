/*
 * Static helpers that play sound clips loaded from Resources under the Sound folder. Each one-shot
 * effect gets a new GameObject with its own AudioSource at the given position, with panLevel 0 and
 * no doppler, and a non-looping one is removed after the clip's length. Background music reuses
 * the AudioSource on the main camera's GameObject and always loops. The effect option in
 * StateManager's data mutes or skips effects, but the BGM methods never check it.
 */
using System;
using UnityEngine;

/// <summary>
/// 사운드 플레이 헬퍼
/// </summary>
internal class SoundHelper
{
	public class Sound
	{
		/// <summary>
		/// Prefix for every clipName given to Resources.Load, so clipName "Hit" loads "Sound/Hit".
		/// </summary>
		private static string path = "Sound/"; // 시점 기준 경로
		
		public static AudioSource PlayAudioClip(AudioClip clip, Vector3 position, float volume, bool isLoop = false)
		{
			// With effects off the clip still plays, at volume 0, and the source is still
			// returned.
			if (!StateManager.getinstance.data.opt_effect)
				volume = 0;

			GameObject soundGOB = new GameObject("One shot audio " + isLoop.ToString());
			soundGOB.transform.position = position;

			AudioSource source = soundGOB.AddComponent<AudioSource>();
			source.maxDistance = 1000;
			source.clip = clip;
			source.volume = volume;
			source.loop = isLoop;
			source.pan = 0;
			source.panLevel = 0;
			source.dopplerLevel = 0;
			source.rolloffMode = AudioRolloffMode.Linear;

			source.dopplerLevel = 0f;
			source.playOnAwake = false;

			source.Play();

			// Looping sources are not destroyed here; the caller must stop or destroy them through
			// the returned source.
			if (!isLoop)
			{
				// 해당 Clip 시간만큼 Destroy
				UnityEngine.Object.Destroy(soundGOB, clip.length);
			}
			return source;
		}
		
		public static AudioSource PlayAudioClip(string clipName, Vector3 position, float volume)
		{
			// Unlike the isLoop overload, this one returns null when effects are off, so callers
			// of it and of the two overloads below must allow for null.
			if (!StateManager.getinstance.data.opt_effect)
				return null;

			AudioClip clip = Resources.Load(path + clipName) as AudioClip;
			return PlayAudioClip(clip, position, volume, false);
		}
		
		public static AudioSource PlayAudioClip(string clipName, Vector3 position, float volume, bool isLoop)
		{
			AudioClip clip = Resources.Load(path + clipName) as AudioClip;
			return PlayAudioClip(clip, position, volume, isLoop);
		}
		
		public static AudioSource PlayAudioClip(string clipName, Vector3 position)
		{
			return PlayAudioClip(clipName, position, 1);
		}
		
		public static AudioSource PlayAudioClip(string clipName)
		{
			// Plays at the main camera's position, or at the world origin when there is no main
			// camera.
			return PlayAudioClip(clipName, (UnityEngine.Camera.main) ? UnityEngine.Camera.main.transform.position : Vector3.zero, 1);
		}
		
		public static void PlayBGM(AudioClip clip, float volume)
		{
			// Without an AudioSource on the main camera the call does nothing.
			if (UnityEngine.Camera.main.gameObject.audio == null)
				return;
			UnityEngine.Camera.main.gameObject.audio.clip = clip;
			UnityEngine.Camera.main.gameObject.audio.volume = volume;
			
			UnityEngine.Camera.main.gameObject.audio.rolloffMode = AudioRolloffMode.Linear;
			UnityEngine.Camera.main.gameObject.audio.dopplerLevel = 0f;
			UnityEngine.Camera.main.gameObject.audio.loop = true;
			UnityEngine.Camera.main.gameObject.audio.pan = 0f;
			UnityEngine.Camera.main.gameObject.audio.panLevel = 0f;
			
			UnityEngine.Camera.main.gameObject.audio.Play();
		}
		
		public static void PlayBGM(string clipName, float volume)
		{
			AudioClip clip = Resources.Load(path + clipName) as AudioClip;
			PlayBGM(clip, volume);
		}
		
		public static void PlayBGM(string clipName)
		{
			float volume = 1f;
			AudioClip clip = Resources.Load(path + clipName) as AudioClip;
			PlayBGM(clip, volume);
		}
		
		public static bool IsPlayingBGM()
		{
			if (UnityEngine.Camera.main.gameObject.audio == null)
				return false;
			return UnityEngine.Camera.main.gameObject.audio.isPlaying;
		}
		
		public static void StopBGM()
		{
			if (UnityEngine.Camera.main.gameObject.audio == null)
				return;
			UnityEngine.Camera.main.gameObject.audio.Stop();
		}
	}
}
