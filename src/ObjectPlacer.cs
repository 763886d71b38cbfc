using UnityEngine;

public class ObjectPlacer : MonoBehaviour
{
    public GameObject objectToPlaceFirstPrefab;  // The object to be placed first
    public GameObject objectToPlaceSecondPrefab; // The object to be placed second

    void Start()
    {
        PlaceObjects();
    }

    /// <summary>
    /// The second object is placed relative to the first, so the first must be instantiated before
    /// it.
    /// </summary>
    void PlaceObjects()
    {
        GameObject firstObjectInstance = null;

        // Check if the first object prefab is assigned and place it
        if (objectToPlaceFirstPrefab != null)
        {
            float firstX = Random.Range(0, 8.5f); // Random X position between 0 and 8.5
            firstObjectInstance = Instantiate(objectToPlaceFirstPrefab, new Vector3(firstX, 0, 0), Quaternion.identity);
        }

        // Check if the second object prefab is assigned and place it
        if (objectToPlaceSecondPrefab != null)
        {
            float secondXOffset = Random.Range(2f, 5f); // Random X offset between 2 and 5
            float secondXPosition = 0;
            if (firstObjectInstance != null)
            {
                // Place the second object that offset to the left of the first object, kept between 0 and 8.5
                secondXPosition = Mathf.Clamp(firstObjectInstance.transform.position.x - secondXOffset, 0, 8.5f);
            }
            else
            {
                // If the first object is not placed, place the second object at a random position
                secondXPosition = Random.Range(0, 8.5f - secondXOffset);
            }

            GameObject secondObject = Instantiate(objectToPlaceSecondPrefab, new Vector3(secondXPosition, 5, 0), Quaternion.identity);

            // Modify the Y scale between 0.5 and 4
            float randomY = Random.Range(0.5f, 4f);
            Vector3 currentScale = secondObject.transform.localScale;
            // Only Y is replaced, keeping the prefab's X and Z scale, which varies the height.
            secondObject.transform.localScale = new Vector3(currentScale.x, randomY, currentScale.z);
        }
    }
}
