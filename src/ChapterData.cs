/*
 * Serializable record of a chapter: its number, a list of string entries, and diamond and gold
 * rewards.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

[System.Serializable]
public class ChapterData
{
    public string id;
    public int chapter; //章节
    public List<string> chapterList;
    public int diamondReward;//奖励
    public int goldReward;

    public ChapterData()
    {
    }
}
