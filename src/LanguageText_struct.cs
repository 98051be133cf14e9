/*
 * Serializable record holding a string ID and nine further strings, fields CH through IT.
 */
using System;

[Serializable]
public struct LanguageText_struct
{
	public string ID;

	public string CH;

	public string US;

	public string KR;

	public string JP;

	public string FR;

	public string GR;

	public string RU;

	public string SP;

	public string IT;
}
