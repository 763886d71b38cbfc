// The host's part, in place of Unity: builds scene "Main" and runs a frame of 0.1 s for each line
// of standard input, holding the KeyCode names on it.
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Read only when the "Main" scene builds on the next frame, so setting it to null after Setup
    /// and before that frame leaves the placer without a first prefab.
    /// </summary>
    public static GameObject target;
    /// <summary>
    /// Set anew at each load of "Main"; it stays null until the first RunFrame after Setup, and a
    /// reference kept across a reload still points at the old launcher.
    /// </summary>
    public static launcher launcher;

    // Like Unity's assets, the prefabs are made before the scene loads, which leaves them out of it.
    public static void Setup()
    {
        target = Prefab("Target", 1);
        target.tag = "Target";
        target.AddComponent<BoxCollider2D>();
        var wall = Prefab("Wall", 0.5f);
        wall.AddComponent<BoxCollider2D>();
        var kinds = new[] { Kind("Boulder", 2, 40), Kind("Pebble", 0.5f, 20), Kind("Ball", 1, 30) };
        // The action runs on the first RunFrame after LoadScene, not here, and again on every
        // later reload of "Main".
        Engine.scenes["Main"] = () =>
        {
            var placer = new GameObject("ObjectPlacer").AddComponent<ObjectPlacer>();
            placer.objectToPlaceFirstPrefab = target;
            placer.objectToPlaceSecondPrefab = wall;
            launcher = new GameObject("Launcher").AddComponent<launcher>();
            launcher.transform.position = new Vector3(-8, 0, 0);
            launcher.firePoint = launcher.transform;
            // A fresh array for each load, so a change to its order in one scene does not reach
            // the next.
            launcher.projectileTypes = kinds.ToArray();
            // These readouts and sliders belong to no GameObject, so they never appear in
            // Engine.objects or in the printed object list.
            launcher.angleText = new TextMeshProUGUI();
            launcher.powerText = new TextMeshProUGUI();
            launcher.projectileNameText = new TextMeshProUGUI();
            launcher.angleSlider = new Slider();
            launcher.powerSlider = new Slider();
        };
        SceneManager.LoadScene("Main");
    }

    static GameObject Prefab(string name, float width)
    {
        var prefab = new GameObject(name);
        prefab.transform.localScale = new Vector3(width, 1, 1);
        return prefab;
    }

    static launcher.ProjectileType Kind(string name, float size, float weight)
    {
        var prefab = Prefab(name, 1);
        prefab.AddComponent<Rigidbody2D>();
        prefab.AddComponent<Projectile>();
        return new launcher.ProjectileType { name = name, prefab = prefab, size = size, weight = weight };
    }

    static void Main()
    {
        Setup();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Each word must be a KeyCode name exactly, or Enum.Parse throws and Main ends; a
            // blank line is a frame with no key held, and "UpArrow Space" holds both for that
            // frame.
            Engine.RunFrame(0.1f, line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(Enum.Parse<KeyCode>).ToArray());
            Console.WriteLine($"{launcher.angleText.text} {launcher.powerText.text} {launcher.angleSlider.value:F2} {launcher.powerSlider.value:F2} {launcher.projectileNameText.text}");
            foreach (var o in Engine.objects)
            {
                Console.WriteLine($"  {o.name} {o.transform.position} {o.transform.localScale}");
            }
        }
    }
}
