/*
 * Serializable record of one bonus stage: id, type, text, got and show flags.
 */
using System;

[Serializable]
public class CBonusStageInfo
{
	public int id;
	public bool isGet;
	public bool needShow;
	public BonusType type;
	public string content;
}
