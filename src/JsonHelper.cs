/*
 * Lets JsonUtility read and write top-level arrays by wrapping them in an object with one items
 * field. FromJson therefore expects text shaped like {"items":[...]}, which is what ToJson
 * produces.
 */
using UnityEngine;

public static class JsonHelper
{
    public static T[] FromJson<T>( string json )
    {
        Wrapper<T> wrapper = UnityEngine.JsonUtility.FromJson<Wrapper<T>>( json );
        return wrapper.items;
    }

    public static string ToJson<T>( T[] array )
    {
        Wrapper<T> wrapper = new Wrapper<T>();
        wrapper.items = array;
        return UnityEngine.JsonUtility.ToJson( wrapper );
    }

    public static string ToJson<T>( T[] array, bool prettyPrint )
    {
        Wrapper<T> wrapper = new Wrapper<T>();
        wrapper.items = array;
        return UnityEngine.JsonUtility.ToJson( wrapper, prettyPrint );
    }

    [System.Serializable]
    private class Wrapper<T>
    {
        public T[] items;
    }
}
