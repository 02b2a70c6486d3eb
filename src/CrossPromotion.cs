/*
 * Maps a cross-promotion list to and from XML with XmlSerializer. The root element carries title
 * and path attributes and holds an array of PromotionData entries. Load reads it from a file,
 * LoadFromText from a string already in memory, and Save writes the same shape back to a file. The
 * two Texture arrays are left out of the XML and must be filled separately after loading.
 */
using UnityEngine;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

[System.Serializable]
public class ContentListData
{
    public GameObject Header;
    public GameObject ContentData;
    public GameObject ContentItem;
}

[System.Serializable]
[XmlRoot("DataPromotes")]
public class CrossPromotion {

    [XmlAttribute("title")]
    public string title;

	[XmlAttribute("path")]
	public string pathData;

	[XmlArray("PromotionDataArray"), XmlArrayItem("PromotionData")]
	public PromotionData[] PromotionDataArray; 

	[XmlIgnore]
	public Texture[] PromotionImagesIcon;

	[XmlIgnore]
	public Texture[] PromotionImagesPeek;

    public void Save(string path)
    {
        var serializer = new XmlSerializer(typeof(CrossPromotion));
        // FileMode.Create replaces any existing file at path, so each save overwrites the previous
        // one.
        using (var stream = new FileStream(path, FileMode.Create))
        {
            serializer.Serialize(stream, this);
        }
    }
	public static CrossPromotion Load(string path)
	{
		var serializer = new XmlSerializer(typeof(CrossPromotion));
		using(var stream = new FileStream(path, FileMode.Open))
		{
			
			// A document whose XML does not match this shape makes Deserialize throw.
			return serializer.Deserialize(stream) as CrossPromotion;
		}
	}

	//Loads the xml directly from the given string. Useful in combination with www.text.
	public static CrossPromotion LoadFromText(string text) 
	{
		var serializer = new XmlSerializer(typeof(CrossPromotion));
		
		return serializer.Deserialize(new StringReader(text)) as CrossPromotion;
	}
}

[System.Serializable]
public class PromotionData
{
	/// <summary>
	/// These fields have no XML attributes, so each is written as a child element named after the
	/// field.
	/// </summary>
	public string name;
	public bool enableWP;
	public bool enableAndroid;
	public string linkWP;
	public string linkAndroid;
	public string imageIcon;
	public string imagePeek;
	public string description;
	public int value;
}
