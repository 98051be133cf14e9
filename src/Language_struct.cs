/*
 * Serializable record of nine string fields, each named after a country.
 */
using System;

[Serializable]
public struct Language_struct
{
	public string China;

	public string USA;

	public string Korea;

	public string Japan;

	public string France;

	public string Germany;

	public string Russia;

	public string Spain;

	public string Italy;
}
