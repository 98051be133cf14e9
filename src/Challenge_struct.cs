/*
 * Serializable record for one challenge: an ID and Name, several lists of small serializable
 * structs, and int or float settings for growth, speed reduction and scoring.
 */
using System;
using System.Collections.Generic;

[Serializable]
public struct Challenge_struct
{
	public int ID;

	public string Name;

	public List<PoliceCarID_> PoliceCarID;

	public List<AiAttributes_> AiAttributes;

	public List<Aitotals_> Aitotals;

	public int SpeeGrowthNum;

	public int SpeedGrowthTime;

	public float ReduceSpeed;

	public List<AttributeGrowth_> AttributeGrowth;

	public int PerSecondScore;

	public int CrashScore;

	public List<DropProp_> DropProp;

	public List<resurrection_> resurrection;
}
