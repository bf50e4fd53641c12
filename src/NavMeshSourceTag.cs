using System.Collections.Generic;  
using UnityEngine;  
using UnityEngine.AI;  
  
// Tag this GameObject to be picked up for building NavMesh  
[DefaultExecutionOrder(-200)]  
public class NavMeshSourceTag : MonoBehaviour  
{  
    // Global containers for all active mesh and terrain data  
    public static List<MeshFilter> m_Meshes = new List<MeshFilter>();  
    public static List<Terrain> m_Terrains = new List<Terrain>();  
  
    /// <summary>
    /// Adds this object's MeshFilter and/or Terrain on enable and removes them on disable, so
    /// Collect sees only enabled objects. An object with neither adds nothing.
    /// </summary>
    void OnEnable()  
    {  
        var m = GetComponent<MeshFilter>();  
        if (m != null)  
        {  
            m_Meshes.Add(m);  
        }  
  
        var t = GetComponent<Terrain>();  
        if (t != null)  
        {  
            m_Terrains.Add(t);  
        }  
    }  
  
    void OnDisable()  
    {  
        var m = GetComponent<MeshFilter>();  
        if (m != null)  
        {  
            m_Meshes.Remove(m);  
        }  
  
        var t = GetComponent<Terrain>();  
        if (t != null)  
        {  
            m_Terrains.Remove(t);  
        }  
    }  
  
    // Collect all the NavMesh build sources for enabled objects tagged by this component  
    public static void Collect(ref List<NavMeshBuildSource> sources)  
    {  
        // The caller's list is cleared first, so each call returns only the current sources and
        // never stacks onto a previous result.
        sources.Clear();  
  
        for (var i = 0; i < m_Meshes.Count; ++i)  
        {  
            var mf = m_Meshes[i];  
            // Destroyed components compare equal to null in Unity; they are skipped here but stay
            // in the list.
            if (mf == null) continue;  
            var m = mf.sharedMesh;  
            if (m == null) continue;  
  
            var s = new NavMeshBuildSource();  
            s.shape = NavMeshBuildSourceShape.Mesh;  
            s.sourceObject = m;  
            // The full matrix keeps the mesh's world position, rotation and scale.
            s.transform = mf.transform.localToWorldMatrix;  
            s.area = 0;  
            sources.Add(s);  
        }  
  
        for (var i = 0; i < m_Terrains.Count; ++i)  
        {  
            var t = m_Terrains[i];  
            if (t == null) continue;  
            var s = new NavMeshBuildSource();  
            s.shape = NavMeshBuildSourceShape.Terrain;  
            s.sourceObject = t.terrainData;  
            // Terrain system only supports translation - so we pass translation only to back-end  
            s.transform = Matrix4x4.TRS(t.transform.position, Quaternion.identity, Vector3.one);  
            s.area = 0;  
            sources.Add(s);  
        }  
    }  
}  
