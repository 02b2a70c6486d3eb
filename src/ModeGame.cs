/*
 * Defines the difficulty modes Easy, Normal and Hard with fixed values 0, 1 and 2.
 */
using UnityEngine;

public enum ModeGame
{
	Easy = 0, 
	Normal = 1,
	Hard = 2
}
