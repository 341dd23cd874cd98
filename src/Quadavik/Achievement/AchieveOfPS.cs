namespace Quadavik.Achievement.Playstation_
{
    /// <summary>
    /// PlayStation back end: the trophies stay in the local save.
    /// </summary>
    public class AchieveOfPS : Achievement
    {
        protected override void UnlockToServer(string key)
        {
        }

        protected override void SyncToServer()
        {
        }
    }
}
