/*
 * Deserializes a Manifest XML document, read from a file path or from a Resources text asset, into
 * ManifestContainer. Its ManifestData holds per-platform ad unit IDs and analytics IDs along with
 * app build details. XmlSerializer maps each public ManifestData field to a child element of the
 * same name.
 */
using System.Xml.Serialization;
using UnityEngine;

using System.Xml;
using System.IO;

[XmlRootAttribute("Manifest")]
public class ManifestContainer
{

    [XmlElementAttribute("ManifestData")]
    public ManifestData manifestData;

    public static ManifestContainer Load(string path)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(ManifestContainer));

        using (System.IO.FileStream stream = new System.IO.FileStream(path, FileMode.Open))
        {
            Debug.Log(" =" + stream.Name);

            XmlTextReader reader = new XmlTextReader(stream);
            // With a null resolver, external DTDs and entities referenced by the document are not
            // fetched.
            reader.XmlResolver = null;

            return serializer.Deserialize(reader) as ManifestContainer;
        }
    }


	public static ManifestContainer LoadFromResource(string path){

        // The path is a Resources path given without a file extension, and the loaded asset must
        // be a TextAsset.
        TextAsset _xml = Resources.Load(path) as TextAsset;

        XmlSerializer serializer = new XmlSerializer(typeof(ManifestContainer));

        StringReader textReader = new StringReader(_xml.text);

        XmlTextReader reader = new XmlTextReader(textReader);
        reader.XmlResolver = null;

        ManifestContainer manifest = (ManifestContainer)serializer.Deserialize(reader);

        textReader.Close();
        reader.Close();

		return manifest;
	}
}

public class ManifestData
{

    public string WP_ADS_ID_Banner;
    public string WP_ADS_ID_Intertetial;

    public string AND_ADS_ID_Banner;
    public string AND_ADS_ID_Intertetial;

	public string pathIcon;
	public string bundleId;
	public string gameName;
	public string gameNameID;
	public string companyName;
	public string bundleVersion;
	public int bundleCode;
    public bool noTitle;
    public string infoText;
    public string linkGame;

    public string WP_analyticsID;
    public string AND_analyticsID;

}
