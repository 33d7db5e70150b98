using System;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

//------------------------------------------------------------------------------
//	SerializeHelper
//		XML (XmlSerializer) saving and loading of data objects; file paths are
//		relative to Application.persistentDataPath.
//------------------------------------------------------------------------------
public
static class SerializeHelper
{
	/// <summary>
	/// Writes a_Object as XML to a_Path under the persistent data folder, making folders as needed.
	/// </summary>
	public static void SaveData<T>(T a_Object, string a_Path)
	{
		string path = GetFullPath(a_Path);
		try
		{
			string folder = Path.GetDirectoryName(path);
			if(!string.IsNullOrEmpty(folder))
				Directory.CreateDirectory(folder);

			XmlSerializer serializer = new XmlSerializer(typeof(T));
			using(StreamWriter writer = new StreamWriter(path, false))
			{
				serializer.Serialize(writer, a_Object);
			}
		}
		catch(Exception e)
		{
			Debug.LogError("SerializeHelper: could not save " + path + ": " + e.Message);
		}
	}

	/// <summary>
	/// Reads a_Path under the persistent data folder into a_Object. False, leaving a_Object as it
	/// was, when the file is missing or unreadable.
	/// </summary>
	public static bool LoadData<T>(string a_Path, ref T a_Object)
	{
		string path = GetFullPath(a_Path);
		if(!File.Exists(path))
			return false;

		try
		{
			XmlSerializer serializer = new XmlSerializer(typeof(T));
			object loaded;
			using(StreamReader reader = new StreamReader(path))
			{
				loaded = serializer.Deserialize(reader);
			}
			if(loaded == null)
				return false;

			a_Object = (T)loaded;
			return true;
		}
		catch(Exception e)
		{
			Debug.LogWarning("SerializeHelper: could not load " + path + ": " + e.Message);
			return false;
		}
	}

	/// <summary>
	/// a_Object as an XML string.
	/// </summary>
	public static string SerializeObject<T>(T a_Object)
	{
		XmlSerializer serializer = new XmlSerializer(typeof(T));
		using(StringWriter writer = new StringWriter())
		{
			serializer.Serialize(writer, a_Object);
			return writer.ToString();
		}
	}

	/// <summary>
	/// The object an XML string holds, or default (null) when the string cannot be read.
	/// </summary>
	public static T DeserializeObject<T>(string a_Xml)
	{
		try
		{
			XmlSerializer serializer = new XmlSerializer(typeof(T));
			using(StringReader reader = new StringReader(a_Xml))
			{
				return (T)serializer.Deserialize(reader);
			}
		}
		catch(Exception e)
		{
			Debug.LogError("SerializeHelper: could not read " + typeof(T).Name + ": " + e.Message);
			return default(T);
		}
	}

	static string GetFullPath(string a_Path)
	{
		return Path.Combine(Application.persistentDataPath, a_Path);
	}
}
