/*
 * Gives each type argument one instance, created with Activator.CreateInstance the first time
 * Instance is read.
 */
using UnityEngine;

/*  单例类  */
public class Singleton<T>
{
    private static T instance = default(T);

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = System.Activator.CreateInstance<T>();
            }
            return instance;
        }
    }
}
