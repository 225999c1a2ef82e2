/*
 * Holds the saved player data and stores it as Settings.xml under Application.persistentDataPath.
 * SaveLocal serializes with XmlSerializer, then replaces the root's child elements with one Base64
 * text of their Rijndael-encrypted inner XML. LoadLocal reverses this in the file when the root
 * has at most one child, then deserializes. The child count tells the two forms apart: a plain
 * file has many elements, an encrypted one a single text node. FromByteArray and ToByteArray give
 * an unencrypted byte form.
 */
using System.IO;
using System.Text;
using System.Xml.Serialization;
using UnityEngine;
using System.Xml;
using System.Security.Cryptography;
using System;

[XmlRoot("Settings")]
public class Settings {

	private static string assetsPath = Application.persistentDataPath;
	public static string _FileName = "Settings.xml";
	/// <summary>
	/// Shared scratch that holds the latest encrypted or decrypted text.
	/// </summary>
	private static string data = null;

	[XmlElement("highscore")]
	public long highScore;
	[XmlElement("coins")]
	public long coins;
	[XmlElement("hasRateGame")]
	public bool hasRateGame;
	[XmlElement("everShowRateGame")]
	public bool everShowRateGame;
	[XmlElement("loginTimes")]
	public int loginTimes;

	[XmlArray("PU_percentage")]
	public int[] PU_percentage = new int[7];
	[XmlArray("PU_Have")]
	public int[] PU_Have = new int[7];
	[XmlArray("PU_Slot")]
	public int[] PU_Slot = new int[]{-1,-1,-1};
	[XmlArray("Achievement")]
	public int[] Achievement = new int[AchievementClass.TOTAL_ACHIEVEMENT];
	[XmlElement("PU_Open")]
	public int PU_Open;
	[XmlElement("NumPlay")]
	public int NumPlay;
	/// <summary>
	/// A new save starts with the tutorial on and all three slots empty (-1).
	/// </summary>
	[XmlElement("Tutorial_on")]
	public bool Tutorial_on = true;
	[XmlArray("Progress")]
	public int[] Progress = new int[3];

	[XmlElement("lastBonus")]
	public DateTime lastBonus = DateTime.Now;
	[XmlElement("music")]
	public bool isMusicOn = true;
	[XmlElement("sfx")]
	public bool isSFXOn = true;
	[XmlElement("Level")]
	public int Level;
	[XmlElement("isAdsRemoved")]
	public bool isAdsRemoved;

	public void SaveLocal()
	{
		

		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		string filepath = Path.Combine(assetsPath, _FileName);	
		XmlSerializer serializer = new XmlSerializer(typeof(Settings));
		using (FileStream stream = new FileStream(filepath, FileMode.Create))
		{
			serializer.Serialize(stream, this);
		}
		xmlDoc.Load(filepath);
		XmlElement docElement = xmlDoc.DocumentElement;
		// Encrypts only when the root has several children, so a text-only root is not encrypted
		// twice.
		if(docElement.ChildNodes.Count>1){
			data = Encrypt(docElement.InnerXml);
			docElement.RemoveAll();
			docElement.InnerText = data;
			xmlDoc.Save(filepath);
		}


	}
	public static Settings LoadLocal()
	{
		string filepath = Path.Combine(assetsPath, _FileName);
		try{
			XmlDocument  xmlDoc = new XmlDocument();
			xmlDoc.XmlResolver = null;
			xmlDoc.Load(filepath);
			XmlElement  docElement = xmlDoc.DocumentElement;
			// Decrypts and rewrites the file as plain XML, which stays plain until the next
			// SaveLocal. Any failure here is only logged, and deserialization below still runs on
			// the file as it is.
			if(docElement.ChildNodes.Count <= 1){
				data = Decrypt(docElement.InnerText);
				docElement.InnerXml = data;
				xmlDoc.Save(filepath);
			}
		}
		catch (Exception ex) {
			Debug.LogError("error = " + ex);
		}
		XmlSerializer serializer = new XmlSerializer(typeof(Settings));
		// A missing file makes FileMode.Open throw here, outside the try block.
		using (FileStream stream = new FileStream(filepath, FileMode.Open)) 
		{
			return serializer.Deserialize(stream) as Settings;   
		}
	}
	public static Settings FromByteArray(Byte[] array)
	{
		// Null input, empty input and unreadable XML all return null.
		if (array == null || array.Length == 0)
			return null;
		using (MemoryStream ms = new MemoryStream(array))
		{
			try
			{
				XmlSerializer serializer = new XmlSerializer(typeof(Settings));
				return (Settings)serializer.Deserialize(ms);
			}
			catch (Exception ex)
			{
				Debug.LogError("Error when reading stream: " + ex.Message);
			}
		}
		return null;
	}

	public static Byte[] ToByteArray(Settings bundle)
	{
		XmlSerializer serializer = new XmlSerializer(typeof(Settings));

		using (MemoryStream stream = new MemoryStream())
		{
			serializer.Serialize(stream, bundle);
			return stream.ToArray();
		}
	}

	private static string Encrypt(string toEncrypt)
	{ 
		byte[] keyArray = UTF8Encoding.UTF8.GetBytes("12345678901234567890123456789012"); 
		byte[] toEncryptArray = UTF8Encoding.UTF8.GetBytes(toEncrypt); 
		RijndaelManaged rDel = new RijndaelManaged(); 
		rDel.Key = keyArray; 
		// Decrypt must use the same key, ECB mode and PKCS7 padding, or the saved text cannot be
		// read back.
		rDel.Mode = CipherMode.ECB; 
		rDel.Padding = PaddingMode.PKCS7; 
		ICryptoTransform cTransform = rDel.CreateEncryptor(); 
		byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length); 
		return Convert.ToBase64String(resultArray, 0, resultArray.Length); 
	} 


	private static string Decrypt(string toDecrypt) 
	{ 
		byte[] keyArray = UTF8Encoding.UTF8.GetBytes("12345678901234567890123456789012"); 
		byte[] toDecryptArray = Convert.FromBase64String(toDecrypt); 
		RijndaelManaged rDel = new RijndaelManaged(); 
		rDel.Key = keyArray; 
		rDel.Mode = CipherMode.ECB; 
		rDel.Padding = PaddingMode.PKCS7; 
		ICryptoTransform cTransform = rDel.CreateDecryptor(); 
		byte[] resultArray = cTransform.TransformFinalBlock(toDecryptArray, 0, toDecryptArray.Length); 
		return UTF8Encoding.UTF8.GetString(resultArray); 
	} 
}
