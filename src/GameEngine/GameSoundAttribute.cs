/*
 * A marker attribute with no members, placed on string fields that name a GameSound group.
 */
using UnityEngine;

namespace GameEngine
{
	public class GameSoundAttribute : PropertyAttribute
	{
	}
}
