/*
 * Serializable record of six ints, two strings, three floats and a list of UpConsumption_ pairs,
 * with no logic.
 */
using System;
using System.Collections.Generic;

[Serializable]
public struct Vehicles_struct
{
	public int ID;

	public string Model;

	public string ICON;

	public float MovingSpeed;

	public float SpeedLimit;

	public float SpeedIncrease;

	public int ImpactNum;

	public int Impactlimit;

	public int ImpactIncrease;

	public int SeatNum;

	public int Price;

	public List<UpConsumption_> UpConsumption;
}
