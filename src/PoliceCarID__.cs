/*
 * Serializable record of four int fields, with no logic.
 */
using System;

[Serializable]
public struct PoliceCarID__
{
	public int ID;

	public int Min;

	public int Max;

	public int DefNum;
}
