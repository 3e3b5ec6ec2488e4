/// <summary>
/// Owns every cache; each cache registers its network callbacks in its own constructor, so creating
/// this registers them all.
/// </summary>
public class CacheMgr
{
    public static CacheMgr Instance { get { return _Instance; } }
    static CacheMgr _Instance = new CacheMgr();
    // An explicit static constructor makes the initializer above run before Reset's body: without it,
    // .NET may run it at Reset's store, and that throw-away instance's caches take over the callbacks.
    static CacheMgr() { }
    /// <summary>
    /// Creates every cache again, which also runs each cache's callback registration again.
    /// </summary>
    public static void Reset()
    {
        _Instance = new CacheMgr();
    }

    public LoginCache loginCache = new LoginCache();
    public PlayerCache player = new PlayerCache();
    public BagCache bagCache = new BagCache();
    public MapCache mapCache = new MapCache();
    public ChatCache chatCache = new ChatCache();
    public WheelCache wheelCache = new WheelCache();
	public BufferCache bufferCache = new BufferCache();
	public TaskCache taskCache = new TaskCache();
	/// <summary>
	/// Meant to be called each frame; only the player and task caches need ticking.
	/// </summary>
	public void Update()
    {
        player.Update();
		taskCache.Update();
	}
}
