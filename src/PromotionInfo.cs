/*
 * Reads a file index from XML: a base path attribute plus a list of file names, loaded from a file
 * or from a string.
 */
using UnityEngine;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

[XmlRoot("PromotionInfo")]
public class PromotionInfo{

	[XmlAttribute("path")]
	public string pathData;

	[XmlArray("filename_array"), XmlArrayItem("item")]
	public string[] files;

	public static PromotionInfo Load(string path)
	{
		var serializer = new XmlSerializer(typeof(PromotionInfo));
		using(var stream = new FileStream(path, FileMode.Open))
		{			
			return serializer.Deserialize(stream) as PromotionInfo;
		}
	}
	
	//Loads the xml directly from the given string. Useful in combination with www.text.
	public static PromotionInfo LoadFromText(string text) 
	{
		var serializer = new XmlSerializer(typeof(PromotionInfo));
		return serializer.Deserialize(new StringReader(text)) as PromotionInfo;
	}

	/// <summary>
	/// Joins with "/", so path "data" and file "a.xml" give "data/a.xml". i must be a valid index
	/// into files.
	/// </summary>
	public string pathfile(int i)
	{
		return pathData+"/"+files[i];
	}

}
