/*
 * An object whose Fight plays the fight state on its required Animator.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class StaticLevelObject:LevelObject
{
	public void Fight()
	{
		GetComponent<Animator>().Play("fight");
	}
}
