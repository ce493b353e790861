/*
 * Declares MonoHelper as a MonoSingleton of itself, with no members.
 */
using UnityEngine;

public class MonoHelper : MonoSingleton<MonoHelper>
{
}
