/*
 * Stores one object of type T in a file at a fixed path. Save turns it into JSON, compresses it
 * and writes it through FileLoader with the chosen encryption flag, and Load reverses those steps.
 */
using UnityEngine;

/// <summary>
/// Local save object.
/// </summary>
public class LocalSaveObject<T> where T : new() {

	private string _savePath;
	private bool _useEncrypt = true;

	public LocalSaveObject(string savePath, bool useEncrypt)
	{
		_savePath = savePath;
		_useEncrypt = useEncrypt;
	}

	public void Save(T obj)
	{
		Debug.Log("Save " + _savePath);
		string jsonString = JsonFx.Json.JsonWriter.Serialize(obj);
		string compressString = CompressString.Compression(jsonString);
		FileLoader.SaveFile(_savePath, compressString, _useEncrypt);
	}

	public T Load()
	{
		// If the file is missing, a default T is written first, so Load reads back a fresh object
		// instead of failing.
		if(!IsExist())
		{
			Save(new T());
			Debug.Log("Load File not exist : save new file");
		}
		
		Debug.Log("Load " + _savePath);
		string compressString = FileLoader.LoadFile(_savePath, _useEncrypt);
		string orgString = CompressString.DeCompression(compressString);
		return JsonFx.Json.JsonReader.Deserialize<T>(orgString);
	}

	public bool IsExist()
	{
		return FileLoader.IsFileExist(_savePath);
	}

}
