using UnityEngine;

/// <summary>
/// All the avaliable and manually set enum of game. 
/// </summary>
public enum GameName
{
	HitGhostGame = 0,
	DraculaBite = 1,
	JumpingGhost = 2,
	ClimbZombie = 3,
	SkeletonRebuilt = 4,
	ZombieRun = 5,
	WolfShift = 6,
	FrankesteinHead = 7,
	
	PocongJumpVertical = 9,
	PocongJumpHorizontal = 10,
	
	ChuckLumber = 11,
	
	

}
