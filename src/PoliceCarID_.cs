/*
 * Serializable record: two ints and a list of Transfer_ entries.
 */
using System;
using System.Collections.Generic;

[Serializable]
public struct PoliceCarID_
{
	public int Stage;

	public int YcleNum;

	public List<Transfer_> Transfer;
}
