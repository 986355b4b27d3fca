/// <summary>
/// Lazily created shared instance of T (data managers, player info, view manager).
/// </summary>
public class Singletons<T> where T : class, new()
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new T();
            }
            return instance;
        }
    }
}
