/*
 * Serializable record of a buff's ID, Name, integer settings, Particle and ICON strings.
 */
using System;

[Serializable]
public struct Buff_struct
{
	public int ID;

	public string Name;

	public int BuffType;

	public int Continued;

	public int EffectNum;

	public int SuperimposedState;

	public string Particle;

	public string ICON;
}
