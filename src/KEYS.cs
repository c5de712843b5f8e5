/*
 * Holds two string constants whose values equal their own names.
 */
using UnityEngine;

public class KEYS {

    public const string Volume_KEY = "Volume_KEY";
    public const string DATA_KEY = "DATA_KEY";

}
