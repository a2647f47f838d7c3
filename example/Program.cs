// The start: builds the battle scene, then runs it on commands from standard input.
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds a small naval battle scene and then drives it one text command at a time, printing a
/// status line after each. Build first makes the bullet, muzzle-flash and explosion templates, then
/// clears the scene so only the player boat, the enemy boat and the island stay live. Private
/// script fields are filled by reflection from anonymous objects, as Unity's inspector would fill
/// them. Run turns one command into stub input, advances the engine at 60 frames per second and
/// reports positions, sail scale, health, reload state and object counts. Build must run before
/// Run, and each Build replaces the static references that Run and the tests read.
/// </summary>
public static class Program
{
    /// <summary>
    /// These are set by Build and read by Run's status line and by the tests; a later Build
    /// overwrites them.
    /// </summary>
    public static GameObject player, enemy, island;
    public static GameObject[] sails;
    public static Button reloadButton;
    public static TMP_Text healthText;

    public static void Main()
    {
        Build();
        // ReadLine gives null at end of input, which ends the loop.
        while (Console.ReadLine() is { } command)
        {
            Console.WriteLine(Run(command));
        }
    }

    public static void Build()
    {
        var bullet = new GameObject("Bullet") { tag = "Bullet" };
        bullet.AddComponent<Rigidbody>().useGravity = false;
        bullet.AddComponent<Collider>();
        var shootVFX = new GameObject("ShootVFX");
        var boom = new GameObject("Boom");
        // Unload also drops pending delayed calls, while every object made after this line stays
        // in the scene list.
        Engine.Unload(); // the prefabs are not live

        player = new GameObject("Player");
        var rig = player.AddComponent<Rigidbody>();
        (rig.useGravity, rig.drag) = (false, 1);
        var cf = player.AddComponent<ConstantForce>();
        cf.relativeForce = new Vector3(0, 0, 5);
        // Two radius-3 colliders count as touching once their centres are under 6 units apart.
        player.AddComponent<Collider>().radius = 3;
        player.AddComponent<AudioSource>();
        sails = [new GameObject("Sail"), new GameObject("Sail")];
        reloadButton = player.AddComponent<Button>();
        // Each anonymous property must match a private field name on the script, or GetField
        // returns null and SetValue throws.
        Serialize(player.AddComponent<BoatControl>(), new
        {
            sails, cf, rig, bullet, shootVFX, shotSfx = new AudioClip { name = "Cannon shot" }, canShootIndicator = reloadButton,
            leftGuns = new[] { Place("Gun", player, -4, 1, -1), Place("Gun", player, -4, -1, -1) },
            rightGuns = new[] { Place("Gun", player, 4, 1, 1), Place("Gun", player, 4, -1, 1) }, frontGun = Place("Gun", player, 0, 4)
        });
        healthText = player.AddComponent<TMP_Text>();
        healthText.text = "5/5";
        Serialize(player.AddComponent<BoatHealth>(), new { isPlayer = true, healthText });
        Serialize(player.AddComponent<TakeDammages>(), new { boom });

        enemy = Place("Enemy", null, 70, -40).gameObject;
        // The stub physics skips kinematic bodies, so only its script moves the enemy.
        enemy.AddComponent<Rigidbody>().isKinematic = true;
        enemy.AddComponent<Collider>().radius = 3;
        Serialize(enemy.AddComponent<FollowBoat>(), new
        {
            positionToFollow = Place("Station", player, 20, 0), followSpeed = 3f, bullet, shootVFX, gunPosition = Place("Gun", enemy, -4, 0, -1)
        });
        enemy.AddComponent<BoatHealth>();
        Serialize(enemy.AddComponent<TakeDammages>(), new { boom });
        // Sinking looks this marker up by name under the enemy.
        Place("EnnemyPosition", enemy, 0, 0);

        island = Place("Island", null, 0, 150).gameObject;
        island.tag = "island";
        var shore = island.AddComponent<Collider>();
        (shore.radius, shore.isTrigger) = (20, true);
    }

    public static string Run(string command)
    {
        // mouse and wait read words[1], so leaving out the argument throws; an unknown word just
        // advances one frame.
        var words = command.Split(' ');
        var frames = 1;
        switch (words[0])
        {
            case "space": Input.down.Add(KeyCode.Space); break;
            case "left": Input.horizontal = -1; break;
            case "right": Input.horizontal = 1; break;
            case "straight": Input.horizontal = 0; break;
            case "mouse": Input.down.Add(int.Parse(words[1])); break;
            // Seconds become whole frames: "wait 1.9" gives 114 frames, "wait 0.1" gives 6, and
            // "wait 0" is raised to 1.
            case "wait": frames = Math.Max(1, (int)Math.Round(float.Parse(words[1]) * 60)); break;
        }
        for (var i = 0; i < frames; i++)
        {
            // Engine.Frame clears Input.down at the end of each frame, so a key or mouse press
            // lasts only the first frame.
            Engine.Frame(1f / 60);
        }
        // Cloned objects keep their template's name, so these counts include every live bullet,
        // flash and explosion.
        return $"t {Time.time:0.00} player {player.transform.position:0.##} heading {player.transform.forward:0.##}"
            + $" sails {sails[0].transform.localScale:0.##} health {healthText.text} guns {(reloadButton.interactable ? "ready" : "reloading")}"
            + $" enemy {enemy.transform.position:0.##}" + string.Concat(new[] { "Bullet", "ShootVFX", "Boom" }.Select(name => $" {name} {Engine.scene.Count(o => o.name == name)}"));
    }

    static Transform Place(string name, GameObject parent, float x, float z, float quarterTurns = 0)
    {
        var placed = new GameObject(name).transform;
        // The parent is set before localPosition, so x and z are offsets from the parent, not
        // world coordinates.
        placed.parent = parent?.transform;
        placed.localPosition = new Vector3(x, 0, z);
        placed.localRotation = Quaternion.CreateFromYawPitchRoll(quarterTurns * MathF.PI / 2, 0, 0);
        return placed;
    }

    // Fills private [SerializeField] fields, as Unity's serializer does.
    static void Serialize(Component script, object fields)
    {
        foreach (var field in fields.GetType().GetProperties())
        {
            // A null parent is allowed here: the object then stays at the scene root.
            script.GetType().GetField(field.Name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, field.GetValue(fields));
        }
    }
}
