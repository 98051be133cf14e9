/*
 * Serializable record holding a single int field, with no logic.
 */
using System;

[Serializable]
public struct resurrection_
{
	public int ResurrectionNum;
}
