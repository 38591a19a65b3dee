namespace Assets.Scripts.Common
{
    /// <summary>
    /// Tags the scripts look for; each must match a tag set on the scene's objects.
    /// </summary>
    public static class ItemTags
    {
        public static string Player = "Player";
        public static string MainCamera = "MainCamera";
        public static string GUI = "GUI";
        public static string Ground = "Ground";
        public static string EnemytItem = "EnemyItem";
        public static string FinishItem = "FinishItem";
        public static string LineLeft = "LineLeft";
        public static string LineMiddle = "LineMiddle";
        public static string LineRight = "LineRight";
        public static string RotateBlock = "RotateBlock";
        public static string Finish = "Finish";
    }
}
