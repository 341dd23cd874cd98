using System;

/// <summary>
/// One shared instance of T, made on first use through T's non-public constructor.
/// </summary>
public static class Singleton<T> where T : class
{
    private static T instance;

    public static T GetInstance
    {
        get
        {
            if (instance == null)
            {
                instance = (T)Activator.CreateInstance(typeof(T), true);
            }
            return instance;
        }
    }
}
