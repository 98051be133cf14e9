/*
 * Serializable pair of int values, used as list items in Challenge_struct.
 */
using System;

[Serializable]
public struct Aitotals_
{
	public int Aitotal;

	public int AitotalTime;
}
