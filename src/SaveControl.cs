using UnityEngine;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System;
using System.IO;

/// <summary>
/// This is a single instance that survives scene loads. Copies placed in later scenes destroy
/// themselves in Awake.
/// </summary>
public class SaveControl : MonoBehaviour
{
	public static SaveControl control;
	PlayerData data = new PlayerData();

	void Awake ()
	{
		if (control == null) 
		{
			DontDestroyOnLoad(gameObject);
			control = this;
		} 
		else if(control != this)
		{
			Destroy(gameObject);
		}
	}

    void OnEnable()
    {
        // Every enable reloads from disk, so unsaved in-memory changes are replaced by the file
        // contents.
        Load();
    }

	public void SetMaxScore(int score)
	{
		// This only ever raises the best score. Nothing reaches disk until Save.
		if(score > data.MaxScore)
		{
			data.MaxScore = score;
		}
	}

	public int GetMaxScore()
	{
		return data.MaxScore;
	}

    public void SetDragSpeed(float value)
    {
        data.dragSpeed = value;
    }

    public float GetDragSpeed()
    {
        return data.dragSpeed;
    }

	public void SetSound(bool value)
	{
		data.sound = value;
	}
	
	public bool GetSound()
	{
		return data.sound;
	}

	public void AddGamePlayed()
	{
		data.gamesPlayed++;
	}

	public int GetGamesPlayed()
	{
		return data.gamesPlayed;
	}

	public void SetMusic(bool value)
	{
		data.music = value;
	}
	
	public bool GetMusic()
	{
		return data.music;
	}

	public void Save()
	{
		BinaryFormatter bf = new BinaryFormatter();
		//Application.persistentDataPath is a string, so if you wanted you can put that into debug.log if you want to know where save games are located
		FileStream file = File.Create (Application.persistentDataPath + "/PlayerInfo.dat"); //you can call it anything you want
		bf.Serialize(file, data);
		file.Close();
	}
	
	public void Load()
	{
		// With no save file, the constructor defaults in PlayerData stay in place.
		if(File.Exists(Application.persistentDataPath + "/PlayerInfo.dat"))
		{
			BinaryFormatter bf = new BinaryFormatter();
			// The binder makes Deserialize throw a SerializationException for any type in the file
			// other than PlayerData.
			bf.Binder = new PlayerDataBinder();
			using (FileStream file = File.Open(Application.persistentDataPath + "/PlayerInfo.dat", FileMode.Open))
			{
				try
				{
					data = (PlayerData)bf.Deserialize(file);
				}
				catch(SerializationException)
				{
					// A corrupt or older file leaves the data as it was, and the next Save replaces the file.
				}
			}
		}
	}
}

sealed class PlayerDataBinder : SerializationBinder
{
	public override Type BindToType(string assemblyName, string typeName)
	{
		if(typeName == typeof(PlayerData).FullName)
		{
			return typeof(PlayerData);
		}
		throw new SerializationException("Unexpected type in save file: " + typeName);
	}
}

/// <summary>
/// BinaryFormatter stores these fields by name, so renaming or removing one breaks reading existing
/// save files.
/// </summary>
[Serializable]
class PlayerData
{
	public int MaxScore;
	public int gamesPlayed;
	public float dragSpeed;
	public bool music;
	public bool sound;

	public PlayerData()
	{
		MaxScore = 0;
		gamesPlayed = 0;
		dragSpeed = 0.060f;
		music = true;
		sound = true;
	}
}
