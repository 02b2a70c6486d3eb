/*
 * Names the kinds of animation that can be picked: move, scale, rotate and fade.
 */
using UnityEngine;
using DG.Tweening;

public enum AnimateTipe
{
	move,scale,rotate,fade
}
