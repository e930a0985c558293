/*
 * Base for battlefield objects: holds item data, a zone index and a hero distance set by the
 * explosion spell, and spawns an optional death effect in PrepareDestroy.
 */
using UnityEngine;
using App.Data;

[RequireComponent(typeof(SpriteRenderer), typeof(BoxCollider2D))]
public class LevelObject:MonoBehaviour
{
    public GameObject DeathFX;

    [HideInInspector]
    public App.Data.Item Data;

    [HideInInspector]
    public float DistanceToHero;

    [HideInInspector]
    public int ZoneIndex;

    public void PrepareDestroy()
    {
        if (DeathFX != null)
        {
            Instantiate(DeathFX, transform.position, transform.rotation);
        }
    }
}
