/*
 * Keeps a static Player character and saves or loads a Character as XML at a given file path;
 * NewGame replaces Player with a new Character.
 */
using UnityEngine;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

public class GameController : MonoBehaviour 
{
	public static Character Player;

	public static void Save(string path, Character data)
	{
		XmlSerializer serializer = new XmlSerializer(typeof(Character));
		
		// FileMode.Create overwrites any existing file at the path.
		using(FileStream stream = new FileStream(path, FileMode.Create))
		{
			serializer.Serialize(stream, data);
		}
	}

	public static Character Load(string path)
	{
		XmlSerializer serializer = new XmlSerializer(typeof(Character));
		
		using(FileStream stream = new FileStream(path, FileMode.Open))
		using(XmlReader reader = XmlReader.Create(stream, new XmlReaderSettings { XmlResolver = null }))
		{
			return serializer.Deserialize(reader) as Character;
		}
	}

	public void NewGame()
	{
		Player = new Character();
	}


	void Start () 
	{
	}

	void Update ()
	{
	}
}
