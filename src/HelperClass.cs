/*
 * Static helpers that place points on a circle in the XY plane, switch a list of objects on or
 * off, and move objects to a named layer. The circle helpers keep the center's z unchanged.
 */
using System.Collections.Generic;
using UnityEngine;

public static class HelperClass
{
    public static Vector3 DrawCirclePoints (int i, float radius, Vector3 center, int points)
    {
        // This is integer division: points = 4 gives 90 degrees per step, points = 7 gives 51, and
        // points = 0 throws DivideByZeroException.
        float angle = 360 / points;
        // Index 0 lies at center + (radius, 0, 0), and later indices go counter-clockwise, because
        // x uses cosine and y uses sine.
        Vector3 vectorFinal = center + new Vector3(radius * Mathf.Cos(i * angle * Mathf.Deg2Rad), radius * Mathf.Sin(i * angle * Mathf.Deg2Rad), 0);
        return vectorFinal;
    }
    public static Vector3 RandomCircle(Vector3 center, float radius)
    {
        // Sine feeds x and cosine feeds y, so angle 0 lies straight above the center.
        float ang = Random.value * 360;
        Vector3 pos;
        pos.x = center.x + radius * Mathf.Sin(ang * Mathf.Deg2Rad);
        pos.y = center.y + radius * Mathf.Cos(ang * Mathf.Deg2Rad);
        pos.z = center.z;
        return pos;
    }

    public static Vector3 RandomCircle (int index, Vector3 center, float radius, int totalObjects)
    {
        // Same orientation as the random version but evenly spaced: totalObjects = 4 and index 1
        // give 90 degrees, which lands radius to the right of the center.
        int angleDelta = 360 / totalObjects;
        
        Vector3 pos;
        pos.x = center.x + radius * Mathf.Sin(index * angleDelta * Mathf.Deg2Rad);
        pos.y = center.y + radius * Mathf.Cos(index * angleDelta * Mathf.Deg2Rad);
        pos.z = center.z;
        return pos;
    }

    //enable objects in list
    public static void EnableObjectsInList(List<GameObject> list, bool enable)
    {
        // Null or empty lists are ignored, and null entries inside the list are skipped.
        if (list == null || list.Count == 0)
            return;

        foreach (var obj in list)
        {
            if (obj != null)
                obj.SetActive(enable);
        }
    }
    //change layer of a gameobject
    public static void SetLayerTo(GameObject layerObject, string newLayer)
    {
        layerObject.layer = LayerMask.NameToLayer(newLayer);
    }

    public static void SetLayerTo(GameObject layerObject, string newLayer, bool changeChildren)
    {
        layerObject.layer = LayerMask.NameToLayer(newLayer);
        // Only immediate children change, and only when asked. Grandchildren keep their layer.
        if (!changeChildren)
            return;
        for (int i = 0; i < layerObject.transform.childCount; i++)
        {
            layerObject.transform.GetChild(i).gameObject.layer = LayerMask.NameToLayer(newLayer);
        }
    }
}
