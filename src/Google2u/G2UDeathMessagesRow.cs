/*
 * Holds one row of localized death-message text as seven trimmed strings, one per language column.
 * Callers read a column by position through the indexer or GetStringDataByIndex, using Length as
 * the count, or by column code through GetStringData; both follow the order EN, ZH, FR, JA, DE,
 * IT, ES.
 */
using System;

namespace Google2u
{
[System.Serializable]
public class G2UDeathMessagesRow : IGoogle2uRow
{
	public string _EN;
	public string _ZH;
	public string _FR;
	public string _JA;
	public string _DE;
	public string _IT;
	public string _ES;
	
	/// <summary>
	/// The id argument is not stored. Every text argument is trimmed, so a null argument throws
	/// here.
	/// </summary>
	public G2UDeathMessagesRow(string __GOOGLEFU_ID, string __EN, string  __ZH, string  __FR, string  __JA, string  __DE, string  __IT, string  __ES)
	{
_EN = __EN.Trim();
_ZH = __ZH.Trim();
_FR = __FR.Trim();
_JA = __JA.Trim();
_DE = __DE.Trim();
_IT = __IT.Trim();
_ES = __ES.Trim();
	}
	
	public int Length { get { return 7; } }
	
	public string this[int i] { get { return GetStringDataByIndex(i); } }
	
	/// <summary>
	/// Index 0 is EN and 6 is ES. An index outside 0-6 matches no case and returns an empty string
	/// instead of throwing.
	/// </summary>
	public string GetStringDataByIndex(int index)
	{
		string ret = string.Empty;
		switch(index)
		{
		case 0:
			ret = _EN.ToString();
			break;
		case 1:
			ret = _ZH.ToString();
			break;
		case 2:
			ret = _FR.ToString();
			break;
		case 3:
			ret = _JA.ToString();
			break;
		case 4:
			ret = _DE.ToString();
			break;
		case 5:
			ret = _IT.ToString();
			break;
		case 6:
			ret = _ES.ToString();
			break;
		}
		return ret;
	}
	
	/// <summary>
	/// Codes are matched case-sensitively and without the underscore, so "en" or an unknown code
	/// returns an empty string.
	/// </summary>
	public string GetStringData(string colID)
	{
		string ret = string.Empty;
		switch(colID)
		{
		case "EN":
			ret = _EN.ToString();
			break;
		case "ZH":
			ret = _ZH.ToString();
			break;
		case "FR":
			ret = _FR.ToString();
			break;
		case "JA":
			ret = _JA.ToString();
			break;
		case "DE":
			ret = _DE.ToString();
			break;
		case "IT":
			ret = _IT.ToString();
			break;
		case "ES":
			ret = _ES.ToString();
			break;
		}
		return ret;
	}
	

	public override string ToString()
	{
		string ret = string.Empty;
		ret += "{EN : " + _EN.ToString() + "} ";
		ret += "{ZH : " + _ZH.ToString() + "} ";
		ret += "{FR : " + _FR.ToString() + "} ";
		ret += "{JA : " + _JA.ToString() + "} ";
		ret += "{DE : " + _DE.ToString() + "} ";
		ret += "{IT : " + _IT.ToString() + "} ";
		ret += "{ES : " + _ES.ToString() + "} ";
		return ret;
	}
}
}
