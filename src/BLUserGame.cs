using UnityEngine;
using System.Xml.Serialization;
using System.IO;

//BLUserGame
[XmlInclude(typeof(BLUserGame))]
public class BLUserGame
{
	public uint 	uid;
	public uint 	level;
	public ulong 	exp;
	public ulong 	coins;
	public ulong	gems;
	public ulong	maxCoins;
	public uint		nWin;
	public uint		nPlay;
	
	//balls
	public uint		ballID			=1;
	/// <summary>
	/// One entry per slot of KEY_IAP_BALLS, six in all; slot 0 starts at 1 because the default
	/// ballID is 1.
	/// </summary>
	public uint[]	balls			={1,0,0,0,0,0};	//for IAP

	public uint		avatartID		=1;
	/// <summary>
	/// Runs each time an instance is made, including just before XML loading overwrites it from the
	/// saved file.
	/// </summary>
	public string	nick			=DDAplication.getDeviceName();
	
	//////////////////////////////////////////
	//序列化函数，将游戏状态存储到硬盘中
	//////////////////////////////////////////
	static public void serialize(BLUserGame game) {
		if( null!=game ) {
			// One fixed file under the persistent data path; each save replaces the last.
			string			filePath=Application.persistentDataPath + "/BLUserGame.xml";
			XmlSerializer	xs		=new XmlSerializer(typeof(BLUserGame));
			// If Serialize throws, Close is never reached and the writer stays open.
			StreamWriter fw			=new StreamWriter(filePath);
			xs.Serialize(fw, game);
			fw.Close();
		}
	}
	
	//////////////////////////////////////////
	//反序列化函数，从硬盘上读取数据
	//////////////////////////////////////////
	static public bool deserialize(out BLUserGame game) {
		string	filePath=Application.persistentDataPath + "/BLUserGame.xml";
		if( File.Exists(filePath) ) {
			XmlSerializer xs	=new XmlSerializer(typeof(BLUserGame));
			// A file that is present but unreadable throws here and does not fall back to
			// defaults; the reader is closed all the same.
			using(StreamReader fs	=new StreamReader(filePath)) {
				game=(BLUserGame)xs.Deserialize(fs);
			}
			return true;
		}

		game=new BLUserGame();
		return false;
	}
}
