/*
 * Serializable pair of an int type and a float amount.
 */
using System;

[Serializable]
public struct AttributeGrowth_
{
	public int Type;

	public float Num;
}
