/*
 * Holds an ObjectType value chosen per object in the Inspector.
 */
using UnityEngine;

public class ObjectProperties : MonoBehaviour
{
    [Tooltip("Vyber typ tohoto objektu (používá se v logice dronu/rovera)")]
    public ObjectType type;
}
