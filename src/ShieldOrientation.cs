using System.Collections.Generic;
using UnityEngine;

public class ShieldOrientation : MonoBehaviour
{
    public static ShieldOrientation instance;
    
    // Shields
    private List<GameObject> shieldList; public List<GameObject> ShieldList { get { return shieldList; } set { shieldList = value; } }
    public GameObject shieldPrefab;
    public GameObject shieldParent;
    private int maxShieldCount; public int MaxShieldCount { get { return maxShieldCount; } set { maxShieldCount = value; } }
    private float shieldRadius; public float ShieldRadius { get { return shieldRadius; } set { shieldRadius = value; } }

    private void Awake()
    {
        // Init
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Init
        shieldList = new List<GameObject>();
        maxShieldCount = 8;
        shieldRadius = 3.2f;

        // Shields
        SpawnShields();
        RotateShields();
    }

    // Spawn shields around circle
    void SpawnShields()
    {
        // Init
        shieldList.Clear();

        // Spawn shields in a list
        for (int i = 0; i < maxShieldCount; i++)
        {
            // Determine position of shield
            Vector3 spawnPos = GetPosition(shieldParent.transform.position, shieldRadius, i);
            Quaternion spawnRot = Quaternion.identity;

            // Add to list and instantiate
            shieldList.Add(Instantiate(shieldPrefab, spawnPos, spawnRot, shieldParent.transform));
        }
    }

    // Ensure rotation is always center of shield
    void RotateShields()
    {
        for (int i = 0; i < shieldList.Count; i++)
        {
            // Look at center
            LookAtCenter(shieldList[i]);
        }
    }

    // Retrieve position of shield given center, radius, and index
    Vector3 GetPosition(Vector3 center, float radius, int index)
    {
        // More shields at given index
        float angle = (360 / maxShieldCount) * index;

        // Calculate position
        Vector3 pos;
        pos.x = center.x + radius * Mathf.Sin(angle * Mathf.Deg2Rad);
        pos.y = center.y + radius * Mathf.Cos(angle * Mathf.Deg2Rad);
        pos.z = center.z;

        return pos;
    }

    // Rotate gameObject to center of parent
    private void LookAtCenter(GameObject obj)
    {
        // Init
        Vector3 dest = obj.transform.position.normalized;

        // Calculate angle and primary axis
        float angle = Mathf.Atan2(dest.y, dest.x) * Mathf.Rad2Deg - 90;
        Vector3 axis = Vector3.forward;

        // Rotate!
        obj.transform.rotation = Quaternion.AngleAxis(angle, axis);
    }
}
