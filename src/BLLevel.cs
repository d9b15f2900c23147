using System.Xml.Serialization;

/// <summary>
/// One level of the level data file (StreamingAssets/BLLevel.xml); bigLevel and littleLevel are
/// set when the level is played.
/// </summary>
public class BLLevel
{
	[XmlIgnore] public int bigLevel;
	[XmlIgnore] public int littleLevel;
	[XmlAttribute] public BLGameMode gameMode;
	[XmlAttribute] public BLOperateMode operateMode;
	[XmlAttribute] public float givenTime;
	[XmlAttribute] public int ballNum;
	[XmlAttribute] public int missNum;
	[XmlAttribute] public int ratedBall;
	[XmlAttribute] public int switchMin;
	[XmlAttribute] public int switchMax;
	[XmlAttribute] public string distList;
	[XmlAttribute] public string deathList;
	[XmlAttribute] public string doubleList;
	[XmlAttribute] public bool hasMove;
	[XmlAttribute] public int oneStarScore;
	[XmlAttribute] public int twoStarScore;
	[XmlAttribute] public int threeStarScore;
}
