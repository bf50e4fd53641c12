/*
 * Holds one DemoData record: three coordinates and a name.
 */
using UnityEngine;


public class UserData {

    /// <summary>
    /// DemoData is a struct, so copying _iUser into a variable copies it, and changes must be made
    /// on the field itself.
    /// </summary>
    public DemoData _iUser = new DemoData();

    public struct DemoData {
        public float x;
        public float y;
        public float z;

        public string name;
    }

}
