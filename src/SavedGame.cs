/*
 * Saves the transforms of objects tagged "world_object" to an XML file under the persistent data
 * path, and reads them back. Save collects the tagged objects, and GameData turns each one into
 * entries in parallel lists. DataContractSerializer then writes those lists out. Load deserializes
 * GameData and copies its positions, rotations and scales into this component's lists without
 * applying them to any object. The file path is rebuilt from file_name in Start and OnValidate.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.Serialization;
using System.Xml;
using System.IO;
using UnityEngine.SceneManagement;

public class SavedGame : MonoBehaviour
{
    public string file_name = "PlayerData.dat";
    /// <summary>
    /// Only SetFilePath assigns this.
    /// </summary>
    string file_path = string.Empty;
    public string scene_name = string.Empty;   // the current loaded scene

    public List<string> world_names = new List<string>();  // names of objects inside the scene ordered in the same order as in the gameObjects list
    public List<GameObject> gameObjects;



    string retrieve_tag = "world_object";
    public List<string> item_names = new List<string>(); //  not sure yet

    /// <summary>
    /// Load fills these lists, and index i in each describes the same saved object.
    /// </summary>
    public List<Vector3> positions = new List<Vector3>();
    public List<Vector3> scales = new List<Vector3>();
    public List<Quaternion> rotations = new List<Quaternion>();



    // Start is called before the first frame update
    void Start()
    {
        SetFilePath();
    }



    void OnValidate()
    {
        SetFilePath();
    }


    void SetFilePath()
    {
        // For example, this yields persistentDataPath followed by "/PlayerData.dat".
        file_path = string.Format("{0}/{1}", Application.persistentDataPath, file_name);
    }

    // Update is called once per frame
    void Update()
    {

    }


    public void Load()
    {
        // If the file is missing, nothing happens and the lists keep their old contents.
        if (File.Exists(file_path)) {
            DataContractSerializer dataContractSerializer = new DataContractSerializer(typeof(GameData));

            using FileStream f = File.Open(file_path, FileMode.Open);
            XmlReader reader = XmlReader.Create(f);
            // The true argument makes the reader verify that the root element name matches the
            // data contract.
            GameData deserialized_game_data = (GameData)dataContractSerializer.ReadObject(reader, true);
            reader.Close();

            // Each list is replaced, not merged.
            positions = deserialized_game_data.GetPositions();
            rotations = deserialized_game_data.GetRotations();
            scales = deserialized_game_data.GetScales();

            Debug.Log("Loaded");
            f.Close();
        }
    }

    public void RetrieveWorldObjects()
    {
        // The order returned by FindGameObjectsWithTag becomes the index order of every saved
        // list.
        gameObjects = new List<GameObject>(GameObject.FindGameObjectsWithTag(retrieve_tag));
    }

    public void Save()
    {
        // The tagged objects are re-gathered so the save reflects the scene at this moment.
        RetrieveWorldObjects();
        using FileStream f = File.Create(file_path);

        GameData gameData = new GameData();
        gameData.scene_name = SceneManager.GetActiveScene().name;
        gameData.SetGameObjects(gameObjects);


        DataContractSerializer dataContractSerializer = new DataContractSerializer(gameData.GetType());
        // The content written is XML, whatever extension file_name has.
        dataContractSerializer.WriteObject(f, gameData);
        f.Close();
    }

}

/// <summary>
/// Stores one entry per object across parallel lists, so index i of positions, rotations, scales,
/// item_names and world_names all refer to the same object.
/// </summary>
[DataContract]
class GameData
{
    [DataMember] public string scene_name = string.Empty;  // to check if client is on the same scene when he load the game
    [DataMember] List<GameObject> gameObjects = new List<GameObject>();
    [DataMember] public List<string> world_names = new List<string>();  // not sure if required
    [DataMember] public List<string> item_names = new List<string>();   // not sure if needed



    [DataMember] List<Vector3Serializable> positions = new List<Vector3Serializable>();
    [DataMember] List<QuaternionSerializable> rotations = new List<QuaternionSerializable>();
    [DataMember] List<Vector3Serializable> scales = new List<Vector3Serializable>();


    public void AddGameObject(GameObject gameObject)
    {
        // Position and rotation are world-space, while scale is the local scale.
        positions.Add(new Vector3Serializable(gameObject.transform.position));
        rotations.Add(new QuaternionSerializable(gameObject.transform.rotation));
        scales.Add(new Vector3Serializable(gameObject.transform.localScale));

        if(gameObject.GetComponent<Item>()) {
            item_names.Add(gameObject.GetComponent<Item>().item_name);
        }
        else {
            // An empty string keeps item_names aligned for objects that have no Item component.
            item_names.Add(string.Empty);
        }
        
        world_names.Add(gameObject.name);
    }


    public List<GameObject> GetAllGameObjects()
    {
        return gameObjects;
    }

    public List<Vector3> GetPositions()
    {
        return Vector3Serializable.GetVector3List(positions);
    }

    public List<Quaternion> GetRotations()
    {
        return QuaternionSerializable.GetQuaternionList(rotations);
    }

    public List<Vector3> GetScales()
    {
        return Vector3Serializable.GetVector3List(scales);
    }

    /// <summary>
    /// Entries are appended, so calling this twice on one GameData stores each object twice.
    /// </summary>
    public void SetGameObjects(List<GameObject> gameObjects)
    {
        foreach(GameObject gameObject in gameObjects) {
            AddGameObject(gameObject);
        }
    }
}

/// <summary>
/// A plain float copy of a Vector3, so DataContractSerializer can write it as x, y and z members.
/// </summary>
[DataContract]
class Vector3Serializable
{
    [DataMember] public float x;
    [DataMember] public float y;
    [DataMember] public float z;

    public Vector3Serializable(Vector3 vector)
    {
        this.x = vector.x;
        this.y = vector.y;
        this.z = vector.z; 
    }

    public Vector3 ToVector3()
    {
        return new Vector3(x, y, z);
    }

    /// <summary>
    /// Order is preserved, and an empty input gives an empty list.
    /// </summary>
    public static List<Vector3> GetVector3List(List<Vector3Serializable> vs)
    {
        List<Vector3> v3s = new List<Vector3>();
        foreach(Vector3Serializable v in vs) {
            v3s.Add(v.ToVector3());
        }

        return v3s;
    }
}
