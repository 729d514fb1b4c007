/*
 * Replaces each object tagged GeneratorBuildingTag with a random copy from BuildingList at the
 * same position and rotation, all parented under a new GeneratedCity object. Setting
 * GenerateCityNow, even in edit mode, triggers one run from Update, and any earlier GeneratedCity
 * is deleted first.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GarreroCityGenerator : MonoBehaviour {

    public bool GenerateCityNow;
    public GameObject[] BuildingList;
    
    private GameObject[] ReplacingBuildingList;

    void Awake()
    {
        Destroy(gameObject);
    }

	void Update () {
        if (GenerateCityNow == true)
        {
            // Resetting the flag first makes the checkbox act as a one-shot button.
            GenerateCityNow = false;
            GenerateCity();
        }
	}

    public void GenerateCity()
    {
        ReplacingBuildingList = GameObject.FindGameObjectsWithTag("GeneratorBuildingTag");

        if (GameObject.Find("GeneratedCity") != null)
        {
            DestroyImmediate(GameObject.Find("GeneratedCity"));
        }
        GameObject GeneratedCity = new GameObject();
        GeneratedCity.transform.name = "GeneratedCity";
        for (int x = 0; x < ReplacingBuildingList.Length; x++)
        {
            // The integer Random.Range excludes its upper bound, so a list of 3 picks index 0 to
            // 2.
            GameObject NewBuilding = Instantiate(BuildingList[Random.Range(0, BuildingList.Length)]);
            NewBuilding.transform.position = ReplacingBuildingList[x].transform.position;
            NewBuilding.transform.rotation = ReplacingBuildingList[x].transform.rotation;
            // Markers are only hidden, not removed, so the next run finds and reuses them.
            ReplacingBuildingList[x].GetComponent<MeshRenderer>().enabled = false;
            NewBuilding.transform.parent = GeneratedCity.transform;
            
        }
    }
}
