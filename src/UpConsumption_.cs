/*
 * Serializable pair of ints, a Default and an Increment.
 */
using System;

[Serializable]
public struct UpConsumption_
{
	public int Default;

	public int Increment;
}
