/*
 * Declares an empty generic class taking a key type and a value type.
 */
using System;
using UnityEngine;

public class RegisterAble<KeyType,ValueType>{
}
