/// <summary>
/// Lazily creates one shared instance on the first Instance access and holds a session id.
/// ClearSessionId sets the id to an empty string, not null.
/// </summary>
public class SessionManager
{
    private static SessionManager instance = null;

    public static SessionManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new SessionManager();
            }
            return instance;
        }
    }

    private SessionManager()
    {
    }

    private string sessionId;

    public string SessionId
    {
        get { return this.sessionId; }
        set { this.sessionId = value; }
    }

    public void ClearSessionId()
    {
        this.sessionId = string.Empty;
    }
}
