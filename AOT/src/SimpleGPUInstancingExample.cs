/*
 * Spawns 1000 copies of Prefab at random points, each with a random color, on a material with GPU
 * instancing turned on.
 */
using UnityEngine;

public class SimpleGPUInstancingExample : MonoBehaviour
{
    public Transform Prefab;
    public Material InstancedMaterial;

    void Awake()
    {

        InstancedMaterial.enableInstancing = true;

        int boundaryLimit = 5;



        for (int i = 0; i < 1000; i++)
        {
            // The integer Random.Range excludes its maximum, so x and z fall in -5..4 and y in
            // 0..9.
            var obj = Instantiate(Prefab,
                new Vector3(Random.Range(-boundaryLimit, boundaryLimit), boundaryLimit + Random.Range(-boundaryLimit, boundaryLimit), Random.Range(-boundaryLimit, boundaryLimit)),
                Quaternion.identity);


            // A property block sets _Color per renderer without creating a separate material copy.
            var propBlock = new MaterialPropertyBlock();

            var MyColor = new Color(Random.Range(0.0f, 1.0f),
                Random.Range(0.0f, 1.0f),
                Random.Range(0.0f, 1.0f));


            propBlock.SetColor("_Color", MyColor);
            obj.GetComponent<MeshRenderer>().SetPropertyBlock(propBlock);

        }
    }
}
