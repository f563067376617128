// A plain stand-in for Unity's 2D physics, where every collider is a box; it is not Unity.
namespace UnityEngine;

/// <summary>A box centred on its transform; a trigger reports overlaps.</summary>
public class Collider2D : Behaviour
{
    public Vector2 size = new Vector2(1, 1);
    public bool isTrigger;
}

/// <summary>A capsule, which is a box here too.</summary>
public class CapsuleCollider2D : Collider2D
{
}

/// <summary>A body moved by gravity and velocity.</summary>
public class Rigidbody2D : Component
{
    public Vector2 linearVelocity;
    public float gravityScale = 1f;
    public bool simulated = true;
    Vector2? target;

    public Vector2 position
    {
        get => transform.position;
        set => transform.position = value;
    }

    public void MovePosition(Vector2 position) => target = position;

    internal void Move()
    {
        if (target is Vector2 to)
        {
            position = to;
        }
        else
        {
            linearVelocity.y -= 9.81f * gravityScale * Time.deltaTime;
            position += linearVelocity * Time.deltaTime;
        }
        target = null;
    }
}

/// <summary>The physics step and queries.</summary>
public static class Physics2D
{
    internal static HashSet<(Collider2D, Collider2D)> touching = new();

    static List<Collider2D> Colliders() =>
        Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();

    static IEnumerable<Collider2D> OnLayers(int layerMask) => Colliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0);

    static bool Overlap(Collider2D a, Collider2D b) =>
        Math.Abs(a.transform.position.x - b.transform.position.x) * 2 < a.size.x + b.size.x &&
        Math.Abs(a.transform.position.y - b.transform.position.y) * 2 < a.size.y + b.size.y;

    /// <summary>Moves bodies, pushes them out of static solids up or down, then reports triggers.</summary>
    internal static void Step()
    {
        var all = Colliders();
        // Only colliders without a body count as solid, so bodies never block one another, unlike
        // Unity's dynamic bodies.
        var statics = all.Where(s => !s.isTrigger && s.GetComponent<Rigidbody2D>() == null).ToList();
        foreach (var body in Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b && b.simulated).ToList())
        {
            body.Move();
            foreach (var c in all.Where(c => c.gameObject == body.gameObject && !c.isTrigger))
            {
                foreach (var s in statics.Where(s => Overlap(c, s)))
                {
                    float dy = c.transform.position.y - s.transform.position.y;
                    float gap = (c.size.y + s.size.y) / 2 - Math.Abs(dy);
                    // Overlaps are resolved only straight up or down, never sideways as Unity
                    // would, and the vertical speed is zeroed.
                    body.position += new Vector2(0, dy >= 0 ? gap : -gap);
                    body.linearVelocity = new Vector2(body.linearVelocity.x, 0);
                }
            }
        }

        // Any overlapping pair that includes a trigger is reported, whereas Unity needs a
        // Rigidbody2D on at least one of the two.
        var now = all.SelectMany((a, i) => all.Skip(i + 1)
            .Where(b => (a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && Overlap(a, b)).Select(b => (a, b))).ToHashSet();
        Tell(now.Except(touching), "OnTriggerEnter2D");
        Tell(touching.Except(now), "OnTriggerExit2D");
        touching = now;
    }

    static void Tell(IEnumerable<(Collider2D a, Collider2D b)> pairs, string message)
    {
        foreach (var (a, b) in pairs.ToList())
        {
            Engine.Each(message, a.gameObject, b);
            Engine.Each(message, b.gameObject, a);
        }
    }

    public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) =>
        OnLayers(layerMask).FirstOrDefault(c =>
        {
            float dx = Math.Max(Math.Abs(point.x - c.transform.position.x) - c.size.x / 2, 0);
            float dy = Math.Max(Math.Abs(point.y - c.transform.position.y) - c.size.y / 2, 0);
            return dx * dx + dy * dy <= radius * radius;
        });

    public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
    {
        var hit = new RaycastHit2D();
        foreach (var c in OnLayers(layerMask))
        {
            float enter = 0, exit = distance;
            var centre = c.transform.position;
            if (Slab(origin.x, direction.x, centre.x, c.size.x / 2, ref enter, ref exit)
                && Slab(origin.y, direction.y, centre.y, c.size.y / 2, ref enter, ref exit))
            {
                distance = enter;
                hit.collider = c;
            }
        }
        return hit;
    }

    static bool Slab(float origin, float direction, float centre, float half, ref float enter, ref float exit)
    {
        if (direction == 0)
        {
            return Math.Abs(origin - centre) <= half;
        }
        float a = (centre - half - origin) / direction, b = (centre + half - origin) / direction;
        enter = Math.Max(enter, Math.Min(a, b));
        exit = Math.Min(exit, Math.Max(a, b));
        return enter <= exit;
    }
}

/// <summary>What a raycast hit, if anything.</summary>
public struct RaycastHit2D
{
    public Collider2D collider;
    public Transform transform => collider ? collider.transform : null;
}

/// <summary>A set of layers, one bit each.</summary>
public struct LayerMask
{
    int value;

    public static implicit operator int(LayerMask mask) => mask.value;
    public static implicit operator LayerMask(int value) => new LayerMask { value = value };
}
