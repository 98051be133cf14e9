/*
 * Serializable record of one int count and two float values.
 */
using System;

[Serializable]
public struct AiAttributes_
{
	public int NUM;

	public float Time;

	public float Speed;
}
