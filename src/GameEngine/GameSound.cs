/*
 * Plays sounds by group name, choosing a clip from the matching inspector-configured group with
 * RandomItem and playing it through one AudioSource added on first use. The static Play methods
 * use the instance set in Awake, so a GameSound must have awoken first; the last one to awake
 * wins.
 */
using System;
using UnityEngine;
using GameEngine.Tweens;

namespace GameEngine
{
	
	public class GameSound : MonoBehaviour
	{
		private static GameSound instance;
		private AudioSource source;
		[SerializeField()]
		private GameSoundGroup[] clips;
		
		
		public	string[] GetClips()
		{
			string[] arr = new string[clips.Length];
			
			for(int n=0;n<arr.Length;n++)
				arr[n] = clips[n].name;
			
			return arr;
		}
		
	

		public static float Play(string clip)
		{
			var sound = instance.GetClip(clip);
			
			if (sound != null)
			{
				instance.PlayClip(sound);
				// The chosen clip's length is returned so callers can wait for it; an unknown name
				// plays nothing and returns 0.
				return sound.length;
			}
			
			return 0;
		}

		public static void Play(string clip,float delay)
		{
			GameSoundGroup sg = instance.GetGroup(clip);
			if (sg == null)
				return;
	
			// The clip is chosen only when the delay ends, through GameSoundGroup.Play.
			GameAnimator.Delay(delay, sg.Play);
		}
		
		public static void Play(AudioClip clip)
		{
			instance.PlayClip(clip);
		}

		void Awake()
		{
			instance = this;
		}
		
		void PlayClip(AudioClip clip)
		{
			if (source == null)
				source = gameObject.AddComponent<AudioSource>();
			
			source.PlayOneShot(clip);
		}
		
		AudioClip GetClip(string clip)
		{
			GameSoundGroup soundGroup = GetGroup(clip) ;
			if (soundGroup != null)
				return soundGroup.clips.RandomItem();
			
			return null;
		}
		
		GameSoundGroup GetGroup(string clip)
		{
			for(int n=0;n<clips.Length;n++)
			{
				if(clips[n].name == clip)
				{
					return clips[n];
				}
			}
			return null;
		}
	}
	
	[Serializable]
	public class GameSoundGroup
	{
		public string name;
		public AudioClip[] clips;
		
		public void Play()
		{
			GameSound.Play(clips.RandomItem());
		}
	}


}
