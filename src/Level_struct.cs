/*
 * Plain serializable record with no logic: ints, strings including nine TaskDes texts, a float and
 * six lists; PoliceCarID holds PoliceCarID__ items, and both reward lists hold FirstReward_.
 */
using System;
using System.Collections.Generic;

[Serializable]
public struct Level_struct
{
	public int ID;

	public string LevelName;

	public string Map;

	public List<Task_> Task;

	public List<int> Income;

	public int Advlimit;

	public string AdDes;

	public string CHTaskDes;

	public string USTaskDes;

	public string KRTaskDes;

	public string JPTaskDes;

	public string FRTaskDes;

	public string GRTaskDes;

	public string RUTaskDes;

	public string SPTaskDes;

	public string ITTaskDes;

	public int Aitotal;

	public List<AiAttributes__> AiAttributes;

	public List<PoliceCarID__> PoliceCarID;

	public float ReduceSpeed;

	public List<FirstReward_> FirstReward;

	public List<FirstReward_> Reward;
}
