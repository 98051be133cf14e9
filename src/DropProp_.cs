/*
 * Serializable record of four int fields: Type, ID, R and Num.
 */
using System;

[Serializable]
public struct DropProp_
{
	public int Type;

	public int ID;

	public int R;

	public int Num;
}
