/*
 * Holds Inspector data: a version string and logo, a root object, and a list of prefabs, each with
 * a name and directory path.
 */
using System.Collections.Generic;
using UnityEngine;

public class SceneSetup : MonoBehaviour
{
    [System.Serializable]
    public class PrefabItem
    {
        public GameObject prefab;
        public string name = string.Empty;
        public string dirPath = string.Empty;
    }

    public Sprite versionLogo;

    public GameObject rootHierarchy;

    public string version = "1.0";

    public List<PrefabItem> prefabItems = new List<PrefabItem>();
}
