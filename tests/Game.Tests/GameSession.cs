using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One run of the game, as the player runs it, with a fresh data folder. The game keeps static
/// singletons, so each session loads the engine, the game and the player into its own load context.
/// </summary>
public class GameSession
{
    private static readonly string BinDir = Path.GetDirectoryName(typeof(GameSession).Assembly.Location);

    private readonly Context context;
    private readonly dynamic player;
    public readonly string DataDir;

    public GameSession(string dataDir = null, bool consent = true)
    {
        DataDir = dataDir ?? Directory.CreateTempSubdirectory("game").FullName;
        context = new Context();
        player = Activator.CreateInstance(context.Type("Player", "Player"), DataDir);
        player.Start();
        if (consent && Tree("Loading/GDPR").Length > 0)
        {
            Run("click btnGdpr");
        }
        Run("wait 3");
    }

    /// <summary>Runs one player command and returns its output.</summary>
    public string Run(string command)
    {
        return player.Command(command);
    }

    public string Tree(string path = "")
    {
        return Run("tree " + path);
    }

    /// <summary>The text of the Text component at path.</summary>
    public string Label(string path)
    {
        dynamic go = Static("UnityEngine", "UnityEngine.Engine", "FindByPath", path);
        Assert.True(go != null, "missing " + path);
        return go.GetComponent(context.Type("UnityEngine", "UnityEngine.UI.Text")).text;
    }

    /// <summary>Singletons&lt;T&gt;.Instance of a game class, e.g. Playerinfo.</summary>
    public dynamic Singleton(string type)
    {
        Type generic = context.Type("Game", "Singletons`1").MakeGenericType(context.Type("Game", type));
        return generic.GetProperty("Instance").GetValue(null);
    }

    /// <summary>A static member of a game or engine class: a property or field, or a method called with args.</summary>
    public dynamic Static(string assembly, string type, string member, params object[] args)
    {
        Type t = context.Type(assembly, type);
        PropertyInfo p = t.GetProperty(member, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
        if (p != null)
        {
            return p.GetValue(null);
        }
        FieldInfo f = t.GetField(member, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
        if (f != null)
        {
            return f.GetValue(null);
        }
        return t.GetMethod(member, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);
    }

    public dynamic Game(string type, string member, params object[] args)
    {
        return Static("Game", type, member, args);
    }

    /// <summary>An enum value of the game, e.g. ActorType.MiningArea.</summary>
    public object Enum(string type, string name)
    {
        return System.Enum.Parse(context.Type("Game", type), name);
    }

    /// <summary>Quits as the player does at the end of input: OnApplicationQuit, PlayerPrefs saved.</summary>
    public void Quit()
    {
        Run("quit");
    }

    /// <summary>The saved PlayerPrefs file.</summary>
    public string Prefs()
    {
        return File.ReadAllText(Path.Combine(DataDir, "PlayerPrefs.json"));
    }

    private class Context : AssemblyLoadContext
    {
        protected override Assembly Load(AssemblyName name)
        {
            string path = Path.Combine(BinDir, name.Name + ".dll");
            if (name.Name == "Game" || name.Name == "UnityEngine" || name.Name == "Player" || name.Name == "LitJson")
            {
                return LoadFromAssemblyPath(path);
            }
            return null;
        }

        public Type Type(string assembly, string type)
        {
            return LoadFromAssemblyName(new AssemblyName(assembly)).GetType(type, true);
        }
    }
}
