// Stand-in for the Amplitude analytics SDK: keeps the key, user properties and logged events; nothing is sent.
using System.Collections.Generic;

/// <summary>
/// The SDK singleton. Tests read apiKey, userProperties and loggedEvents. PlayerLoop.reset starts a
/// new instance.
/// </summary>
public class Amplitude
{
    /// <summary>One logged event: its name and a copy of its properties (empty when none were given).</summary>
    public sealed class LoggedEvent
    {
        public readonly string name;
        public readonly Dictionary<string, object> properties;

        internal LoggedEvent(string name, IDictionary<string, object> properties)
        {
            this.name = name;
            this.properties = properties == null ? new Dictionary<string, object>() : new Dictionary<string, object>(properties);
        }
    }

    private static Amplitude s_instance;

    static Amplitude()
    {
        UnityEngine.PlayerLoop.addResetHook(() => s_instance = null);
    }

    public static Amplitude Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = new Amplitude();
            }
            return s_instance;
        }
    }

    public bool logging;

    private readonly Dictionary<string, object> m_userProperties = new Dictionary<string, object>();
    private readonly List<LoggedEvent> m_loggedEvents = new List<LoggedEvent>();

    private Amplitude()
    {
    }

    public string apiKey { get; private set; }
    public IDictionary<string, object> userProperties { get { return m_userProperties; } }
    public IList<LoggedEvent> loggedEvents { get { return m_loggedEvents; } }

    public void init(string apiKey)
    {
        this.apiKey = apiKey;
    }

    public void trackSessionEvents(bool enabled)
    {
    }

    /// <summary>Merges into the kept properties (a key given again is replaced).</summary>
    public void setUserProperties(IDictionary<string, object> properties)
    {
        foreach (KeyValuePair<string, object> p in properties)
        {
            m_userProperties[p.Key] = p.Value;
        }
    }

    public void clearUserProperties()
    {
        m_userProperties.Clear();
    }

    public void logEvent(string evt)
    {
        logEvent(evt, null);
    }

    /// <summary>With logging on, each event is also written to the engine's log.</summary>
    public void logEvent(string evt, IDictionary<string, object> properties)
    {
        m_loggedEvents.Add(new LoggedEvent(evt, properties));
        if (logging)
        {
            UnityEngine.Debug.Log("Amplitude: " + evt);
        }
    }
}
