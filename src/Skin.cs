/*
 * Assigns materials to groups of mesh renderers, loading them by path from Resources. Each
 * DataMeshRenderer entry turns its material names into one material array and gives it to all of
 * its renderers, picking a random or a fixed variant for each slot. Skin.LoadRandomSkin runs every
 * group, either on enable when randomSkingOnLoading is set or from the context menu.
 */
using System.Collections.Generic;
using UnityEngine;

public class Skin : MonoBehaviour {

    public bool randomSkingOnLoading;
    public List<DataMeshRenderer> listDataMeshRenderer = new List<DataMeshRenderer>();
    
	void OnEnable ()
    {
        if (randomSkingOnLoading)
            LoadRandomSkin();
	}
    [ContextMenu("Change Skin")]
    public void LoadRandomSkin()
    {
        foreach (var dmr in listDataMeshRenderer)
            dmr.LoadRandomSkin();
    }

    public class TempDataMeshRenderer
    {
        public string lineKeyMaterials = ";";
        public List<MeshRenderer> meshRenderer;
    }

    [System.Serializable]
    public class DataMeshRenderer
    {
        [Tooltip("Не будет менять текстуру (например у стекол)")]
        public bool noSkinnig;
        [Tooltip("Выберет рандомную текстуру")]
        public bool isRandomSkin;
        [Tooltip("Выберет определенную текстуру по индексу")]
        public int indexSelectSkin;
        public List<string> nameMaterials;
        public List<MeshRenderer> listMeshRenderer;

        public void LoadRandomSkin()
        {
            if (noSkinnig)
                return;
            List<Material> listres = new List<Material>();
            foreach (var entry in nameMaterials)
            {
                // Each entry is split on colons, and the second non-empty piece is a
                // comma-separated list of resource paths; "body:Cars/Red,Cars/Blue" yields
                // Cars/Red and Cars/Blue.
                string fullpath = entry.Split(new string[]{":"}, System.StringSplitOptions.RemoveEmptyEntries)[1];
                string[] listResPath = fullpath.Split(new string[]{","}, System.StringSplitOptions.RemoveEmptyEntries);
                // Random mode picks each slot independently, while index mode uses the same
                // indexSelectSkin for every slot.
                int index = isRandomSkin? Random.Range(0, listResPath.Length) : indexSelectSkin;
                Material mat = Resources.Load<Material>(listResPath[index]);
                if (!mat) 
                    mat = listMeshRenderer[0].sharedMaterials[0];
                listres.Add(mat);
            }
            var arr = listres.ToArray();
            foreach (var m in listMeshRenderer)
                m.materials = arr;
        }
    }
}
