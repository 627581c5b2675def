/*
 * Keeps the player's progress in an XML file under the persistent data path: the first-start flag,
 * the last used element, the reset count and the evolved atomic numbers. The state is static and
 * shared by all instances, and it is loaded once, on the first Awake or the first read of
 * LastUsedElement; the last Awake sets Instance. Changes are written to disk only by
 * SaveFirstStart, Reset or OnDestroy. PersistentData does the XML reading and writing.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;
using System.IO;

public class EvolutionTracker : ScriptableObject
{	
	private static   EvolutionTracker instance;	
	private static   PersistentData   persistentData;
	private static   string           path = string.Empty;
	/// <summary>
	/// Guards LoadData so the file is read at most once per run.
	/// </summary>
	private static   bool             loadedData = false;

	public static EvolutionTracker Instance
	{
		get { return instance; }
	}

	private static void LoadData()
	{
		if(loadedData)
			return;

		path = Application.persistentDataPath + "/PersistentData.xml";
		persistentData = new PersistentData();
		persistentData.Load(path);
		loadedData = true;

	}

	void Awake()
	{
		LoadData();
		instance = this;
	}

	public bool IsFirstStart()
	{
		return !persistentData.HasStartedBefore;
	}
	public void SaveFirstStart()
	{
		persistentData.HasStartedBefore = true;
		persistentData.Save(path);
	}

	void Start()
	{
		if(SingleBehaviour<BlobController>.Instance != null)
		{
			int atomicNumber = SingleBehaviour<BlobController>.Instance.MainDescription.AtomicNumber;
			if(!this.ElementHasBeenEvolved(atomicNumber))
				persistentData.EvolvedElements.Add(atomicNumber);
		}
	}

	public void EvolveElement(int atomicNumber)
	{
		if(persistentData.EvolvedElements.Exists(i => i == atomicNumber))
			return;

		persistentData.EvolvedElements.Add(atomicNumber);
	}

	public bool ElementHasBeenEvolved(int atomicNumber)
	{
		return persistentData.EvolvedElements.Contains(atomicNumber);
	}

	public string LastUsedElement
	{
		get 
		{ 
			// Reading loads the data on demand, so it can run before any Awake; the setter does
			// not load.
			LoadData();
			return persistentData.LastUsedElement; 
		}

		set
		{
			persistentData.LastUsedElement = value;
		}
	}

	/// <summary>
	/// Writes everything back when the tracker is destroyed, if the data was loaded.
	/// </summary>
	void OnDestroy()
	{
		if(persistentData != null)
		{
			persistentData.Save(path);
		}
	}

	void ClearEvolution()
	{	
		persistentData.LastUsedElement = string.Empty;
		persistentData.EvolvedElements.Clear();
	}

	void EvolveAll()
	{
		persistentData.EvolvedElements.Clear();
		// Marks atomic numbers 1 through 118 as evolved.
		for(int i = 1; i <= 118; i++)
		{
			persistentData.EvolvedElements.Add(i);
		}
	}

	void EvolveSome()
	{
		persistentData.EvolvedElements.Clear();
		for(int i = 2; i <= 5; i++)
		{
			persistentData.EvolvedElements.Add(i);
		}
	}

	public void Reset()
	{
		ClearEvolution();
		persistentData.HasStartedBefore = false;
		// The start element alternates by reset count: count 0 gives "H", count 1 gives "P", and
		// so on.
		persistentData.LastUsedElement = persistentData.ResetCount % 2 == 0 ? "H" : "P";
		persistentData.ResetCount++;
		persistentData.Save(path);
	}
}

[XmlRoot("PersistentData")]
public class PersistentData
{
	[XmlAttribute("FirstStart")]
	public bool HasStartedBefore = false;

	[XmlAttribute("ResetCount")]
	public int ResetCount = 0;

	[XmlAttribute("LastUsedElement")]
	public string LastUsedElement = string.Empty;

	[XmlArray("EvolvedElements")]
	[XmlArrayItem("AtomicNumber")]
	public List<int> EvolvedElements = new List<int>();

	public void Save(string path)
	{
		var serializer = new XmlSerializer(typeof(PersistentData));
		// FileMode.Create overwrites any earlier file.
		using(var stream = new FileStream(path, FileMode.Create))
		{
			serializer.Serialize(stream, this);
		}
	}

	public void Load(string path)
	{
		try
		{
			Stream stream = new FileStream(path, FileMode.Open);
			this.Load(stream);
		}
		catch(FileNotFoundException) 
		{ 
			Debug.Log("Couldn't find file to load at path '" + path + "'. No big deal!");
		}
		catch(System.IO.IsolatedStorage.IsolatedStorageException)
		{
			Debug.Log("Couldn't find file to load at path '" + path + "'. No big deal!");
		}
	}

	private void Load(Stream stream)
	{		
		var serializer = new XmlSerializer(typeof(PersistentData));
		using (stream) 
		{
			PersistentData loaded = serializer.Deserialize(stream) as PersistentData;
			HasStartedBefore = loaded.HasStartedBefore;
			LastUsedElement = loaded.LastUsedElement;

			// An empty or missing last element falls back to "P".
			if(LastUsedElement == null || LastUsedElement == string.Empty) {
				LastUsedElement = "P";
			}

			EvolvedElements = loaded.EvolvedElements;
			ResetCount = loaded.ResetCount;

			stream.Flush();
			loaded = null;
		} 
	}
}
