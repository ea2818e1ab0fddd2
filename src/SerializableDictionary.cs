/*
 * Nests a generic class that holds one value of type T in a public field.
 */
using UnityEngine;

public static class SerializableDictionary
{
    public class Storage<T>
    {
        public T data;
    }
}
