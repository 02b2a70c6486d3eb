/*
 * Distinguishes two sound contexts, SoundMenu and SoundGame, with default values 0 and 1.
 */
using UnityEngine;

namespace Utility
{
	public enum SoundStats
	{
		SoundMenu,
		SoundGame
	}
}
