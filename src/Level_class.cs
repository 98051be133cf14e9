/*
 * Serializable holder whose one field is a list of Level_struct records.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class Level_class
{
	public List<Level_struct> Level;
}
