/*
 * Event arguments carrying a guide id and target object name; the GuideData constructor copies
 * both from ID and AreaName, while the other constructors leave guideData null.
 */
using System;
using ZendaRa.StrategyGameKit;

public class GuideEvent : EventArgs
{
	private string guideId;

	private string guideGameObj;

	public GuideData guideData;

	public string GuideId
	{
		get
		{
			return guideId;
		}
	}

	public string GuideGameObj
	{
		get
		{
			return guideGameObj;
		}
	}

	public GuideEvent(string guideId)
	{
		this.guideId = guideId;
	}

	public GuideEvent(string guideId, string guideGameObj)
	{
		this.guideId = guideId;
		this.guideGameObj = guideGameObj;
	}

	public GuideEvent(GuideData guidedata)
	{
		guideData = guidedata;
		guideId = guideData.ID;
		guideGameObj = guideData.AreaName;
	}
}
