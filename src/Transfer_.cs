/*
 * Serializable record of three int fields, with no logic.
 */
using System;

[Serializable]
public struct Transfer_
{
	public int ID;

	public int NUM;

	public int CollisionNum;
}
