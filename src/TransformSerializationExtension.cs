/*
 * Captures position, rotation and scale of a Transform in local or world space, and writes them
 * back later.
 */
using UnityEngine;

/// <summary>
/// Plain snapshot of values. The stored transform reference is kept, but the Load methods never
/// read it; they write to whatever transform they are called on.
/// </summary>
public class StoreTransform
{
    public Transform transform;
    public Vector3 position;
    public Quaternion rotation;
    public Vector3 localScale;
}

public static class TransformSerializationExtension
{
    public static StoreTransform SaveLocal(this Transform aTransform)
    {
        return new StoreTransform {
            transform = aTransform,
            position = aTransform.localPosition,
            rotation = aTransform.localRotation,
            localScale = aTransform.localScale
        };
    }

    /// <summary>
    /// Only position and rotation are in world space; scale is always the local scale.
    /// </summary>
    public static StoreTransform SaveWorld(this Transform aTransform)
    {
        return new StoreTransform {
            transform = aTransform,
            position = aTransform.position,
            rotation = aTransform.rotation,
            localScale = aTransform.localScale
        };
    }

    public static void LoadLocal(this Transform aTransform, StoreTransform aData)
    {
        aTransform.localPosition = aData.position;
        aTransform.localRotation = aData.rotation;
        aTransform.localScale = aData.localScale;
    }

    /// <summary>
    /// Applies localScale as saved, so if the parent's scale has changed since saving, the object's
    /// world size differs.
    /// </summary>
    public static void LoadWorld(this Transform aTransform, StoreTransform aData)
    {
        aTransform.position = aData.position;
        aTransform.rotation = aData.rotation;
        aTransform.localScale = aData.localScale;
    }
}
