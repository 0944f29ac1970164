namespace BriroFen
{
    /// <summary>
    /// The rank detail windows that UIRiskManager registers; they have no content of their own.
    /// </summary>
    public class UIRankDetail : UIBaseWindow
    {
        public override void InitWindowOnAwake()
        {
            windowID = WindowID.WindowID_Rank_Detail;
            base.InitWindowOnAwake();
        }
    }

    public class UIRankOwnDetail : UIBaseWindow
    {
        public override void InitWindowOnAwake()
        {
            windowID = WindowID.WindowID_Rank_OwnDetail;
            base.InitWindowOnAwake();
        }
    }
}
