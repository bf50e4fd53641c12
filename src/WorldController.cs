/*
 * Holds the list of saved games and keeps the first WorldController to start as the shared
 * instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class WorldController : MonoBehaviour
{
    public static WorldController instance = null;
    public List<SavedGame> saved_games;
    // Use this for initialization
    void Start () {
		if(instance == null) {
            instance = this;
        }
	}
	
}
