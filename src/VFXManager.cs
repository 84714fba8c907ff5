/*
 * Persistent singleton that spawns visual effect prefabs by name from a list filled in the
 * inspector; later copies destroy themselves.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class VFXManager : MonoBehaviour
{
    public static VFXManager Instance { get; private set; }

    [SerializeField]
    private List<VFXInfo> vfxInfo = new List<VFXInfo>();

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void PlayVFX(string vfxName, Vector3 position)
    {
        // Find returns the first entry whose name matches exactly, or null when none matches, in
        // which case the warning below is logged.
        VFXInfo info = vfxInfo.Find(item => item.Name == vfxName);
        if (info != null && info.VFXPrefab != null)
        {
            Instantiate(info.VFXPrefab, position, Quaternion.identity);
        }
        else
        {
            Debug.LogWarning("VFX '" + vfxName + "' bulunamadı veya prefab eksik.");
        }
    }

    /// <summary>
    /// Marked Serializable so Unity can show and save these entries in the inspector list.
    /// </summary>
    [Serializable]
    public class VFXInfo
    {
        public string Name;
        public Transform VFXPrefab;

        public VFXInfo(string name, Transform vfxPrefab)
        {
            Name = name;
            VFXPrefab = vfxPrefab;
        }
    }
}
