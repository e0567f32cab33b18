/*
 * Plays the GameSound group named in its serialized field whenever OnClick is called.
 */
using UnityEngine;

namespace GameEngine
{
	public class GameSoundButton : MonoBehaviour
	{
		[SerializeField()][GameSoundAttribute()]
		private string sound;


		public void OnClick()
		{
			GameSound.Play(sound);
		}
	}
}
