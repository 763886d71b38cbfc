/*
 * Lets the player aim and fire projectiles from a launcher using the keyboard. Each frame, Update
 * reads the angle, projectile choice and power keys, fires when Space is pressed and launching is
 * allowed, and then refreshes the text and sliders. Firing spawns the chosen prefab at firePoint,
 * scales it by the type's size, and hands a weight-scaled velocity to its Projectile component.
 * Firing is then blocked for two seconds.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class launcher : MonoBehaviour
{
    [System.Serializable]
    public class ProjectileType
    {
        public string name;
        public GameObject prefab;
        public float weight;
        public float size;
    }

    /// <summary>
    /// Sorted by ascending size in Start, so the arrow keys cycle from the smallest type to the
    /// largest.
    /// </summary>
    public ProjectileType[] projectileTypes;
    private int currentProjectileIndex = 0;
    private float currentAngle = 0f;
    public float launchSpeed;
    public float rotationSpeed = 45f;
    public Transform firePoint;
    public TextMeshProUGUI angleText;
    public TextMeshProUGUI powerText;
    public Slider angleSlider;
    public Slider powerSlider;
    public TextMeshProUGUI projectileNameText;
    public bool canLaunch = true;
    public float launchPowerAdjustmentSpeed = 1.0f;
    private const float MinPower = 0f;
    /// <summary>
    /// Power runs from 0 to 0.5, and the UI shows it as 0 to 50.
    /// </summary>
    private const float MaxPower = 0.5f;

    void Start()
    {
        SortProjectilesBySize();
    }

    void Update()
    {
        AdjustLauncherAngle();
        SelectProjectile();
        AdjustLaunchPower();

        if (Input.GetKeyDown(KeyCode.Space) && canLaunch)
        {
            FireProjectile();
        }

        // The UI is refreshed last, so it shows this frame's angle, power and selection.
        UpdateUI();
    }

    void SortProjectilesBySize()
    {
        int n = projectileTypes.Length;
        // Bubble sort that swaps only on a strictly larger size, so types of equal size keep their
        // inspector order.
        for (int i = 0; i < n - 1; i++)
        {
            for (int j = 0; j < n - i - 1; j++)
            {
                if (projectileTypes[j].size > projectileTypes[j + 1].size)
                {
                    ProjectileType temp = projectileTypes[j];
                    projectileTypes[j] = projectileTypes[j + 1];
                    projectileTypes[j + 1] = temp;
                }
            }
        }
    }

    /// <summary>
    /// Returns the first exact name match, or null if none matches.
    /// </summary>
    ProjectileType FindProjectileByName(string name)
    {
        foreach (var projectile in projectileTypes)
        {
            if (projectile.name == name)
            {
                return projectile;
            }
        }
        return null;
    }

    void AdjustLauncherAngle()
    {
        float rotationInput = 0f;
        if (Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.W))
        {
            rotationInput = rotationSpeed * Time.deltaTime;
        }
        else if (Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.S))
        {
            rotationInput = -rotationSpeed * Time.deltaTime;
        }

        // Clamped to 0 to 90 degrees. At a rotationSpeed of 45 and 60 fps, each frame adds 0.75
        // degrees. The z rotation tilts transform.right upward, which sets the launch direction.
        currentAngle = Mathf.Clamp(currentAngle + rotationInput, 0f, 90f);
        transform.rotation = Quaternion.Euler(0, 0, currentAngle);
    }

    void SelectProjectile()
    {
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            currentProjectileIndex = (currentProjectileIndex + 1) % projectileTypes.Length;
        }
        else if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            // Adding Length keeps the result non-negative: with 3 types, index 0 becomes (0 - 1 +
            // 3) % 3 = 2.
            currentProjectileIndex = (currentProjectileIndex - 1 + projectileTypes.Length) % projectileTypes.Length;
        }
    }

    void AdjustLaunchPower()
    {
        if (Input.GetKey(KeyCode.Q))
        {
            // At an adjustment speed of 1, holding Q takes half a second to go from 0 to the 0.5
            // maximum.
            launchSpeed = Mathf.Min(MaxPower, launchSpeed + launchPowerAdjustmentSpeed * Time.deltaTime);
        }
        else if (Input.GetKey(KeyCode.A))
        {
            launchSpeed = Mathf.Max(MinPower, launchSpeed - launchPowerAdjustmentSpeed * Time.deltaTime);
        }
    }

    void FireProjectile()
    {
        if (canLaunch)
        {
            GameObject projectile = Instantiate(projectileTypes[currentProjectileIndex].prefab, firePoint.position, firePoint.rotation);
            // Speed grows with weight, so a weight of 2 at power 0.5 gives a speed of 1 along the
            // launcher's facing.
            Vector3 velocity = transform.right * launchSpeed * projectileTypes[currentProjectileIndex].weight;

            // Apply size to the projectile
            projectile.transform.localScale *= projectileTypes[currentProjectileIndex].size;

            // Pass the launch velocity on if the projectile has the Projectile component
            Projectile projectileComponent = projectile.GetComponent<Projectile>();
            if (projectileComponent != null)
            {
                projectileComponent._velocity = velocity;
            }
            canLaunch = false;
            // ResetLaunch is looked up by its name string, so renaming that method leaves
            // launching blocked for good.
            Invoke("ResetLaunch", 2f);
        }
    }

    void ResetLaunch()
    {
        canLaunch = true;
    }

    void UpdateUI()
    {
        angleText.text = "Angle: " + currentAngle.ToString("F1") + "°";
        float powerPercentage = launchSpeed * 100;
        // A launchSpeed of 0.5 shows as "Power: 50.0".
        powerText.text = "Power: " + powerPercentage.ToString("F1");
        angleSlider.value = currentAngle / 90f;
        // Normalizes power to 0 to 1, so a launchSpeed of 0.25 puts the slider at 0.5.
        powerSlider.value = (launchSpeed - MinPower) / (MaxPower - MinPower);
        projectileNameText.text = projectileTypes[currentProjectileIndex].name;
    }
}
