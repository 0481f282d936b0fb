namespace Applications.Chat
{
    /// <summary>
    /// The client's start, called by the page once the code is loaded: the application decorates the
    /// page, whose control element brings up ApplicationControl.
    /// </summary>
    public static class Program
    {
        public static void Start()
        {
            new DORSANIA.Application().Start();
        }
    }
}
