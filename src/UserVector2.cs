/*
 * Holds two float coordinates that Unity can serialize as public fields.
 */
using UnityEngine;

[System.Serializable]
public struct UserVector2
{
	public float x;
	public float y;

	public UserVector2 (float x, float y)
	{
		this.x = x;
		this.y = y;
	}
}
