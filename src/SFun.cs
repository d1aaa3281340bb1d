using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Small helpers shared by the scripts, most of them extension methods.
/// </summary>
public static class SFun
{
    /// <summary>
    /// First object named withName in the hierarchy of fromGameObject (itself included, inactive
    /// ones too), depth first; null when there is none.
    /// </summary>
    public static GameObject getChildGameObject(this GameObject fromGameObject, string withName)
    {
        foreach (Transform t in fromGameObject.GetComponentsInChildren<Transform>(true))
        {
            if (t.gameObject.name == withName)
            {
                return t.gameObject;
            }
        }
        return null;
    }

    /// <summary>
    /// The children are detached at once, so a rebuild in the same frame does not meet them,
    /// and destroyed at the end of the frame.
    /// </summary>
    public static void DestroyChildren(this Transform transform)
    {
        List<Transform> children = new List<Transform>();
        foreach (Transform child in transform)
        {
            children.Add(child);
        }
        foreach (Transform child in children)
        {
            child.SetParent(null);
            Object.Destroy(child.gameObject);
        }
    }

    public static string FirstLetterToUpper(this string str)
    {
        if (string.IsNullOrEmpty(str))
        {
            return str;
        }
        return char.ToUpper(str[0]) + str.Substring(1);
    }

    /// <summary>
    /// Groups thousands: 5000000 gives "5,000,000".
    /// </summary>
    public static string PriceFormat(int price)
    {
        return price.ToString("#,0", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Balance labels: millions shorten to "12.5M", smaller values are grouped as by PriceFormat.
    /// </summary>
    public static string SetPrice(int price)
    {
        if (price >= 1000000)
        {
            return (price / 1000000f).ToString("0.#", CultureInfo.InvariantCulture) + "M";
        }
        return PriceFormat(price);
    }

    public static T GetOrAddComponent<T>(this Component component) where T : Component
    {
        T result = component.GetComponent<T>();
        if (result == null)
        {
            result = component.gameObject.AddComponent<T>();
        }
        return result;
    }
}
